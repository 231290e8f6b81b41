/*
 * Checks the HuoBi futures adapter and the HuoBiFutureapi client against canned replies. Market
 * requests fold the symbol and contract type into one market code such as BTC_CW. Trading and
 * account requests are POSTs with a JSON body and a signature carried in the query string. A
 * status other than ok makes queries return null and trade return -1, and cancel reports the first
 * entry of its errors list.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using PrileDor.Future.ServerRestapi.Restapi.HuoBi;
using Xunit;

namespace Tests
{
    /// <summary>
    /// HuoBi futures through new ServerRestApi("HuoBiRestapi").
    /// </summary>
    public class HuoBiRestapiTests
    {
        [Fact]
        public void Ticker_picks_the_contract_market_and_null_on_error()
        {
            // ticker makes a single request; bid and ask are [price, amount] pairs and last is
            // read from close.
            Remote.Replies("GET /market/detail/merged", "{'status':'ok','tick':{'bid':[3999.5,7],'ask':[4000.5,10],'close':4000.1,'high':4100,'low':3900}}");
            var api = Remote.Api("HuoBiRestapi");
            var t = api.ticker("btc", "next_week");
            Assert.Equal(new[] { 3999.5, 7, 4000.5, 10, 4000.1, 4100, 3900 }, new[] { t.buy, t.buy_amount, t.sell, t.sell_amount, t.last, t.high, t.low });
            // The symbol is put in upper case and given a suffix for the contract type: next_week
            // gives BTC_NW, and the other tests show this_week as BTC_CW and quarter as BTC_CQ.
            Assert.EndsWith("?symbol=BTC_NW", Remote.Request("/market/detail/merged").Url);
            // A status other than ok gives null.
            Remote.Replies("GET /market/detail/merged", "{'status':'error','err-code':'invalid-parameter','err-msg':'invalid symbol'}");
            Assert.Null(api.ticker("btc", "quarter"));
        }

        [Fact]
        public void Depth_lists_both_sides()
        {
            Remote.Replies("GET /market/depth", "{'status':'ok','tick':{'bids':[[3999.5,7],[0.00001,2]],'asks':[[4000.5,10],[4001,3]]}}");
            var d = Remote.Api("HuoBiRestapi").depth("btc", "", "quarter");
            Assert.Equal(new[] { 3999.5m, 0.00001m }, d.bids.Select(b => b.price));
            Assert.Equal(new[] { 10m, 3m }, d.asks.Select(a => a.amount));
            // The empty size argument is not sent; the query asks for type=step1 after the market
            // code.
            Assert.EndsWith("symbol=BTC_CQ&type=step1", Remote.Request("/market/depth").Url);
        }

        [Fact]
        public void Lineinfo_reads_candles_in_milliseconds()
        {
            // HuoBi candle ids are in seconds.
            Remote.Replies("GET /market/history/kline", "{'status':'ok','data':[{'id':1553000000,'open':3900,'close':3950,'low':3800,'high':4000,'amount':2.5,'vol':100},{'id':1553000060,'open':3950,'close':4005,'low':3940,'high':4010,'amount':2,'vol':80}]}");
            var k = Remote.Api("HuoBiRestapi").get_lineinfo("btc", "this_week", "1week", "2");
            // The ids are multiplied by 1000, so 1553000000 becomes 1553000000000.
            Assert.Equal(new[] { "1553000000000", "1553000060000" }, k.Select(c => c.id));
            // vol and amount come from their own fields: 100 and 2.5 for the first candle.
            Assert.Equal(new[] { 100m, 2.5m }, new[] { k[0].vol, k[0].amount });
            Assert.Contains("symbol=BTC_CW&period=1mon", Remote.Request("/market/history/kline").Url);
        }

        [Fact]
        public void Trade_sends_direction_and_offset()
        {
            Remote.Replies("POST /api/v1/contract_order", "{'status':'ok','data':{'order_id':986},'ts':1}");
            var api = Remote.Api("HuoBiRestapi");
            // Type 3 is sent as direction sell with offset close, the 1 after the amount selects
            // opponent pricing, and the amount 1.2 is rounded up to volume 2.
            var ok = api.trade("btc", "this_week", "3", "4000", "1.2", "1", "");
            Assert.Equal(new[] { "0", "986" }, new[] { ok.status, ok.data });
            string body = Remote.Request("/api/v1/contract_order").Body;
            Assert.Contains("\"direction\":\"sell\"", body);
            Assert.Contains("\"offset\":\"close\"", body);
            Assert.Contains("\"order_price_type\":\"opponent\"", body);
            Assert.Contains("\"volume\":\"2\"", body);
            Remote.Replies("POST /api/v1/contract_order", "{'status':'error','err_code':1047,'err_msg':'Insufficient margin'}");
            // A status error reply gives status -1.
            Assert.Equal("-1", api.trade("btc", "this_week", "1", "4000", "1", "0", "").status);
        }

        [Fact]
        public void Client_order_by_contract_code_sends_the_code()
        {
            Remote.Replies("POST /api/v1/contract_order", "{'status':'ok','data':{'order_id':1}}");
            // Passing a contract code to contract_order puts it in the body as contract_code.
            new HuoBiFutureapi("SECRET", "APIKEY").contract_order("BTC", "", "BTC190329", "4000", "1", "buy", "open", "20", "limit");
            Assert.Contains("\"contract_code\":\"BTC190329\"", Remote.Request("/api/v1/contract_order").Body);
        }

        [Fact]
        public void Signed_requests_carry_signature_query()
        {
            Remote.Replies("POST /api/v1/contract_order", "{'status':'ok','data':{'order_id':1}}");
            Remote.Api("HuoBiRestapi").trade("btc", "this_week", "1", "4000", "1", "0", "20");
            string url = Remote.Request("/api/v1/contract_order").Url;
            string[] query = url.Substring(url.IndexOf('?') + 1).Split('&');
            // To rebuild the signature, the query parameters other than Signature are sorted
            // ordinally and joined with &.
            string signed = string.Join("&", query.Where(p => !p.StartsWith("Signature=")).OrderBy(p => p, StringComparer.Ordinal));
            // That text is prefixed by method, host and path, each on its own line, then signed
            // with HMAC-SHA256 under the UTF-8 secret and Base64 encoded.
            string expected = Convert.ToBase64String(new HMACSHA256(Encoding.UTF8.GetBytes("SECRET")).ComputeHash(Encoding.UTF8.GetBytes("POST\napi.hbdm.com\n/api/v1/contract_order\n" + signed)));
            // The Signature value is URL-encoded in the query, so it is decoded before comparing;
            // Substring(10) skips the Signature= prefix.
            Assert.Equal(expected, HttpUtility.UrlDecode(query.Single(p => p.StartsWith("Signature=")).Substring(10)));
            Assert.Contains("AccessKeyId=APIKEY", query);
        }

        [Fact]
        public void Orderinfo_maps_status_and_type()
        {
            Remote.Replies("POST /api/v1/contract_order_info", "{'status':'ok','data':[{'volume':2,'order_id':986,'contract_code':'BTC190329','price':4000,'trade_avg_price':null,'lever_rate':20,'trade_volume':2,'fee':-0.0001,'status':6,'direction':'sell','offset':'open'}]}");
            var o = Remote.Api("HuoBiRestapi").orderinfo("btc", "this_week", "986");
            // A null trade_avg_price reads as "0", order status 6 is reported as "2", and a sell
            // that opens is reported as type "2".
            Assert.Equal(new[] { "986", "BTC190329", "0", "2", "2" }, new[] { o.order_id, o.contract_name, o.avg_price, o.status, o.type });
            // The request body names the symbol in upper case, BTC.
            Assert.Contains("\"symbol\":\"BTC\"", Remote.Request("/api/v1/contract_order_info").Body);
        }

        [Fact]
        public void Cancel_succeeds_or_gives_first_error()
        {
            // An empty errors list means success and status 0.
            Remote.Replies("POST /api/v1/contract_cancel", "{'status':'ok','data':{'errors':[],'successes':'986'}}");
            var api = Remote.Api("HuoBiRestapi");
            Assert.Equal("0", api.cancel_order("btc", "this_week", "986").status);
            Remote.Replies("POST /api/v1/contract_cancel", "{'status':'ok','data':{'errors':[{'order_id':'986','err_code':1071,'err_msg':'Repeated withdraw'},{'order_id':'987','err_code':1061,'err_msg':'Not exist'}]}}");
            var refused = api.cancel_order("btc", "this_week", "986");
            // With several errors, status and data come from the first only, 1071 and its message;
            // the second entry is ignored.
            Assert.Equal(new[] { "1071", "Repeated withdraw" }, new[] { refused.status, refused.data });
        }

        [Fact]
        public void Balance_picks_the_symbol_and_null_on_error()
        {
            // get_balance keeps only the data entry whose symbol is BTC, skipping the ETH entry
            // listed first.
            Remote.Replies("POST /api/v1/contract_account_info", "{'status':'ok','data':[{'symbol':'ETH','margin_balance':9,'margin_frozen':0,'profit_real':0,'profit_unreal':0},{'symbol':'BTC','margin_balance':1.5,'margin_frozen':0.1,'profit_real':0.2,'profit_unreal':0.3}]}");
            var api = Remote.Api("HuoBiRestapi");
            var b = api.get_balance("BTC").Single();
            // Values come from margin_balance, margin_frozen, profit_real and profit_unreal.
            Assert.Equal(new[] { 1.5m, 0.1m, 0.2m, 0.3m }, new[] { b.balance, b.frozen, b.profit, b.unprofit });
            Remote.Replies("POST /api/v1/contract_account_info", "{'status':'error','err-code':1032,'err-msg':'visits exceeded'}");
            Assert.Null(api.get_balance("BTC"));
        }

        [Fact]
        public void Hold_amounts_list_the_three_contract_types()
        {
            // One GET per contract type, each carrying the symbol and that type in the query.
            Remote.Replies("GET /api/v1/contract_contract_info?symbol=BTC&contract_type=this_week", "{'status':'ok','data':[{'contract_code':'BTC190322'}]}",
                "GET /api/v1/contract_contract_info?symbol=BTC&contract_type=next_week", "{'status':'ok','data':[{'contract_code':'BTC190329'}]}",
                "GET /api/v1/contract_contract_info?symbol=BTC&contract_type=quarter", "{'status':'ok','data':[{'contract_code':'BTC190628'}]}");
            var list = Remote.Api("HuoBiRestapi").future_hold_amounts("BTC");
            // Each contract_code becomes contract_name, in this_week, next_week, quarter order.
            Assert.Equal(new[] { "BTC190322", "BTC190329", "BTC190628" }, list.Select(h => h.contract_name));
        }

        [Fact]
        public void Position_4fix_returns_the_raw_reply()
        {
            Remote.Replies("POST /api/v1/contract_position_info", "{'status':'ok','data':[]}");
            Assert.Equal("{\"status\":\"ok\",\"data\":[]}", Remote.Api("HuoBiRestapi").future_position_4fix("BTC", "this_week"));
            // The body carries only the symbol; the contract type argument is not sent.
            Assert.Equal("{\"symbol\":\"BTC\"}", Remote.Request("/api/v1/contract_position_info").Body);
        }
    }
}
