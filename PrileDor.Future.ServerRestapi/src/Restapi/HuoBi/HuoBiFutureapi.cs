/*
 * Wraps the exchange's futures REST API: public market-data calls send unsigned GET requests, and
 * account and order calls send signed POST requests with a JSON body. Each GET wrapper builds a
 * query string from its non-empty arguments and passes it to httpGet, which prefixes apiUrl. Each
 * POST wrapper fills a Hashtable of field values and passes it to httpPost. httpPost builds the
 * common query (GetCommonParameters, then UriEncodeParameterValue), signs it with GetSignatureStr
 * and CalculateSignature256 using the stored secret, and sends the body separately. The GET
 * wrappers turn any exception into an empty string, while the POST wrappers rethrow to the caller.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using RestSharp;
using System.Security.Cryptography;
using System.Linq;
using System.Web;

namespace PrileDor.Future.ServerRestapi.Restapi.HuoBi
{
    /// <summary>
    /// 火币合约API
    /// </summary>
    public class HuoBiFutureapi
    {
        /// <summary>
        /// Api请求地址
        /// </summary>
        public static string apiUrl = "https://api.hbdm.com";

        //用户在www.huobi.com onAPI页面申请的accesskey
        private string apiKey = "";


        //用户在www.huobi.com onAPI页面跟accesskey一起申请的secretkey
        private string secretKey = "";

        /// <summary>
        /// The secret key comes first and the access key second, which is the reverse of the field
        /// order, so swapped arguments still compile but every signed request is rejected.
        /// </summary>
        public HuoBiFutureapi(string secret_key, string api_key)
        {
            this.secretKey = secret_key;
            this.apiKey = api_key;
        }

        /// <summary>
        /// 获取合约信息
        /// </summary>
        /// <param name="symbol">BTC</param>
        /// <param name="contract_type">合约类型 this_week:当周next_week:下周quarter:季度</param>
        /// <returns></returns>
        public string contract_contract_info(string symbol, string contract_type)
        {
            try
            {
                // The query is built only from non-empty arguments, so a null or empty argument
                // leaves its field out instead of sending an empty value; values go into the URL
                // exactly as given.
                String paras = "";
                if (!String.IsNullOrEmpty(symbol))
                {
                    // The '&' separator is added only when an earlier field is already present, so
                    // the first field never starts with '&'.
                    if (!paras.Equals(""))
                    {
                        paras += "&";
                    }
                    paras = paras + "symbol=" + symbol;
                }
                if (!String.IsNullOrEmpty(contract_type))
                {
                    if (!paras.Equals(""))
                    {
                        paras += "&";
                    }
                    paras = paras + "contract_type=" + contract_type;
                }
                // The '?' is added only if at least one field was added; with both arguments
                // empty, the request goes to the bare path.
                if (!paras.Equals(""))
                {
                    paras = "?" + paras;
                }
                String url = "/api/v1/contract_contract_info" + paras;
                // For example, ("BTC", "this_week") requests
                // /api/v1/contract_contract_info?symbol=BTC&contract_type=this_week on apiUrl.
                return httpGet(url);
            } 
            catch (Exception ex)
            {
                // Any failure, including a network error thrown out of httpGet, reaches the caller
                // as an empty string, so callers cannot tell a failed call from an empty reply.
                return "";
            }
        }

        /// <summary>
        /// 获取合约指数
        /// </summary>
        /// <param name="symbol"></param>
        /// <returns></returns>
        public string contract_index(string symbol)
        {
            try
            {
                String paras = "";
                if (!String.IsNullOrEmpty(symbol))
                {
                    // With only one possible field, no separator check is needed; an empty symbol
                    // gives the bare path with no '?'.
                    paras = "?";
                    paras = paras + "symbol=" + symbol;
                }

                String url = "/api/v1/contract_index" + paras;
                return httpGet(url);
            } 
            catch (Exception ex)
            {
                // As with the other GET wrappers, an exception becomes an empty string.
                return "";
            }
        }

        /// <summary>
        /// 获取合约最高限价和最低限价
        /// </summary>
        /// <param name="symbol"></param>
        /// <param name="contract_type"></param>
        /// <param name="contract_code"></param>
        /// <returns></returns>
        public string contract_price_limit(string symbol, string contract_type, string contract_code)
        {
            try
            {
                // Same pattern with three optional fields, kept in the order symbol,
                // contract_type, contract_code; for example, ("BTC", "", "BTC151225") gives
                // ?symbol=BTC&contract_code=BTC151225, with no stray '&' for the skipped field.
                String paras = "";
                if (!String.IsNullOrEmpty(symbol))
                {
                    if (!paras.Equals(""))
                    {
                        paras += "&";
                    }
                    paras = paras + "symbol=" + symbol;
                }
                if (!String.IsNullOrEmpty(contract_type))
                {
                    if (!paras.Equals(""))
                    {
                        paras += "&";
                    }
                    paras = paras + "contract_type=" + contract_type;
                }
                if (!String.IsNullOrEmpty(contract_code))
                {
                    if (!paras.Equals(""))
                    {
                        paras += "&";
                    }
                    paras = paras + "contract_code=" + contract_code;
                }
                if (!paras.Equals(""))
                {
                    paras = "?" + paras;
                }

                String url = "/api/v1/contract_price_limit" + paras;
                // An exception from the request is swallowed below, and an empty string comes
                // back.
                return httpGet(url);
            } 
            catch (Exception ex)
            {
                return "";
            }
        }

        /// <summary>
        /// 查询未平仓合约数
        /// </summary>
        /// <param name="symbol"></param>
        /// <param name="contract_type"></param>
        /// <param name="contract_code"></param>
        /// <returns></returns>
        public string contract_open_interest(string symbol, string contract_type, string contract_code)
        {
            try
            {
                // The same three optional fields as contract_price_limit, built the same way and
                // in the same order.
                String paras = "";
                if (!String.IsNullOrEmpty(symbol))
                {
                    if (!paras.Equals(""))
                    {
                        paras += "&";
                    }
                    paras = paras + "symbol=" + symbol;
                }
                if (!String.IsNullOrEmpty(contract_type))
                {
                    if (!paras.Equals(""))
                    {
                        paras += "&";
                    }
                    paras = paras + "contract_type=" + contract_type;
                }
                if (!String.IsNullOrEmpty(contract_code))
                {
                    if (!paras.Equals(""))
                    {
                        paras += "&";
                    }
                    paras = paras + "contract_code=" + contract_code;
                }
                if (!paras.Equals(""))
                {
                    paras = "?" + paras;
                }

                String url = "/api/v1/contract_open_interest" + paras;
                return httpGet(url);
            } 
            catch (Exception ex)
            {
                return "";
            }
        }

        /// <summary>
        /// 获取Market Depth数据
        /// </summary>
        /// <param name="symbol">eosbtc,ethbtc,...</param>
        /// <param name="type">Depth类型 step0, step1, step2, step3, step4, step5（合并深度0-5）；step0时，不合并深度</param>
        /// <returns>The 行情 api depth data.</returns>
        public string depth(string symbol, string type)
        {
            try
            {
                // This path sits under /market rather than /api/v1, but it goes through the same
                // httpGet and apiUrl.
                String paras = "";
                if (!String.IsNullOrEmpty(symbol))
                {
                    if (!paras.Equals(""))
                    {
                        paras += "&";
                    }
                    paras = paras + "symbol=" + symbol;
                }
                if (!String.IsNullOrEmpty(type))
                {
                    if (!paras.Equals(""))
                    {
                        paras += "&";
                    }
                    paras = paras + "type=" + type;
                }
                if (!paras.Equals(""))
                {
                    paras = "?" + paras;
                }

                // For example, ("BTC_CQ", "step0") gives /market/depth?symbol=BTC_CQ&type=step0.
                String url = "/market/depth" + paras;
                return httpGet(url);
            } 
            catch (Exception ex)
            {
                return "";
            }
        }

        /// <summary>
        /// 获取K线数据
        /// </summary>
        /// <param name="symbol">eosbtc,ethbtc,...</param>
        /// <param name="period">K线类型 1min, 5min, 15min, 30min, 60min, 4hour,1day, 1mon</param>
        /// <param name="size">获取数量 单位分钟</param>
        /// <returns></returns>
        public string kline(string symbol, string period, string size)
        {
            try
            {
                // size is passed as a string and goes into the query unchanged; no range or number
                // check is made here.
                String paras = "";
                if (!String.IsNullOrEmpty(symbol))
                {
                    if (!paras.Equals(""))
                    {
                        paras += "&";
                    }
                    paras = paras + "symbol=" + symbol;
                }
                if (!String.IsNullOrEmpty(period))
                {
                    if (!paras.Equals(""))
                    {
                        paras += "&";
                    }
                    paras = paras + "period=" + period;
                }

                if (!String.IsNullOrEmpty(size))
                {
                    if (!paras.Equals(""))
                    {
                        paras += "&";
                    }
                    paras = paras + "size=" + size;
                }

                if (!paras.Equals(""))
                {
                    paras = "?" + paras;
                }

                // For example, ("BTC_CQ", "1min", "200") gives
                // /market/history/kline?symbol=BTC_CQ&period=1min&size=200.
                String url = "/market/history/kline" + paras;
                return httpGet(url);
            } 
            catch (Exception ex)
            {
                return "";
            }
        }

        /// <summary>
        /// 获取聚合行情(Ticker)
        /// </summary>
        /// <param name="symbol">合约代码 BTC_CW、BTC_NW、BTC_CQ</param>
        /// <returns>The 聚合行情 ticker.</returns>
        public string merged(string symbol)
        {
            try
            {
                // The separator check cannot fire for this single field, but it keeps the same
                // shape as the multi-field wrappers.
                String paras = "";
                if (!String.IsNullOrEmpty(symbol))
                {
                    if (!paras.Equals(""))
                    {
                        paras += "&";
                    }
                    paras = paras + "symbol=" + symbol;
                }

                if (!paras.Equals(""))
                {
                    paras = "?" + paras;
                }

                String url = "/market/detail/merged" + paras;
                return httpGet(url);
            } 
            catch (Exception ex)
            {
                return "";
            }
        }

        /// <summary>
        /// 获取市场最近成交价
        /// </summary>
        /// <param name="symbol"></param>
        /// <returns></returns>
        public string trade(string symbol)
        {
            try
            {
                // A single optional symbol, built the same way as in merged.
                String paras = "";
                if (!String.IsNullOrEmpty(symbol))
                {
                    if (!paras.Equals(""))
                    {
                        paras += "&";
                    }
                    paras = paras + "symbol=" + symbol;
                }

                if (!paras.Equals(""))
                {
                    paras = "?" + paras;
                }

                String url = "/market/trade" + paras;
                return httpGet(url);
            } 
            catch (Exception ex)
            {
                return "";
            }
        }

        /// <summary>
        /// 历史成交 /market/history/trade
        /// </summary>
        /// <param name="symbol">eosbtc,ethbtc,...</param>
        /// <param name="size">一次获取历史成交记录的条数，范围1-2000</param>
        /// <returns></returns>
        public string history_trade(string symbol, string size)
        {
            try
            {
                // size is not checked against any range here; whatever string is given is sent.
                String paras = "";
                if (!String.IsNullOrEmpty(symbol))
                {
                    if (!paras.Equals(""))
                    {
                        paras += "&";
                    }
                    paras = paras + "symbol=" + symbol;
                }
                if (!String.IsNullOrEmpty(size))
                {
                    if (!paras.Equals(""))
                    {
                        paras += "&";
                    }
                    paras = paras + "size=" + size;
                }

                if (!paras.Equals(""))
                {
                    paras = "?" + paras;
                }

                String url = "/market/history/trade" + paras;
                return httpGet(url);
            } 
            catch (Exception ex)
            {
                return "";
            }
        }

        /// <summary>
        /// 获取账户信息
        /// </summary>
        /// <param name="symbol"></param>
        /// <returns></returns>
        public string contract_account_info(string symbol)
        {
            // parasKey maps a position number to a field name, and parasValue maps the field name
            // to its value; httpPost builds the body from parasValue alone.
            String responseResult = "";
            Hashtable parasKey = new Hashtable();
            Hashtable parasValue = new Hashtable();
            try
            {

                // When symbol is empty, both tables stay empty and httpPost sends "{}" as the
                // body.
                if (!String.IsNullOrEmpty(symbol))
                {
                    parasKey.Add("1", "symbol");
                    parasValue.Add("symbol", symbol);
                }
                String url = "/api/v1/contract_account_info";
                responseResult = httpPost(url, parasKey, parasValue);
            } 
            catch (Exception ex)
            {
                // Unlike the GET wrappers, the POST wrappers pass exceptions on to the caller.
                throw ex;
            }
            return responseResult;
        }

        /// <summary>
        /// 获取用户持仓
        /// </summary>
        /// <param name="symbol"></param>
        /// <returns></returns>
        public string contract_position_info(string symbol)
        {
            // Same shape as contract_account_info: one optional symbol field, a signed POST, and
            // exceptions rethrown.
            String responseResult = "";
            Hashtable parasKey = new Hashtable();
            Hashtable parasValue = new Hashtable();
            try
            {

                if (!String.IsNullOrEmpty(symbol))
                {
                    parasKey.Add("1", "symbol");
                    parasValue.Add("symbol", symbol);
                }

                String url = "/api/v1/contract_position_info";
                responseResult = httpPost(url, parasKey, parasValue);
            } 
            catch (Exception ex)
            {
                throw ex;
            }
            return responseResult;
        }

        /// <summary>
        /// 合约下单 /api/v1/contract_order
        /// </summary>
        /// <param name="symbol">BTC</param>
        /// <param name="contract_type">合约类型 this_week:当周 next_week:下周 quarter:季度</param>
        /// <param name="contract_code">合约代码 BTC151225</param>
        /// <param name="price">价格</param>
        /// <param name="volume">委托数量(张数)</param>
        /// <param name="direction">buy:买 sell:卖</param>
        /// <param name="offset">open:开 close:平</param>
        /// <param name="lever_rate">杠杆倍数[“开仓”若有10倍多单，就不能再下20倍多单]</param>
        /// <param name="order_price_type">订单报价类型 "limit":限价 "opponent":对手价</param>
        /// <returns></returns>
        public string contract_order(string symbol, string contract_type, string contract_code, string price, string volume,
            string direction, string offset, string lever_rate, string order_price_type)
        {
            // The numbers in parasKey ("1" to "9", with "3" only when contract_code is set) do not
            // control field order; httpPost sorts the parasValue keys.
            String responseResult = "";
            Hashtable parasKey = new Hashtable();
            Hashtable parasValue = new Hashtable();
            try
            {

                // Every field but contract_code is always added, even when it is null or empty.
                // A null value then makes httpPost throw when it builds the body. contract_code
                // is sent when given, and the exchange then uses it in place of the symbol and
                // contract type.
                parasKey.Add("1", "symbol");
                parasValue.Add("symbol", symbol);

                parasKey.Add("2", "contract_type");
                parasValue.Add("contract_type", contract_type);

                if (!String.IsNullOrEmpty(contract_code))
                {
                    parasKey.Add("3", "contract_code");
                    parasValue.Add("contract_code", contract_code);
                }

                parasKey.Add("4", "price");
                parasValue.Add("price", price);

                parasKey.Add("5", "volume");
                parasValue.Add("volume", volume);

                parasKey.Add("6", "direction");
                parasValue.Add("direction", direction);

                parasKey.Add("7", "offset");
                parasValue.Add("offset", offset);

                parasKey.Add("8", "lever_rate");
                parasValue.Add("lever_rate", lever_rate);

                parasKey.Add("9", "order_price_type");
                parasValue.Add("order_price_type", order_price_type);

                // The body keys are sorted as strings, so the fields go out as contract_code,
                // contract_type, direction, lever_rate, offset, order_price_type, price, symbol,
                // volume.
                String url = "/api/v1/contract_order";
                responseResult = httpPost(url, parasKey, parasValue);
            } 
            catch (Exception e)
            {
                throw e;
            }
            return responseResult;
        }

        /// <summary>
        /// 撤销订单
        /// </summary>
        /// <param name="order_id"></param>
        /// <param name="symbol"></param>
        /// <returns></returns>
        public string contract_cancel(string order_id, string symbol)
        {
            String responseResult = "";
            Hashtable parasKey = new Hashtable();
            Hashtable parasValue = new Hashtable();
            try
            {
                // Both fields are optional here; if neither is given, the cancel request goes out
                // with "{}" as its body.
                if (!String.IsNullOrEmpty(order_id))
                {
                    parasKey.Add("1", "order_id");
                    parasValue.Add("order_id", order_id);
                }

                if (!String.IsNullOrEmpty(symbol))
                {
                    parasKey.Add("2", "symbol");
                    parasValue.Add("symbol", symbol);
                }

                // For example, ("123", "BTC") sends the body {"order_id":"123","symbol":"BTC"},
                // with every value written as a JSON string.
                String url = "/api/v1/contract_cancel";
                responseResult = httpPost(url, parasKey, parasValue);
            } 
            catch (Exception e)
            {
                throw e;
            }
            return responseResult;
        }

        /// <summary>
        /// 撤销全部订单
        /// </summary>
        /// <param name="symbol"></param>
        /// <returns></returns>
        public string contract_cancelall(string symbol)
        {
            String responseResult = "";
            Hashtable parasKey = new Hashtable();
            Hashtable parasValue = new Hashtable();
            try
            {
                // An empty symbol gives an empty body, "{}".
                if (!String.IsNullOrEmpty(symbol))
                {
                    parasKey.Add("1", "symbol");
                    parasValue.Add("symbol", symbol);
                }

                String url = "/api/v1/contract_cancelall";
                responseResult = httpPost(url, parasKey, parasValue);
            } 
            catch (Exception e)
            {
                throw e;
            }
            return responseResult;
        }

        /// <summary>
        /// 获取订单信息
        /// </summary>
        /// <param name="order_id"></param>
        /// <param name="symbol"></param>
        /// <returns></returns>
        public string contract_order_info(string order_id, string symbol)
        {
            String responseResult = "";
            Hashtable parasKey = new Hashtable();
            Hashtable parasValue = new Hashtable();
            try
            {
                // Same two optional fields as contract_cancel, in the same body order after
                // sorting.
                if (!String.IsNullOrEmpty(order_id))
                {
                    parasKey.Add("1", "order_id");
                    parasValue.Add("order_id", order_id);
                }
                if (!String.IsNullOrEmpty(symbol))
                {
                    parasKey.Add("2", "symbol");
                    parasValue.Add("symbol", symbol);
                }
                String url = "/api/v1/contract_order_info";
                responseResult = httpPost(url, parasKey, parasValue);
            } 
            catch (Exception e)
            {
                throw e;
            }
            return responseResult;
        }

        /// <summary>
        /// 委托列表
        /// </summary>
        /// <param name="symbol"></param>
        /// <param name="page_index"></param>
        /// <param name="page_size"></param>
        /// <returns></returns>
        public string contract_openorders(string symbol, string page_index, string page_size)
        {
            String responseResult = "";
            Hashtable parasKey = new Hashtable();
            Hashtable parasValue = new Hashtable();
            try
            {
                // page_index and page_size are sent as strings when present; no number check is
                // made here.
                if (!String.IsNullOrEmpty(symbol))
                {
                    parasKey.Add("1", "symbol");
                    parasValue.Add("symbol", symbol);
                }
                if (!String.IsNullOrEmpty(page_index))
                {
                    parasKey.Add("2", "page_index");
                    parasValue.Add("page_index", page_index);
                }
                if (!String.IsNullOrEmpty(page_size))
                {
                    parasKey.Add("3", "page_size");
                    parasValue.Add("page_size", page_size);
                }

                // For example, ("BTC", "1", "20") gives the body
                // {"page_index":"1","page_size":"20","symbol":"BTC"}, because the keys are sorted.
                String url = "/api/v1/contract_openorders";
                responseResult = httpPost(url, parasKey, parasValue);
            } 
            catch (Exception e)
            {
                throw e;
            }
            return responseResult;
        }


        /********************Get方法***********************/
        private string httpGet(string url)
        {
            // url arrives as a path plus an optional query, and apiUrl is put in front of it here,
            // so changing apiUrl moves every GET call.
            string strResult = "";
            try
            {
                url = apiUrl + url;

                // A new client is made for each call, and the headers are added as client
                // defaults, so nothing is shared between requests.
                var client = new RestClient(url);
                var request = new RestRequest(RestSharp.Method.GET);
                client.AddDefaultHeader("Content-Type", "application/json");
                client.AddDefaultHeader("User-Agent", "Mozilla/5.0 (Windows NT 6.1; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/39.0.2171.71 Safari/537.36");

                IRestResponse response = client.Execute(request);

                // The raw response text is returned without any parsing; the callers get the
                // exchange's reply string as it is.
                strResult = response.Content.ToString();
            } 
            catch (Exception e)
            {
                throw e;
            }

            return strResult;
        }

        /********************Post方法***********************/
        private string httpPost(string url, Hashtable paraskey, Hashtable parasvalue)
        {
            // The signature covers only the common query parameters (access key, method, version,
            // timestamp) plus the method, host and path; the JSON body is not part of the signed
            // payload.
            string strResult = "";
            try
            {

                // The encoding must happen before signing, because the same encoded string is both
                // signed and placed in the URL, and the two must match character for character.
                string parameters = GetCommonParameters();
                parameters = UriEncodeParameterValue(parameters);

                //获取签名
                string signature = GetSignatureStr(RestSharp.Method.POST, "api.hbdm.com", url, parameters);
                //在请求参数中加入签名
                parameters = parameters + "&" + "Signature=" + signature;

                //请求地址
                url = apiUrl + url + "?" + parameters;

                //rest请求
                var client = new RestSharp.RestClient(url);
                // By this point url already holds apiUrl, the path and the signed query with
                // Signature last, so the request itself only adds the body.
                var request = new RestRequest(RestSharp.Method.POST);

                //增加json格式body
                ArrayList akeys = new ArrayList(parasvalue.Keys);
                // The keys are sorted with the default string comparer, which sets the field order
                // of the body.
                akeys.Sort();

                // The body is built by hand: each value is converted with ToString and placed
                // verbatim between quotes, so numbers and booleans also go out as JSON strings.
                string ParaJson = "{";

                foreach (String paraKey in akeys)
                {
                    // A null value in parasvalue fails at ToString here, and the error leaves
                    // through the rethrow below.
                    ParaJson += "\"" + paraKey + "\":\"" + parasvalue[paraKey].ToString() + "\",";

                }

                // TrimEnd removes the comma left after the last field; with no fields, the body is
                // just "{" and becomes "{}" below.
                ParaJson = ParaJson.TrimEnd(new Char[] { ',' });
                ParaJson += "}";

                // With ParameterType.RequestBody, the first argument is the content type, so the
                // JSON string goes out as the body rather than as a form field.
                request.AddParameter("application/json", ParaJson, RestSharp.ParameterType.RequestBody);

                IRestResponse response = client.Execute(request);

                // As in httpGet, the raw reply text is returned without parsing.
                strResult = response.Content.ToString();
            } 
            catch (Exception e)
            {
                throw e;
            }

            return strResult;
        }

        /**
         * 公共请求参数
         * @return
         */
        private string GetCommonParameters()
        {
            // The timestamp is UTC to the second, formatted with the invariant culture so local
            // settings cannot change it; the literal T in the format is copied through, and its
            // colons are encoded later by UriEncodeParameterValue.
            return
                "AccessKeyId="+apiKey +
                "&SignatureMethod=HmacSHA256" +
                "&SignatureVersion=2" +
                "&Timestamp=" + DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
        }

        /**
         * 对所有参数值进行按照 "UriEncode" 编码
         * @param parameters
         * @return
         */
        private String UriEncodeParameterValue(String parameters)
        {
            // Each name=value pair is split on '='; the first part is the key and the last part is
            // the encoded value, so a value that itself contains '=' would keep only its final
            // segment.
            StringBuilder sb = new StringBuilder();
            String[] paraArr = parameters.Split('&');
            // SortedDictionary orders the keys, and a repeated key makes Add throw;
            // GetSignatureStr sorts again with an ordinal comparison, so the signed order does not
            // depend on this dictionary's comparer.
            SortedDictionary<String, String> dict = new SortedDictionary<string, string>();
            foreach (string item in paraArr)
            {
                string[] kv = item.Split('=');
                dict.Add(kv.First(), UrlEncode(kv.Last()));
            }
            foreach (KeyValuePair<String, String> dic in dict)
            {
                sb.Append(dic.Key).Append("=").Append(dic.Value).Append("&");
            }
            // The trailing '&' left by the loop is removed, giving for example
            // AccessKeyId=...&SignatureMethod=HmacSHA256&SignatureVersion=2&Timestamp=... with
            // encoded values.
            return sb.ToString().TrimEnd('&');
        }

        /**URLEncode
         * @param str
         * @return
         */
        public String UrlEncode(String str)
        {
            // Each character is encoded on its own: if HttpUtility returns more than one
            // character, the percent form is kept in upper case, otherwise the original character
            // is kept.
            StringBuilder sb = new StringBuilder();
            foreach (char ch in str)
            {
                // For example, ':' becomes "%3a" and is upper-cased to "%3A", while 'a' and '5'
                // encode to themselves and are copied; a space encodes to the single character
                // "+", so the space itself is kept.
                if (HttpUtility.UrlEncode(ch.ToString(), Encoding.UTF8).Length > 1)
                {
                    // Upper-casing the hex digits gives forms like "%2B" instead of "%2b", because
                    // the encoded text is compared character for character when it is signed.
                    sb.Append(HttpUtility.UrlEncode(ch.ToString(), Encoding.UTF8).ToUpper());
                }
                else
                {
                    sb.Append(ch);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// 计算 HmacSHA256签名
        /// </summary>
        /// <param name="text"></param>
        /// <param name="secretKey"></param>
        /// <returns></returns>
        private static String CalculateSignature256(String text, String secretKey)
        {
            // The key is the UTF-8 bytes of the secret, and the using block disposes the HMAC
            // object after the single hash.
            using (HMACSHA256 hmacsha256 = new HMACSHA256(Encoding.UTF8.GetBytes(secretKey)))
            {
                byte[] hash = hmacsha256.ComputeHash(Encoding.UTF8.GetBytes(text));
                // HMAC-SHA256 gives 32 bytes, which encode to 44 Base64 characters ending in one
                // '=' pad.
                return Convert.ToBase64String(hash);
            }
        }

        /// <summary>
        /// 签名
        /// </summary>
        /// <param name="method"></param>
        /// <param name="host"></param>
        /// <param name="resourcePath"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        private string GetSignatureStr(RestSharp.Method method, string host, string resourcePath, string parameters)
        {
            String signature = string.Empty;

            StringBuilder payload = new StringBuilder();
            // The payload is four lines: the method name, the host, the request path, and then the
            // sorted query. The host here is a separate literal from apiUrl, so the two must name
            // the same host for the signature to describe the request that is actually sent.
            payload.Append(method.ToString().ToUpper()).Append("\n") // Method
                   .Append(host).Append("\n") // Host
                   .Append(resourcePath).Append("\n"); // Path

            string[] paraArray = parameters.Split('&');
            List<string> sortedPara = new List<string>();
            foreach (string param in paraArray)
            {
                sortedPara.Add(param);
            }

            // The ordinal comparison sorts by character code, so names starting with upper-case
            // letters come before lower-case ones, and the result is the same on every culture.
            sortedPara.Sort((s1, s2) => String.CompareOrdinal(s1, s2));
            foreach (string param in sortedPara)
            {
                payload.Append(param).Append("&");
            }

            // TrimEnd removes the '&' after the last parameter, so the payload ends at the last
            // value.
            signature = payload.ToString().TrimEnd('&');

            signature = CalculateSignature256(signature, secretKey);
            // Base64 output can contain '+', '/' and '=', which UrlEncode turns into %2B, %2F and
            // %3D so the signature can sit in the query unchanged.
            String encodeSignature = UrlEncode(signature);

            return encodeSignature;
        }

    }
}
