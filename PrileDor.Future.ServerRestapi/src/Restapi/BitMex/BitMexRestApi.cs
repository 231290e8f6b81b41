/*
 * Exposes the exchange's v1 REST endpoints as public methods that each call one endpoint and
 * return the raw response text. Every such method fills a string dictionary of parameters and
 * hands it to Query with an HTTP verb, a path under /api/v1, and flags for signing and JSON
 * encoding. Query encodes the parameters as a URL query for GET or as a form or JSON body for
 * other verbs, signs verb, path, expiry and body with HMAC-SHA256 when asked, and returns the body
 * of both successful and HTTP error responses. The instance holds the key pair from the
 * constructor and, for RateLimit, the time of the last pass guarded by a lock.
 */
using PrileDor.Future.ServerRestapi.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace PrileDor.Future.ServerRestapi.Restapi.BitMex
{
    public class BitMexRestApi
    {
        #region Api

        /// <summary>
        /// Base address prepended to every request path; it is static, so changing it redirects all
        /// instances at once.
        /// </summary>
        public static string apiUrl = "https://www.bitmex.com";
        private int rateLimit; // rateLimit不要设置太低，最低为5000
        /// <summary>
        /// Sent as the api-key header on signed requests.
        /// </summary>
        string apiKey = "";
        /// <summary>
        /// Its UTF-8 bytes are the HMAC-SHA256 key in Query, so it must be the exact secret text.
        /// </summary>
        string secretKey = "";
        string tradePwd = "";
        /// <summary>
        /// Tick count of the last RateLimit pass; starting at 0 means the first call never waits,
        /// because the gap from tick 0 far exceeds rateLimit.
        /// </summary>
        long lastTicks = 0;
        /// <summary>
        /// Serialises RateLimit so concurrent callers read and update lastTicks one at a time.
        /// </summary>
        object thisLock = new object();

        /// <summary>
        /// Arguments arrive secret first, then key, then trade password; rateLimit starts at 5000
        /// ms.
        /// </summary>
        public BitMexRestApi(string secret_key, string api_key, string trade_pwd)
        {
            secretKey = secret_key;
            apiKey = api_key;
            tradePwd = trade_pwd;
            rateLimit = 5000;
        }

        /// <summary>
        /// Get Bitmex service announcements.
        /// </summary>
        public string getAnnouncements()
        {
            string res = "";
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // Public endpoint: sent unsigned, and with no parameters the URL carries no query
                // string.
                res = Query("GET", "/announcement", param);
            }
            catch (Exception ex)
            {
                // Rethrows whatever Query raised; HTTP error statuses do not arrive here because
                // Query returns their body as text, so exceptions here come from requests that got
                // no response or from building the request.
                throw ex;
            }
            return res;
        }

        /// <summary>
        /// Get all raw executions for your account.
        /// </summary>
        public string getExecution(string symbol, string count)
        {
            string res = "";
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param["symbol"] = symbol;
                param["count"] = count;//最大
                // bool.ToString yields "False" with a capital F, so the query carries
                // reverse=False.
                param["reverse"] = false.ToString();

                // Signed GET: the query string built from these three entries is both part of the
                // URL and part of the signed message.
                res = Query("GET", "/execution", param, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return res;
        }

        /// <summary>
        /// Get all balance-relevant executions from the perspective of the current API Key.
        /// </summary>
        public string getExecutionTradeHistory(string symbol, string count)
        {
            string res = "";
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param["symbol"] = symbol;//合约代码
                param["count"] = count;//最大
                param["reverse"] = false.ToString();

                // Same symbol, count and reverse=False set as getExecution, sent signed to the
                // trade-history path.
                res = Query("GET", "/execution/tradeHistory", param, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return res;
        }

        /// <summary>
        /// Get funding history.
        /// </summary>
        public string getFunding(string symbol, string count)
        {
            string res = "";
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param["symbol"] = symbol;//合约代码
                param["count"] = count;//最大
                param["reverse"] = false.ToString();

                // Signed GET with the same three query parameters as getExecution.
                res = Query("GET", "/funding", param, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return res;
        }

        /// <summary>
        /// Get instruments.
        /// </summary>
        public string getInstrument(string symbol, string count)
        {
            string res = "";
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param["symbol"] = symbol;//合约代码
                param["count"] = count;//最大
                param["reverse"] = false.ToString();

                // Sent unsigned, unlike the execution and funding queries that carry the same
                // three parameters.
                res = Query("GET", "/instrument", param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return res;
        }

        /// <summary>
        /// Get all tradeable instruments.
        /// </summary>
        public string getInstrumentGetActive()
        {
            string res = "";
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();

                // An empty dictionary makes BuildQueryData return "", so no '?' is appended, but
                // the call is still signed.
                res = Query("GET", "/instrument/active", param, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return res;
        }

        /// <summary>
        /// Get all tradeable cash and derivative instruments, and indices. Use this endpoint to 
        /// keep track of all available symbols.
        /// </summary>
        public string getInstrumentGetActiveAndIndices()
        {
            string res = "";
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();

                // Same parameterless signed GET as getInstrumentGetActive, on another path.
                res = Query("GET", "/instrument/activeAndIndices", param, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return res;
        }

        /// <summary>
        /// Get all intervals currently supported by /instrument/compositeIndex.
        /// </summary>
        public string getInstrumentGetActiveIntervals()
        {
            string res = "";
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();

                // Unsigned and parameterless, so only the path is sent.
                res = Query("GET", "/instrument/activeIntervals", param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return res;
        }

        /// <summary>
        /// Get composite index tick history.
        /// </summary>
        public string getInstrumentGetCompositeIndex(string symbol, string count)
        {
            string res = "";
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param["symbol"] = symbol;//合约代码
                param["count"] = count;//最大
                param["reverse"] = false.ToString();

                // Signed GET with symbol, count and reverse=False in the query.
                res = Query("GET", "/instrument/compositeIndex", param, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return res;
        }

        /// <summary>
        /// Get all indices.
        /// </summary>
        public string getInstrumentGetIndices()
        {
            string res = "";
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();

                // Parameterless signed GET.
                res = Query("GET", "/instrument/indices", param, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return res;
        }

        /// <summary>
        /// Get current XBt/USD ADL score summary.
        /// </summary>
        public string getLeaderboardGet()
        {
            string res = "";
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();

                // Parameterless signed GET; no api headers are skipped even though nothing
                // identifies a symbol.
                res = Query("GET", "/leaderboard", param, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return res;
        }

        /// <summary>
        /// Get your alias on the XBt/USD ADL scoreboard. This is the name other users see on 
        /// the leaderboard, not your API Key name.
        /// </summary>
        public string getLeaderboardGetName()
        {
            string res = "";
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();

                // Parameterless signed GET; the signature is what ties the reply to this key's
                // account.
                res = Query("GET", "/leaderboard/name", param, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return res;
        }

        /// <summary>
        /// Get liquidation orders.
        /// </summary>
        public string getLiquidationGet(string symbol, string count)
        {
            string res = "";
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param["symbol"] = symbol;//合约代码
                param["count"] = count;//最大
                param["reverse"] = false.ToString();

                // Signed GET with symbol, count and reverse=False in the query.
                res = Query("GET", "/liquidation", param, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return res;
        }

        /// <summary>
        /// Get your commission rates.
        /// </summary>
        public string getUserGetCommission()
        {
            string res = "";
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();

                // Parameterless signed GET.
                res = Query("GET", "/user/commission", param, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return res;
        }

        /// <summary>
        /// Get your margin details for wallet currency.
        /// </summary>
        public string getUserGetMargin(string currency)
        {
            string res = "";
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // currency is always added, so an empty string still sends currency= with no
                // value.
                param["currency"] = currency;

                res = Query("GET", "/user/margin", param, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return res;
        }

        /// <summary>
        /// Get your account's position.
        /// </summary>
        public string getposition()
        {
            string res = "";
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();

                // Parameterless signed GET on /position; getPosition queries the same path with
                // filter, columns and count.
                res = Query("GET", "/position", param, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return res;
        }

        /// <summary>
        /// Set the leverage on an isolated margin position or Switch to lss cross margin.
        /// </summary>
        public string getleverage(string symbol, string leverage)
        {
            string res = "";
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param["symbol"] = symbol;
                param["leverage"] = leverage;

                // Posted as a JSON body such as {"symbol":"XBTUSD","leverage":"10"}, and that
                // exact text is appended to the signed message; getPositionUpdateLeverage hits the
                // same path with a form-encoded body.
                res = Query("POST", "/position/leverage", param, true, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return res;
        }

        /// <summary>
        /// Get your account's wallet.
        /// </summary>
        public string getWallet(string currency)
        {
            string res = "";
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param["currency"] = currency;

                // Signed GET; like getUserGetMargin, currency is sent even when empty.
                res = Query("GET", "/user/wallet", param, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return res;
        }

        /// <summary>
        /// Get your orders.
        /// </summary>
        public string getOrders(string symbol)
        {
            string res = "";
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param["symbol"] = symbol;

                // Signed GET filtered only by symbol.
                res = Query("GET", "/order", param, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return res;
        }

        /// <summary>
        /// Create a new order.SimpleOrderQty
        /// </summary>
        public string getOrderNew(string symbol, string side, string orderQty, string price, string ordType = "", string simpleOrderQty = "", string displayQty = "", string stopPx = "",
       string clOrdID = "", string clOrdLinkID = "", string pegOffsetValue = "", string pegPriceType = "", string timeInForce = "", string execInst = "", string contingencyType = "", string text = "")
        {
            string res = "";
            try
            {
                // Only arguments that differ from "" are added, so "" means leave the field out; a
                // null argument is not equal to "" and is added, and BuildJSON then sends it as an
                // empty string.
                Dictionary<string, string> param = new Dictionary<string, string>();
                if (symbol != "")
                    param["symbol"] = symbol;
                if (side != "")
                    param["side"] = side;
                if (simpleOrderQty != "")
                    param["simpleOrderQty"] = simpleOrderQty;//当前不支持传入空值
                if (orderQty != "")
                    param["orderQty"] = orderQty;
                if (price != "")
                    param["price"] = price;
                if (displayQty != "")
                    param["displayQty"] = displayQty;
                if (stopPx != "")
                    param["stopPx"] = stopPx;
                if (clOrdID != "")
                    param["clOrdID"] = clOrdID;
                if (clOrdLinkID != "")
                    param["clOrdLinkID"] = clOrdLinkID;
                if (pegOffsetValue != "")
                    param["pegOffsetValue"] = pegOffsetValue;
                if (pegPriceType != "")
                    param["pegPriceType"] = pegPriceType;
                if (ordType != "")
                    param["ordType"] = ordType;
                if (timeInForce != "")
                    param["timeInForce"] = timeInForce;
                if (execInst != "")
                    param["execInst"] = execInst;
                if (contingencyType != "")
                    param["contingencyType"] = contingencyType;
                if (text != "")
                    param["text"] = text;

                // Signed JSON POST; with only symbol, side, orderQty and price set, the body holds
                // just those four fields.
                res = Query("POST", "/order", param, true, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return res;
        }

        /// <summary>
        /// Cancel an order.
        /// </summary>
        public string getOrderCancel(string orderID, string clOrdID, string text)
        {
            string res = "";
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // All three fields are added unconditionally, so they are sent even when empty or
                // null.
                param["orderID"] = orderID;
                param["clOrdID"] = clOrdID;
                param["text"] = text;

                // DELETE carries its parameters as a JSON body, because Query builds a URL query
                // only for GET.
                res = Query("DELETE", "/order", param, true, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return res;
        }

        /// <summary>
        /// Get current orderbook in vertical format.
        /// </summary>
        public string getOrderBook(string symbol, string depth)
        {
            string res = "";
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param["symbol"] = symbol;// 合约代码
                param["depth"] = depth;// 0,1，25，10，整型

                // Unsigned public GET.
                res = Query("GET", "/orderBook/L2", param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return res;
        }

        /// <summary>
        /// Get all positions.
        /// </summary>
        public string getPosition(string filter, string columns, string count)
        {
            string res = "";
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // All three keys are always added, so an empty filter still appears as filter= in
                // the signed URL.
                param["filter"] = filter;
                param["columns"] = columns;
                param["count"] = count;

                res = Query("GET", "/position", param, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return res;
        }

        /// <summary>
        /// Enable isolated margin for a position.
        /// </summary>
        public string getPositionIsolateMargin(string symbol, bool? enabled = null)
        {
            string res = "";
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param["symbol"] = symbol;//合约代码
                // enabled is omitted when null; otherwise bool?.ToString gives "True" or "False".
                if (enabled != null)
                    param["enabled"] = enabled.ToString();

                // json is false here, so Query writes a form-encoded body such as
                // symbol=XBTUSD&enabled=True and signs that text.
                res = Query("POST", "/position/isolate", param, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return res;
        }

        /// <summary>
        /// Transfer equity in or out of a position.
        /// </summary>
        public string getPositionIsolateMargin(string symbol, string amount)
        {
            string res = "";
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param["symbol"] = symbol;//合约代码
                param["amount"] = amount;//转入正，转出负。

                // This overload is chosen when the second argument is a string; it posts a signed
                // form-encoded body to /position/transferMargin.
                res = Query("POST", "/position/transferMargin", param, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return res;
        }

        /// <summary>
        /// Choose leverage for a position.
        /// </summary>
        public string getPositionUpdateLeverage(string symbol, string leverage)
        {
            string res = "";
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param["symbol"] = symbol;//合约代码
                param["leverage"] = leverage;//0-100

                // Signed form-encoded body, unlike getleverage, which sends JSON to the same path.
                res = Query("POST", "/position/leverage", param, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return res;
        }

        /// <summary>
        /// Update your risk limit.
        /// </summary>
        public string getPositionUpdateRiskLimit(string symbol, string riskLimit)
        {
            string res = "";
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param["symbol"] = symbol;//合约代码
                param["riskLimit"] = riskLimit;//单位聪

                // Signed form-encoded POST of symbol and riskLimit.
                res = Query("POST", "/position/riskLimit", param, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return res;
        }

        /// <summary>
        /// Get settlement history.
        /// </summary>
        public string getSettlement(string symbol)
        {
            string res = "";
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param["symbol"] = symbol;//合约代码

                // Signed GET filtered only by symbol.
                res = Query("GET", "/settlement", param, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return res;
        }

        /// <summary>
        /// Get trading volume and fees.获取交易量和费用。
        /// </summary>
        public string getStats()
        {
            string res = "";
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();

                // Parameterless signed GET.
                res = Query("GET", "/stats", param, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return res;
        }

        /// <summary>
        /// Get historical trading volume and fees.
        /// </summary>
        public string getStatsHistory()
        {
            string res = "";
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();

                // Parameterless signed GET on the history path.
                res = Query("GET", "/stats/history", param, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return res;
        }

        /// <summary>
        /// Get trading volume and fees in USD.
        /// </summary>
        public string getStatsHistoryUSD()
        {
            string res = "";
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();

                // Parameterless signed GET on the USD history path.
                res = Query("GET", "/stats/historyUSD", param, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return res;
        }

        /// <summary>
        /// Get trades.
        /// </summary>
        public string getTrade(string symbol)
        {
            string res = "";
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param["symbol"] = symbol;//合约代码

                // Unsigned public GET filtered by symbol.
                res = Query("GET", "/trade", param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return res;
        }

        /// <summary>
        /// Get previous trades, aggregated by interval (open, high, low, close).
        /// </summary>
        public string getTradeGetBucketed(string symbol, string binSize, string count)
        {
            string res = "";
            try
            {
                // reverse is always true and partial always false.
                Dictionary<string, string> param = new Dictionary<string, string>();
                param["symbol"] = symbol;
                param["binSize"] = binSize;
                param["count"] = count;
                param["reverse"] = "true";
                param["partial"] = "false";

                // Unsigned GET whose URL looks like
                // /api/v1/trade/bucketed?symbol=XBTUSD&binSize=1m&count=100&reverse=true&partial=false
                // when the entries enumerate in insertion order.
                res = Query("GET", "/trade/bucketed", param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return res;
        }

        /// <summary>
        /// 根据UTC时间返回对应的时间戳yyyy-MM-ddTHH:mm:ss.fffZ
        /// </summary>
        /// <param name="now"></param>
        /// <returns></returns>
        public string ISO8601time2(DateTime now)
        {
            // Copies the clock fields into a Utc-kind value without converting, so a local time is
            // labelled UTC as is, and ticks below one millisecond are dropped.
            DateTime start = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second, now.Millisecond, DateTimeKind.Utc);
            // With Utc kind the K specifier writes Z, and the invariant culture keeps the
            // separators fixed whatever the thread's culture.
            string res1 = start.ToString("yyyy-MM-dd'T'HH:mm:ss.fffK", System.Globalization.CultureInfo.InvariantCulture);
            return res1;//"2014-08-13T15:50:15.843Z");
        }

        /// <summary>
        /// 把参数封装成请求的参数格式
        /// </summary>
        private string BuildQueryData(Dictionary<string, string> param)
        {
            if (param == null)
                return "";
            StringBuilder sb = new StringBuilder();

            // Each pair becomes &key=value with only the value URL-encoded (a space becomes +);
            // keys are written as given, in the dictionary's enumeration order.
            foreach (KeyValuePair<string, string> kv in param)
                sb.Append(string.Format("&{0}={1}", kv.Key, WebUtility.UrlEncode(kv.Value)));
            try
            {
                // Substring(1) drops the leading &, e.g. "&symbol=XBTUSD&count=10" becomes
                // "symbol=XBTUSD&count=10"; for an empty dictionary the builder is empty,
                // Substring(1) throws, and the catch turns that into "".
                return sb.ToString().Substring(1);
            }
            catch (Exception)
            {
                return "";
            }
        }
        /// <summary>
        /// Every value becomes a JSON string, escaped, and null as "", e.g.
        /// {"symbol":"XBTUSD","orderQty":"10"}. An empty dictionary gives "{}", which is not "", so
        /// Query still sends it as a body.
        /// </summary>
        private string BuildJSON(Dictionary<string, string> param)
        {
            // A null dictionary gives "", which Query treats as no body, unlike the "{}" an empty
            // dictionary gives.
            if (param == null)
                return "";
            List<string> entries = new List<string>();

            foreach (KeyValuePair<string, string> kv in param)
                entries.Add(string.Format("\"{0}\":{1}", kv.Key, Newtonsoft.Json.JsonConvert.ToString(kv.Value ?? "")));

            string json = "{" + String.Join(",", entries) + "}";
            return json;
        }
        public static string ByteArrayToString(byte[] ba)
        {
            // Two lowercase hex digits per byte, e.g. bytes 0x0A and 0xFF give "0aff", so a
            // 32-byte HMAC gives 64 characters.
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
                hex.AppendFormat("{0:x2}", b);
            return hex.ToString();
        }
        public string GetExpiresArg()
        {
            // Seconds since the Unix epoch, truncated by the cast; the epoch value has unspecified
            // kind, but subtraction uses raw ticks, so the result matches UTC.
            long unixTimestamp = (long)(System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1)).TotalSeconds);
            // The signature stays valid for 60 seconds after it is made, e.g. 1000000 seconds now
            // gives "1000060".
            string expires = (unixTimestamp + 60).ToString();
            return expires;
        }
        private long GetExpires()
        {
            // Convert.ToInt64 rounds to the nearest whole second rather than truncating, then one
            // hour is added.
            return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds) + 3600;
        }
        /// <summary>
        /// method is the HTTP verb, function the path after /api/v1, auth adds the signature
        /// headers, and json picks JSON over form encoding for the body; the result is the response
        /// body text.
        /// </summary>
        private string Query(string method, string function, Dictionary<string, string> param = null, bool auth = false, bool json = false)
        {
            // Both encoders give "" for null, and BuildQueryData also gives "" for an empty
            // dictionary; that "" is what suppresses the '?' and the body below.
            string paramData = json ? BuildJSON(param) : BuildQueryData(param);//数据格式
            // Only GET puts parameters in the URL, e.g. GET /order with symbol=XBTUSD gives
            // /api/v1/order?symbol=XBTUSD; this one uri string is both requested and signed, so
            // the two always match.
            string uri = "/api/v1" + function + ((method == "GET" && paramData != "") ? "?" + paramData : "");
            // Every verb other than GET, DELETE included, carries the encoded parameters as the
            // body.
            string postData = (method != "GET") ? paramData : "";

            HttpWebRequest httpWebRequest =
                  (HttpWebRequest)WebRequest.Create(apiUrl + uri);//请求地址
            httpWebRequest.Method = method;

            if (auth)
            {
                // Computed once, so the header and the signed message carry the same expiry
                // string.
                string expires = GetExpiresArg();
                // The signed text is verb, path with query, expiry and body joined without
                // separators, e.g. GET/api/v1/order?symbol=XBTUSD1000060 for a GET with no body.
                string message = method + uri + expires + postData;
                // HMAC-SHA256 keyed with the secret's UTF-8 bytes, then hex-encoded in lowercase.
                byte[] signatureBytes = hmacsha256(Encoding.UTF8.GetBytes(secretKey), Encoding.UTF8.GetBytes(message));
                string signatureString = ByteArrayToString(signatureBytes);

                // The three headers must be added before the body is written, since headers cannot
                // change once the request stream is opened.
                httpWebRequest.Headers.Add("api-expires", expires);
                httpWebRequest.Headers.Add("api-key", apiKey);
                httpWebRequest.Headers.Add("api-signature", signatureString);
            }

            try
            {
                //字段加码写入Stream
                if (postData != "")
                {
                    // set body type
                    // application/json 
                    //application/x-www-form-urlencoded
                    httpWebRequest.ContentType = json ? "application/json" : "application/x-www-form-urlencoded";

                    // The bytes written are the UTF-8 form of the same postData that was signed,
                    // so body and signature agree.
                    byte[] data = Encoding.UTF8.GetBytes(postData);
                    using (Stream stream = httpWebRequest.GetRequestStream())
                        stream.Write(data, 0, data.Length);
                }

                // StreamReader defaults to UTF-8, and the whole body is returned unparsed.
                using (WebResponse webResponse = httpWebRequest.GetResponse())
                using (Stream stream = webResponse.GetResponseStream())
                using (StreamReader streamReader = new StreamReader(stream))
                    return streamReader.ReadToEnd();
            }
            catch (WebException ex)
            {
                // For HTTP error statuses the error body is returned as if it were a normal
                // result, so callers must inspect the text for an error rather than rely on an
                // exception.
                using (HttpWebResponse response = (HttpWebResponse)ex.Response)
                {
                    // No response means the request never got an answer, as with a connection
                    // failure, and the original WebException is rethrown with its stack.
                    if (response == null)
                        throw;
                    using (Stream errorStream = response.GetResponseStream())
                        using (StreamReader reader = new StreamReader(errorStream))
                            return reader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// hmacsha256签名
        /// </summary>
        private byte[] hmacsha256(byte[] keyByte, byte[] messageBytes)
        {
            // A new HMAC object is made per call and disposed after one hash.
            using (var hash = new HMACSHA256(keyByte))
            {
                return hash.ComputeHash(messageBytes);
            }
        }

        /// <summary>
        /// Blocks the caller until at least rateLimit milliseconds have passed since the last pass,
        /// e.g. with 5000 and 1200 ms elapsed it sleeps 3800 ms.
        /// </summary>
        private void RateLimit()//访问限制
        {
            // Sleeping happens inside the lock, so a second caller waits for the first to finish
            // and then measures its own gap from the updated lastTicks.
            lock (thisLock)
            {
                // Local DateTime.Now ticks are enough here, since only the difference between two
                // readings matters.
                long elapsedTicks = DateTime.Now.Ticks - lastTicks;
                TimeSpan elapsedSpan = new TimeSpan(elapsedTicks);
                if (elapsedSpan.TotalMilliseconds < rateLimit)
                    Thread.Sleep(rateLimit - (int)elapsedSpan.TotalMilliseconds);

                // Stamped after any sleep, so the next gap is measured from when this caller was
                // released.
                lastTicks = DateTime.Now.Ticks;
            }
        }

        #endregion Api
    }
}
