/*
 * Wraps the OKEx futures v1 REST endpoints. Each public method builds a parameter dictionary and
 * passes it to httpGet for market data or to httpPost for account calls. Both helpers call url +
 * "/api/v1/" + name + ".do" and return the reply body as text, with no parsing. httpPost signs
 * with the key and secret from the three-argument constructor; after the one-argument constructor
 * both keep their initial empty values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using RestSharp;

namespace PrileDor.Future.ServerRestapi.Restapi.OKEx
{
    /// <summary>
    /// OKex-合约REST API v1: market data by GET, account calls by signed form POST. Every method
    /// returns the reply text.
    /// </summary>
    public class FutureRestApiV1
    {
        private string url = "";
        private string apiKey = "";
        private string secretKey = "";

        public FutureRestApiV1(string url)
        {
            this.url = url;
        }

        /// <summary>
        /// The API key comes before the secret here, unlike IRestApi.SetKey.
        /// </summary>
        public FutureRestApiV1(string url, string api_key, string secret_key)
        {
            this.url = url;
            this.apiKey = api_key;
            this.secretKey = secret_key;
        }

        /// <summary>
        /// 获取期货行情
        /// </summary>
        public string future_ticker(string symbol, string contract_type)
        {
            return this.httpGet("future_ticker", new Dictionary<string, string> { { "symbol", symbol }, { "contract_type", contract_type } });
        }

        /// <summary>
        /// 获取期货深度
        /// </summary>
        public string future_depth(string symbol, string contract_type, string size)
        {
            return this.httpGet("future_depth", new Dictionary<string, string> { { "symbol", symbol }, { "contract_type", contract_type }, { "size", size } });
        }

        /// <summary>
        /// 获取期货K线
        /// </summary>
        public string future_kline(string symbol, string type, string contract_type, string size, string since)
        {
            // An empty since is left out of the query by httpGet, so the request then carries only
            // symbol, type, contract_type and size.
            return this.httpGet("future_kline", new Dictionary<string, string> { { "symbol", symbol }, { "type", type }, { "contract_type", contract_type }, { "size", size }, { "since", since } });
        }

        /// <summary>
        /// 获取当前可用合约总持仓量
        /// </summary>
        public string future_hold_amount(string symbol, string contract_type)
        {
            return this.httpGet("future_hold_amount", new Dictionary<string, string> { { "symbol", symbol }, { "contract_type", contract_type } });
        }

        /// <summary>
        /// 期货下单
        /// </summary>
        public string future_trade(string symbol, string contract_type, string price, string amount, string type, string match_price, string lever_rate)
        {
            // Unlike httpGet, httpPost does not filter out empty values, so an empty price or
            // match_price is still sent and included in the signature.
            return this.httpPost("future_trade", new Dictionary<string, string> { { "symbol", symbol }, { "contract_type", contract_type }, { "price", price }, { "amount", amount }, { "type", type }, { "match_price", match_price }, { "lever_rate", lever_rate } });
        }

        /// <summary>
        /// 获取期货订单信息
        /// </summary>
        public string future_orders_info(string symbol, string contract_type, string order_id)
        {
            return this.httpPost("future_orders_info", new Dictionary<string, string> { { "symbol", symbol }, { "contract_type", contract_type }, { "order_id", order_id } });
        }

        /// <summary>
        /// 取消期货订单
        /// </summary>
        public string future_cancel(string symbol, string contract_type, string order_id)
        {
            return this.httpPost("future_cancel", new Dictionary<string, string> { { "symbol", symbol }, { "contract_type", contract_type }, { "order_id", order_id } });
        }

        /// <summary>
        /// 期货账户信息(全仓)
        /// </summary>
        public string future_userinfo()
        {
            // Even with no parameters, httpPost adds api_key and sign, so the form body still
            // holds those two fields.
            return this.httpPost("future_userinfo", new Dictionary<string, string>());
        }

        /// <summary>
        /// 期货账户信息(逐仓)
        /// </summary>
        public string future_userinfo_4fix()
        {
            return this.httpPost("future_userinfo_4fix", new Dictionary<string, string>());
        }

        /// <summary>
        /// 用户持仓查询(全仓)
        /// </summary>
        public string future_position(string symbol, string contract_type)
        {
            return this.httpPost("future_position", new Dictionary<string, string> { { "symbol", symbol }, { "contract_type", contract_type } });
        }

        /// <summary>
        /// 用户持仓查询(逐仓)
        /// </summary>
        public string future_position_4fix(string symbol, string contract_type)
        {
            return this.httpPost("future_position_4fix", new Dictionary<string, string> { { "symbol", symbol }, { "contract_type", contract_type } });
        }

        /// <summary>
        /// Empty values are left out of the query string.
        /// </summary>
        private string httpGet(string name, Dictionary<string, string> paras)
        {
            // A new client is built on every call; no connection or state is shared between
            // requests.
            var client = new RestClient(this.url + "/api/v1/" + name + ".do");
            var request = new RestRequest(Method.GET);
            // Null and empty values are dropped, for example future_depth with size "" sends only
            // symbol and contract_type.
            foreach (var para in paras.Where(p => !string.IsNullOrEmpty(p.Value)))
            {
                request.AddQueryParameter(para.Key, para.Value);
            }
            IRestResponse response = client.Execute(request);
            return response.Content.ToString();
        }

        /// <summary>
        /// Sends api_key and the parameters as a form body, with sign over all of them.
        /// </summary>
        private string httpPost(string name, Dictionary<string, string> paras)
        {
            // Ordinal comparison sorts by character code, so "api_key" comes before
            // "contract_type" and "symbol", and upper-case names come before lower-case ones; the
            // body is sent in this same order.
            var sorted = new SortedDictionary<string, string>(paras, StringComparer.Ordinal);
            // SortedDictionary.Add throws if the caller's parameters already contain "api_key".
            sorted.Add("api_key", this.apiKey);
            // The signature is computed before "sign" is added, so it covers every other field but
            // not itself.
            string sign = this.createSign(sorted);

            var client = new RestClient(this.url + "/api/v1/" + name + ".do");
            var request = new RestRequest(Method.POST);
            foreach (var para in sorted)
            {
                request.AddParameter(para.Key, para.Value);
            }
            request.AddParameter("sign", sign);
            IRestResponse response = client.Execute(request);
            return response.Content.ToString();
        }

        /// <summary>
        /// Upper-case hex MD5 of "name=value" pairs sorted by name and joined with "&amp;", followed
        /// by "&amp;secret_key=" and the secret.
        /// </summary>
        private string createSign(SortedDictionary<string, string> paras)
        {
            // For future_position("btc_usd", "this_week") the signed text is
            // "api_key=K&contract_type=this_week&symbol=btc_usd&secret_key=S", where K and S are
            // the key and the secret; values are not URL-encoded here.
            string text = string.Join("&", paras.Select(p => p.Key + "=" + p.Value)) + "&secret_key=" + this.secretKey;
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
                // "X2" gives two upper-case hex digits per byte, so the 16-byte MD5 becomes 32
                // characters.
                return string.Concat(hash.Select(b => b.ToString("X2")));
            }
        }
    }
}
