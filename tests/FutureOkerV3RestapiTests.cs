/*
 * Checks the OKEx v3 futures adapter and the OkexFutureRestApi client against canned replies.
 * Calls take the underlying, such as btc, together with the instrument id, which appears in the
 * request paths. Signed requests carry key, passphrase, timestamp and an HMAC-SHA256 sign in
 * OK-ACCESS headers, and the tests rebuild that sign from the recorded request. Results follow the
 * v3 field names, and fixed and crossed margin accounts are read in different ways.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using PrileDor.Future.ServerRestapi.Restapi.OKEx;
using Xunit;

namespace Tests
{
    /// <summary>
    /// OKEx v3 futures through new ServerRestApi("FutureOkerV3Restapi").
    /// </summary>
    public class FutureOkerV3RestapiTests
    {
        const string Inst = "/api/futures/v3/instruments/BTC-USD-190329";
        /// <summary>
        /// Same shape as the swap depth: string arrays with two extra values per level, best level
        /// first.
        /// </summary>
        const string Book = "{'asks':[['4000.5','10',0,1],['4001','3',0,1]],'bids':[['3999.5','7',0,2],['3999','2',0,1]]}";

        [Fact]
        public void Ticker_reads_book_and_ticker_and_null_on_code()
        {
            // The first ticker argument is the underlying, btc, and the second is the instrument
            // id used in the book and ticker paths.
            Remote.Replies("GET " + Inst + "/book", Book, "GET " + Inst + "/ticker", "{'last':'4000.1','high_24h':'4100','low_24h':'3900'}");
            var api = Remote.Api("FutureOkerV3Restapi");
            var t = api.ticker("btc", "BTC-USD-190329");
            Assert.Equal(new[] { 3999.5, 7, 4000.5, 10, 4000.1, 4100, 3900 }, new[] { t.buy, t.buy_amount, t.sell, t.sell_amount, t.last, t.high, t.low });
            // Here the book is valid but the ticker reply carries a code, and that alone makes
            // ticker return null.
            Remote.Replies("GET " + Inst + "/book", Book, "GET " + Inst + "/ticker", "{'code':30032,'message':'pair suspended'}");
            Assert.Null(api.ticker("btc", "BTC-USD-190329"));
        }

        [Fact]
        public void Depth_lists_both_sides()
        {
            Remote.Replies("GET " + Inst + "/book", Book);
            var d = Remote.Api("FutureOkerV3Restapi").depth("btc", "2", "BTC-USD-190329");
            Assert.Equal(new[] { 3999.5m, 3999m }, d.bids.Select(b => b.price));
            Assert.Equal(new[] { 4000.5m, 4001m }, d.asks.Select(a => a.price));
            // The size argument is the only query parameter of the book request.
            Assert.EndsWith("/book?size=2", Remote.Request(Inst).Url);
        }

        [Fact]
        public void Lineinfo_sorts_candles_oldest_first()
        {
            // Newest-first candles are reordered oldest first, just as in the swap client.
            Remote.Replies("GET " + Inst + "/candles", "[['2019-03-19T08:01:00.000Z','3950','4010','3940','4005','80','2'],['2019-03-19T08:00:00.000Z','3900','4000','3800','3950','100','2.5']]");
            var k = Remote.Api("FutureOkerV3Restapi").get_lineinfo("btc", "BTC-USD-190329", "4hour", "2");
            Assert.Equal(new[] { 3900m, 3950m }, k.Select(c => c.open));
            // 4hour becomes granularity 14400, which is 4 × 3600 seconds.
            Assert.EndsWith("candles?granularity=14400", Remote.Request(Inst).Url);
        }

        [Fact]
        public void Trade_rounds_amount_up_and_reads_code_message()
        {
            Remote.Replies("POST /api/futures/v3/order", "{'order_id':'123','client_oid':'','error_code':'0','error_message':'','result':true}");
            var api = Remote.Api("FutureOkerV3Restapi");
            // An amount of 2.1 contracts is rounded up, so the JSON body carries size "3".
            var ok = api.trade("btc", "BTC-USD-190329", "1", "4000", "2.1", "0", "");
            Assert.Equal(new[] { "0", "123" }, new[] { ok.status, ok.data });
            Assert.Contains("\"size\":\"3\"", Remote.Request("/api/futures/v3/order").Body);
            Remote.Replies("POST /api/futures/v3/order", "{'code':32014,'message':'Position is not enough'}");
            var refused = api.trade("btc", "BTC-USD-190329", "1", "4000", "1", "0", "10");
            // A code reply gives status -1 with the exchange message as data, where the v1 client
            // puts the error code in data.
            Assert.Equal(new[] { "-1", "Position is not enough" }, new[] { refused.status, refused.data });
        }

        [Fact]
        public void Signed_requests_carry_ok_access_sign()
        {
            Remote.Replies("POST /api/futures/v3/order", "{'order_id':'1','error_code':'0'}");
            Remote.Api("FutureOkerV3Restapi").trade("btc", "BTC-USD-190329", "1", "4000", "1", "0", "10");
            var request = Remote.Request("/api/futures/v3/order");
            // The prehash text is the OK-ACCESS-TIMESTAMP header, the method, the request path and
            // the JSON body, joined with no separator.
            string text = request.Headers["OK-ACCESS-TIMESTAMP"] + "POST/api/futures/v3/order" + request.Body;
            // The expected sign is the Base64 HMAC-SHA256 of that text under the ASCII secret.
            string sign = Convert.ToBase64String(new HMACSHA256(Encoding.ASCII.GetBytes("SECRET")).ComputeHash(Encoding.ASCII.GetBytes(text)));
            Assert.Equal(sign, request.Headers["OK-ACCESS-SIGN"]);
            // Key and passphrase travel in headers of their own.
            Assert.Equal(new[] { "APIKEY", "PASS" }, new[] { request.Headers["OK-ACCESS-KEY"], request.Headers["OK-ACCESS-PASSPHRASE"] });
        }

        [Fact]
        public void Client_sends_order_filters_and_a_utc_candle_window_as_utc()
        {
            const string Orders = "/api/futures/v3/orders/BTC-USD-190329?status=2&from=&to=&limit=30";
            Remote.Replies("GET " + Orders, "{'order_info':[]}", "GET " + Inst + "/candles", "[]");
            // The constructor takes the secret first, then the API key, then the passphrase, as
            // the header checks in the previous test confirm.
            var client = new OkexFutureRestApi("SECRET", "APIKEY", "PASS");
            Assert.Equal("{\"order_info\":[]}", client.getOrders("BTC-USD-190329", "2", "", ""));
            var request = Remote.Request(Orders);
            // For a GET the prehash has no body, and the path includes the full query string,
            // empty from and to included.
            string sign = Convert.ToBase64String(new HMACSHA256(Encoding.ASCII.GetBytes("SECRET")).ComputeHash(Encoding.ASCII.GetBytes(request.Headers["OK-ACCESS-TIMESTAMP"] + "GET" + Orders)));
            Assert.Equal(sign, request.Headers["OK-ACCESS-SIGN"]);
            // A UTC start time is sent in UTC with milliseconds added even when the local zone is
            // Shanghai.
            Remote.InZone("Asia/Shanghai", () => client.getCandles("BTC-USD-190329", "60", "2019-03-29T08:00:00Z", ""));
            Assert.Contains("start=2019-03-29T08:00:00.000Z", Remote.Request(Inst + "/candles").Url);
        }

        [Fact]
        public void Orderinfo_maps_the_order()
        {
            Remote.Replies("GET /api/futures/v3/orders/BTC-USD-190329/123", "{'size':'2','order_id':'123','instrument_id':'BTC-USD-190329','price':'4000','price_avg':'3999.5','contract_val':'100','leverage':'10','filled_qty':'1','fee':'-0.0001','status':'1','type':'1'}");
            var o = Remote.Api("FutureOkerV3Restapi").orderinfo("btc", "BTC-USD-190329", "123");
            // Field names differ from v1: size maps to amount, contract_val to unit_amount,
            // leverage to lever_rate, filled_qty to deal_amount and fee to fill_fees, all kept as
            // strings.
            Assert.Equal(new[] { "2", "3999.5", "100", "10", "1", "-0.0001" }, new[] { o.amount, o.avg_price, o.unit_amount, o.lever_rate, o.deal_amount, o.fill_fees });
        }

        [Fact]
        public void Cancel_succeeds_or_gives_exchange_error()
        {
            Remote.Replies("POST /api/futures/v3/cancel_order/BTC-USD-190329/123", "{'result':true,'order_id':'123','instrument_id':'BTC-USD-190329'}");
            var api = Remote.Api("FutureOkerV3Restapi");
            Assert.Equal("0", api.cancel_order("btc", "BTC-USD-190329", "123").status);
            Remote.Replies("POST /api/futures/v3/cancel_order/BTC-USD-190329/123", "{'result':false,'error_code':'32004','error_message':'order does not exist'}");
            var refused = api.cancel_order("btc", "BTC-USD-190329", "123");
            // A result false reply with error_code and error_message yields those two as status
            // and data.
            Assert.Equal(new[] { "32004", "order does not exist" }, new[] { refused.status, refused.data });
            // The same failure carried in code and message fields is not read that way and gives
            // -1.
            Remote.Replies("POST /api/futures/v3/cancel_order/BTC-USD-190329/123", "{'result':false,'code':'32004','message':'order does not exist'}");
            Assert.Equal("-1", api.cancel_order("btc", "BTC-USD-190329", "123").status);
        }

        [Fact]
        public void Balance_reads_fixed_and_crossed_modes()
        {
            // In fixed margin mode the balance is total_avail_balance and the contract figures are
            // summed: frozen 0.1 + 0.4 = 0.5, profit 0.2 + 0.5 = 0.7, unprofit 0.3 + 0.6 = 0.9.
            Remote.Replies("GET /api/futures/v3/accounts/btc", "{'margin_mode':'fixed','total_avail_balance':'1.5','contracts':[{'instrument_id':'BTC-USD-190322','margin_for_unfilled':'0.1','realized_pnl':'0.2','unrealized_pnl':'0.3'},{'instrument_id':'BTC-USD-190329','margin_for_unfilled':'0.4','realized_pnl':'0.5','unrealized_pnl':'0.6'}]}");
            var api = Remote.Api("FutureOkerV3Restapi");
            var b = api.get_balance("btc").Single();
            Assert.Equal(new[] { 1.5m, 0.5m, 0.7m, 0.9m }, new[] { b.balance, b.frozen, b.profit, b.unprofit });
            // contract_type holds the instrument id of the last contract listed.
            Assert.Equal("BTC-USD-190329", b.contract_type);
            // In crossed mode frozen is the account-level margin, 0.7.
            Remote.Replies("GET /api/futures/v3/accounts/btc", "{'margin_mode':'crossed','total_avail_balance':'2','margin':'0.7','realized_pnl':'0.8','unrealized_pnl':'0.9'}");
            Assert.Equal(0.7m, api.get_balance("btc").Single().frozen);
            // An error_code in the reply gives null.
            Remote.Replies("GET /api/futures/v3/accounts/btc", "{'error_code':'30001','error_message':'invalid key'}");
            Assert.Null(api.get_balance("btc"));
        }

        [Fact]
        public void Hold_amounts_list_the_symbols_instruments()
        {
            Remote.Replies("GET /api/futures/v3/instruments", "[{'instrument_id':'BTC-USD-190329','underlying_index':'BTC'},{'instrument_id':'ETH-USD-190329','underlying_index':'ETH'},{'instrument_id':'BTC-USD-190628','underlying_index':'BTC'}]");
            var list = Remote.Api("FutureOkerV3Restapi").future_hold_amounts("btc_usd");
            // Instruments with underlying_index BTC are kept and reported by contract_name,
            // whereas the swap client reports them as contract_type.
            Assert.Equal(new[] { "BTC-USD-190329", "BTC-USD-190628" }, list.Select(h => h.contract_name));
        }

        [Fact]
        public void Positions_return_the_raw_reply()
        {
            Remote.Replies("GET /api/futures/v3/BTC-USD-190329/position", "{'result':true,'margin_mode':'fixed','holding':[]}");
            var api = Remote.Api("FutureOkerV3Restapi");
            Assert.Equal("{\"result\":true,\"margin_mode\":\"fixed\",\"holding\":[]}", api.future_position("btc", "BTC-USD-190329"));
            // future_position_4fix returns the same raw text as future_position.
            Assert.Equal(api.future_position("btc", "BTC-USD-190329"), api.future_position_4fix("btc", "BTC-USD-190329"));
        }
    }
}
