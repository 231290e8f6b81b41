/*
 * Wraps the exchange's futures REST endpoints as calls that return strings. Each public method
 * builds a path with its query text and passes it, with Hashtables of body fields, to httpGet or
 * httpPost, which return the raw response body. Market-data calls go unsigned. Account and order
 * calls pass verify = true, so the helper takes a fresh ISO8601time stamp and signs stamp + method
 * + path (+ JSON body for POST) with HmacSHA256 under the secret key. It then sends four
 * credential headers. The credentials set once by the constructor and the static apiUrl are the
 * only shared state, and no call needs another to run first.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using RestSharp;

namespace PrileDor.Future.ServerRestapi.Restapi.OKEx
{
    /// <summary>
    /// OKex-合约REST API
    /// </summary>
    public class OkexFutureRestApi
    {

       /// <summary>
       /// Static and public, so every instance shares it and any assignment redirects all later
       /// requests. Each request appends a path that starts with "/", so a trailing slash here
       /// would put a double slash in every URL.
       /// </summary>
       public static string apiUrl = "https://www.okex.com";

        /// <summary>
        /// The three credentials are read only in the signing branches of the request helpers, so
        /// market-data methods run even with empty credentials.
        /// </summary>
        private string apiKey = "";
        private string secretKey = "";
        private string passPhase = "";

        /// <summary>
        /// The secret key comes first, ahead of the API key. Swapping those two arguments still
        /// compiles, but every signed call would then sign with the wrong key.
        /// </summary>
        public OkexFutureRestApi(string secret_key, string api_key, string pass_phase)
        {
            this.secretKey = secret_key;
            this.apiKey = api_key;
            this.passPhase = pass_phase;
        }


        /// <summary>
        /// 获取全部合约信息
        /// </summary>
        /// <returns></returns>
        public string getProducts()
        {
            // Unsigned list of instruments. Both Hashtables stay empty, so httpGet adds no request
            // parameters, and verify = false skips signing.
            string res = "";

            Hashtable hs = new Hashtable();
            Hashtable hv = new Hashtable();

            // The catch only rethrows, so transport and parsing errors reach the caller.
            try
            {
                res = this.httpGet("/api/futures/v3/instruments", hs, hv, "", false);
            }
            catch (Exception e)
            {
                throw e;
            }
            return res;
        }


        /// <summary>
        /// 获取合约的买盘和卖盘深度列表
        /// </summary>
        /// <param name="instrument_id"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public string getDepth(string instrument_id, string size)
        {
            string res = "";

            Hashtable hs = new Hashtable();
            Hashtable hv = new Hashtable();

            try
            {
                // size is appended raw with no check, so a null size becomes an empty value
                // ("book?size=").
                res = this.httpGet("/api/futures/v3/instruments/"+ instrument_id + "/book?size="+size, hs, hv, "", false);
            }
            catch (Exception e)
            {
                throw e;
            }
            return res;
        }


        /// <summary>
        /// 获取合约的最新成交价、买⼀价、卖⼀价和成交量
        /// </summary>
        /// <returns></returns>
        public string getTickers()
        {
            string res = "";

            Hashtable hs = new Hashtable();
            Hashtable hv = new Hashtable();

            try
            {
                // Unlike getTicker there is no instrument segment, so one unsigned GET covers the
                // whole ticker list.
                res = this.httpGet("/api/futures/v3/instruments/ticker", hs, hv, "", false);
            }
            catch (Exception e)
            {
                throw e;
            }
            return res;
        }

        /// <summary>
        /// Single-instrument ticker. instrument_id goes into the path unescaped, so it must already
        /// be in path-safe form.
        /// </summary>
        public string getTicker(string instrument_id)
        {
            string res = "";

            Hashtable hs = new Hashtable();
            Hashtable hv = new Hashtable();

            try
            {
                res = this.httpGet("/api/futures/v3/instruments/"+ instrument_id + "/ticker", hs, hv, "", false);
            }
            catch (Exception e)
            {
                throw e;
            }
            return res;
        }

        /// <summary>
        /// https://www.okex.com/api/futures/v3/instruments/BTC-USD-190329/trades?limit=60
        /// 获取合约的成交数据
        /// </summary>
        /// <param name="instrument_id"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="limit"></param>
        /// <returns></returns>
        public string getTrades(string instrument_id, string from, string to, string limit)
        {
            string res = "";

            Hashtable hs = new Hashtable();
            Hashtable hv = new Hashtable();
            
            try
            {
                // from, to and limit are always appended, even when empty. String concatenation
                // turns a null from or to into nothing, so with only limit "60" the query is
                // "from=&to=&limit=60".
                res = this.httpGet("/api/futures/v3/instruments/" + instrument_id + "/trades?from="+ from + "&to="+ to + "&limit="+limit??"", hs, hv, "", false);
            }
            catch (Exception e)
            {
                throw e;
            }
            return res;
        }

        /// <summary>
        /// 获取合约的K线数据
        /// https://www.okex.com/api/futures/v3/instruments/BTC-USD-190329/candles
        /// </summary>
        /// <param name="instrument_id"></param>
        /// <param name="granularity"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public string getCandles(string instrument_id, string granularity, string start, string end)
        {
            // start and end are parsed in the current culture, a time that names its zone turned
            // into UTC, then written in the same ISO form as the signing timestamp.
            string res = "";

            Hashtable hs = new Hashtable();
            Hashtable hv = new Hashtable();

            try
            {
                // param collects up to three pairs. Each pair adds "&" only when something is
                // already there, and "?" is prefixed once at the end. For example, only
                // granularity "60" gives "?granularity=60", while start plus granularity gives
                // "?start=…&granularity=60".
                string param = "";
                // StringUtil.isEmpty also treats whitespace and the text "null" as absent, so
                // those values drop the pair instead of failing to parse.
                if (!StringUtil.isEmpty(start))
                {
                    // ISO8601time2 copies the parsed fields into a UTC-marked value without
                    // shifting them, so a start string with no zone is sent as though it were
                    // already UTC. Text the current culture cannot parse throws FormatException
                    // out of this method.
                    string strStart = ISO8601time2(DateTime.Parse(start, CultureInfo.CurrentCulture, DateTimeStyles.AdjustToUniversal)); 
                    if (!param.Equals("")) { param += "&"; }
                    param += "start=" + strStart;
                }

                if (!StringUtil.isEmpty(end))
                {
                    string strEnd = ISO8601time2(DateTime.Parse(end, CultureInfo.CurrentCulture, DateTimeStyles.AdjustToUniversal));
                    if (!param.Equals("")) { param += "&"; }
                    param += "end=" + strEnd;
                }

                // granularity is added last and unchecked, so any text passes straight into the
                // query.
                if (!StringUtil.isEmpty(granularity))
                {
                    if (!param.Equals("")) { param += "&"; }
                    param += "granularity="+ granularity;
                }

                if (!param.Equals("")) { param = "?" + param; }

                // Unsigned GET; the built query exists only in the URL.
                res = this.httpGet("/api/futures/v3/instruments/"+ instrument_id + "/candles" + param, hs, hv, "", false);
            }
            catch (Exception e)
            {
                throw e;
            }
            return res;
        }



        /// <summary>
        /// 获取某个合约的持仓信息
        /// </summary>
        /// <param name="instrument_id"></param>
        /// <returns></returns>
        public string getPosition(string instrument_id)
        {
            string res = "";

            Hashtable hs = new Hashtable();
            Hashtable hv = new Hashtable();

            try
            {
                // Signed GET. Here instrument_id follows "v3/" directly, unlike the
                // "instruments/…" market paths. Because hv is empty, the signed text is stamp +
                // "GET" + this path.
                res = this.httpGet("/api/futures/v3/" + instrument_id + "/position", hs, hv, "", true);
            }
            catch (Exception e)
            {
                throw e;
            }
            return res;
        }



        /// <summary>
        /// 获取所有币种合约账户信息
        /// </summary>
        /// <returns></returns>
        public string getAccounts()
        {
            string res = "";

            Hashtable hs = new Hashtable();
            Hashtable hv = new Hashtable();

            try
            {
                // Signed like getPosition. With no query, the signature covers just the stamp,
                // "GET" and the path.
                res = this.httpGet("/api/futures/v3/accounts", hs, hv, "", true);
            }
            catch (Exception e)
            {
                throw e;
            }
            return res;
        }


        /// <summary>
        /// 获取单个币种合约账户信息
        /// </summary>
        /// <param name="currency"></param>
        /// <returns></returns>
        public string getAccount(string currency)
        {
            string res = "";

            Hashtable hs = new Hashtable();
            Hashtable hv = new Hashtable();

            try
            {
                // currency becomes the last path segment. An empty currency leaves a trailing
                // slash, which is a different path from getAccounts.
                res = this.httpGet("/api/futures/v3/accounts/" + currency, hs, hv, "", true);
            }
            catch (Exception e)
            {
                throw e;
            }
            return res;
        }



        /// <summary>
        /// 获取某个合约的杠杆倍数
        /// </summary>
        /// <param name="instrument_id"></param>
        /// <returns></returns>
        public string getAccountSettings(string instrument_id)
        {
            string res = "";

            Hashtable hs = new Hashtable();
            Hashtable hv = new Hashtable();

            try
            {
                // Signed GET of one instrument's settings, with empty parameter tables.
                res = this.httpGet("/api/futures/v3/accounts/" + instrument_id + "/settings" , hs, hv, "", true);
            }
            catch (Exception e)
            {
                throw e;
            }
            return res;
        }

        /// <summary>
        /// 设定合约的杠杆倍数
        /// </summary>
        /// <param name="instrument_id"> 合约ID,如:btc-usd-190329</param>
        /// <param name="leverage"> 倍数</param>
        /// <param name="side"> side</param>
        /// <returns>res</returns>
        public string AccountSettings(string instrument_id, string leverage, string side)
        {
            string res = "";

            Hashtable hs = new Hashtable();
            Hashtable hv = new Hashtable();

            try
            {
                // hs maps an ordinal to a field name, and hv maps that name to its value. Only hv
                // reaches httpPost's JSON body and signature, so a field added to hs alone is
                // never sent.
                hs.Add("1", "side");
                hv.Add("side", side);

                hs.Add("2", "leverage");
                hv.Add("leverage", leverage);
                // The body is a JSON object of side and leverage, both as strings, e.g.
                // {"side":"long","leverage":"10"}. Hashtable order is not insertion order, so the
                // keys may appear in either order.
                res = this.httpPost("/api/futures/v3/accounts/" + instrument_id + "/leverage", hs, hv, true);
            }
            catch (Exception e)
            {
                throw e;
            }
            return res;
        }




        /// <summary>
        /// 合约下单
        /// </summary>
        /// <returns></returns>
        public string newOrders
            (string type, string instrument_id, string match_price, string price, string size, string leverage)
        {
            String res = "";
            try
            {
                // All six fields go into parasvalue as strings, so the JSON quotes every value,
                // including price and size. A null argument is serialized as JSON null rather than
                // being left out.
                Hashtable paraskey = new Hashtable();
                Hashtable parasvalue = new Hashtable();

                paraskey.Add("1", "type");
                parasvalue.Add("type", type);

                paraskey.Add("2", "instrument_id");
                parasvalue.Add("instrument_id", instrument_id);

                paraskey.Add("3", "match_price");
                parasvalue.Add("match_price", match_price);

                paraskey.Add("4", "price");
                parasvalue.Add("price", price);

                paraskey.Add("5", "size");
                parasvalue.Add("size", size);

                paraskey.Add("6", "leverage");
                parasvalue.Add("leverage", leverage);

                // Signed POST. The same parasvalue produces both the signed text and the body, so
                // the signature covers exactly the JSON that is sent.
                res = this.httpPost("/api/futures/v3/order", paraskey, parasvalue, true);
            }
            catch (Exception e)
            {
                throw e;
            }

            return res;

        }

        //撤销订单
        public string cancel(string instrument_id, string order_id)
        {
            string res = "";
            Hashtable hs = new Hashtable();
            Hashtable hv = new Hashtable();

            try
            {
                // No body fields, so the body is the JSON text "{}", and the signed text is stamp
                // + "POST" + path + "{}".
                res = this.httpPost("/api/futures/v3/cancel_order/" + instrument_id + "/" + order_id, hs, hv, true);
            }
            catch (Exception e)
            {
                throw e;
            }
            return res;
        }



        /// <summary>
        /// instrument_id  合约ID  
        /// status   订单状态("-2":失败,"-1":撤单成功,"0":等待成交, "1":部分成交, "2":完全成交, "3":下单中, "4":撤单中)  
        /// from  请求此页码之前（更新的数据）的分页内容，传的值为对应接⼝的order_id  
        /// to  请求此页码之后（更旧的数据）的分页内容，传的值为对应接⼝的order_id  
        /// </summary>
        /// <returns></returns>
        public string getOrders(string instrument_id, string status, string from, string to)
        {
            string res = "";

            Hashtable hs = new Hashtable();
            Hashtable hv = new Hashtable();

            try
            {
                // limit is fixed at 30, and status, from and to are always included; a null one
                // becomes empty text. For example, status "2" with no paging gives
                // "status=2&from=&to=&limit=30".
                string body = "status=" + status+ "&from=" + from+ "&to=" + to + "&limit=30";

                // The query goes on the URL, so httpGet signs the path with it and sends it.
                res = this.httpGet("/api/futures/v3/orders/"+ instrument_id + "?" + body, hs, hv, "", true);
            }
            catch (Exception e)
            {
                throw e;
            }

            return res;

        }


        /// <summary>
        /// 获取某个订单信息
        /// order_id 是订单ID
        /// </summary>
        /// <returns></returns>
        public string getOrder(string order_id, string instrument_id)
        {
            string res = "";

            Hashtable hs = new Hashtable();
            Hashtable hv = new Hashtable();

            try
            {
                // The order_id parameter comes first, but the path puts instrument_id first.
                res = this.httpGet("/api/futures/v3/orders/" + instrument_id + "/" + order_id, hs, hv, "", true);
            }
            catch (Exception e)
            {
                throw e;
            }

            return res;

        }


        /// <summary>
        /// Sends one GET to apiUrl + url and returns the body text. url already carries any query,
        /// and for a signed call the signature covers that same url, so the two stay in step.
        /// </summary>
        private string httpGet(string url, Hashtable paraskey, Hashtable parasvalue,string body, bool verify)
        {
            string result = "";

            try
            {
                // Taken once and used both in the signed text and in the timestamp header, so the
                // two always agree.
                string timestamp = this.ISO8601time();
                // A new RestClient is built per call; nothing is reused between requests.
                var client = new RestClient(apiUrl + url);

                var request = new RestRequest(Method.GET);
                request.AddHeader("cache-control", "no-cache");
                request.AddHeader("Content-Type", "application/json");

                if (verify)
                {
                    string data = "";
                    // Every caller in this class passes an empty parasvalue and an empty body, so
                    // the first branch runs and the query already inside url is what gets signed.
                    if(parasvalue.Count == 0)
                    {
                        data = timestamp + "GET"+ url;
                    }
                    else
                    {
                        data = timestamp + "GET" + url+"?"+ body;
                    }
                    
                    // Base64 HMAC-SHA256 of text such as the stamp followed by
                    // "GET/api/futures/v3/accounts".
                    data = this.HmacSHA256(data, this.secretKey);
                    request.AddHeader("OK-ACCESS-KEY", this.apiKey);
                    request.AddHeader("OK-ACCESS-SIGN", data);
                    request.AddHeader("OK-ACCESS-TIMESTAMP", timestamp);
                    request.AddHeader("OK-ACCESS-PASSPHRASE", this.passPhase);
                }

                // Each name is looked up through its ordinal and added as a RestSharp parameter,
                // which for GET goes into the query string. With the empty tables every caller
                // passes, the loop adds nothing.
                foreach (string key in paraskey.Keys)
                {
                    request.AddParameter(paraskey[key].ToString(), parasvalue[paraskey[key]]);
                }
                // Execute does not throw on an HTTP error status, so an error reply comes back as
                // its body text like any other response.
                IRestResponse response = client.Execute(request);

                result = response.Content.ToString();
            }
            catch (Exception e)
            {
                throw e;
            }

            return result;
        }


        /// <summary>
        /// Sends a POST whose body is parasvalue serialized to JSON; paraskey is accepted but not
        /// read here.
        /// </summary>
        private string httpPost(string url, Hashtable paraskey, Hashtable parasvalue, bool verify)
        {
            string result = "";

            try
            {
                string timestamp = this.ISO8601time();
                var client = new RestClient(apiUrl + url);

                var request = new RestRequest(Method.POST);
                request.AddHeader("cache-control", "no-cache");
                request.AddHeader("Content-Type", "application/json");

                if (verify)
                {
                    // The signed text ends in url + JSON, e.g. "…POST/api/futures/v3/order{…}".
                    // The body is serialized again below from the same unmodified table.
                    string data = timestamp + "POST" + url + JsonConvert.SerializeObject(parasvalue);
                    data = this.HmacSHA256(data, this.secretKey);
                    request.AddHeader("OK-ACCESS-KEY", this.apiKey);
                    request.AddHeader("OK-ACCESS-SIGN", data);
                    request.AddHeader("OK-ACCESS-TIMESTAMP", timestamp);
                    request.AddHeader("OK-ACCESS-PASSPHRASE", this.passPhase);
                }

                // With the RequestBody type, RestSharp uses the first argument as the content type
                // and sends the JSON as the raw body.
                request.AddParameter("application/json", JsonConvert.SerializeObject(parasvalue), ParameterType.RequestBody);

                IRestResponse response = client.Execute(request);
                result = response.Content.ToString();

            }
            catch (Exception e)
            {
                throw e;
            }

            return result;
        }


        /// <summary>
        /// Same shape as httpPost but with the DELETE method, which is also written into the signed
        /// text.
        /// </summary>
        private string httpDelete(string url, Hashtable paraskey, Hashtable parasvalue, bool verify)
        {
            string result = "";

            try
            {
                string timestamp = this.ISO8601time();
                var client = new RestClient(apiUrl + url);

                var request = new RestRequest(Method.DELETE);
                request.AddHeader("cache-control", "no-cache");
                request.AddHeader("Content-Type", "application/json");

                if (verify)
                {
                    string data = timestamp + "DELETE" + url + JsonConvert.SerializeObject(parasvalue);
                    data = this.HmacSHA256(data, this.secretKey);
                    request.AddHeader("OK-ACCESS-KEY", this.apiKey);
                    request.AddHeader("OK-ACCESS-SIGN", data);
                    request.AddHeader("OK-ACCESS-TIMESTAMP", timestamp);
                    request.AddHeader("OK-ACCESS-PASSPHRASE", this.passPhase);
                }

                request.AddParameter("application/json", JsonConvert.SerializeObject(parasvalue), ParameterType.RequestBody);

                IRestResponse response = client.Execute(request);
                result = response.Content.ToString();

            }
            catch (Exception e)
            {
                throw e;
            }

            return result;
        }


        /// <summary>
        /// Builds the signing stamp from the current UTC clock. It is formatted in invariant
        /// culture as yyyy-MM-ddTHH:mm:ss.fff followed by "Z", always 24 characters.
        /// </summary>
        public string ISO8601time()
        {
            DateTime now = DateTime.UtcNow;
            // Rebuilding the value from its parts drops the sub-millisecond ticks and fixes Kind
            // to Utc, so K prints "Z" rather than an offset.
            DateTime utcTime = new DateTime(now.Year
                , now.Month
                , now.Day
                , now.Hour
                , now.Minute
                , now.Second
                , now.Millisecond
                , DateTimeKind.Utc);

            string strTime2 = utcTime.ToString("yyyy-MM-dd'T'HH:mm:ss.fffK", CultureInfo.InvariantCulture);

            return strTime2;
        }


        /// <summary>
        /// Formats a caller's time the same way, but copies its fields without conversion, so the
        /// value is read as UTC whatever its Kind.
        /// </summary>
        public string ISO8601time2(DateTime now)
        {
            DateTime utcTime = new DateTime(now.Year
                , now.Month
                , now.Day
                , now.Hour
                , now.Minute
                , now.Second
                , now.Millisecond
                , DateTimeKind.Utc);

            string strTime2 = utcTime.ToString("yyyy-MM-dd'T'HH:mm:ss.fffK", CultureInfo.InvariantCulture);

            return strTime2;
        }


        /// <summary>
        /// Returns Base64 of the 32-byte HMAC-SHA256 digest, which is 44 characters.
        /// </summary>
        private string HmacSHA256(string message, string secret)
        {
            // A null secret is treated as an empty key, so signing still runs.
            if (secret == null) { secret = ""; }

            // ASCII encoding turns any non-ASCII character in the secret or the message into '?'
            // before hashing.
            ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            Byte[] keyByte = encoding.GetBytes(secret);
            Byte[] messageBytes = encoding.GetBytes(message);

            using (var hmacsha256 = new HMACSHA256(keyByte))
            {
                Byte[] hashmessage = hmacsha256.ComputeHash(messageBytes);
                return Convert.ToBase64String(hashmessage);
            }
        }


    }
}
