/*
 * Tests the BitMEX client returned by Remote.Api("BitmexRestapi"). Each test loads canned replies
 * through Remote.Replies as "METHOD /path" and reply pairs, written as single-quoted JSON. It then
 * calls one client method and checks the parsed result. It also reads back what was sent (URL,
 * body or headers) through Remote.Request. A reply that is an object with an error member stands
 * for a refusal: reads must then give null, and trade or cancel must give status "-1" with the
 * error message.
 */
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using PrileDor.Future.ServerRestapi.Restapi.BitMex;
using Xunit;

namespace Tests
{
    /// <summary>
    /// BitMEX through new ServerRestApi("BitmexRestapi").
    /// </summary>
    public class BitmexRestapiTests
    {
        /// <summary>
        /// Two Sell rows followed by two Buy rows; the ticker and depth tests check the results
        /// against this row order.
        /// </summary>
        const string Book = "[{'symbol':'XBTUSD','id':1,'side':'Sell','size':3,'price':4001},{'symbol':'XBTUSD','id':2,'side':'Sell','size':10,'price':4000.5},{'symbol':'XBTUSD','id':3,'side':'Buy','size':7,'price':3999.5},{'symbol':'XBTUSD','id':4,'side':'Buy','size':2,'price':3999}]";

        [Fact]
        public void Ticker_reads_instrument_and_book_and_null_on_error()
        {
            Remote.Replies("GET /api/v1/instrument", "[{'symbol':'XBTUSD','lastPrice':4000.1,'lowPrice':3900,'highPrice':4100}]", "GET /api/v1/orderBook/L2", Book);
            var api = Remote.Api("BitmexRestapi");
            var t = api.ticker("XBTUSD", "");
            // Buy and sell are the first Buy row (3999.5, size 7) and the first Sell row (4001,
            // size 3); last, high and low come from the instrument reply.
            Assert.Equal(new[] { 3999.5, 7, 4001, 3, 4000.1, 4100, 3900 }, new[] { t.buy, t.buy_amount, t.sell, t.sell_amount, t.last, t.high, t.low });
            Remote.Replies("GET /api/v1/instrument", "{'error':{'message':'Not Found','name':'HTTPError'}}");
            // Only the instrument reply is replaced; the book reply is still available, yet ticker
            // must still give null.
            Assert.Null(api.ticker("XBTUSD", ""));
        }

        [Fact]
        public void Depth_splits_sides_and_null_on_error()
        {
            Remote.Replies("GET /api/v1/orderBook/L2", Book);
            var api = Remote.Api("BitmexRestapi");
            var d = api.depth("XBTUSD", "2", "");
            Assert.Equal(new[] { 3999.5m, 3999m }, d.bids.Select(b => b.price));
            Assert.Equal(new[] { 4001m, 4000.5m }, d.asks.Select(a => a.price));
            // The depth argument "2" must reach the query as depth=2, after symbol.
            Assert.EndsWith("?symbol=XBTUSD&depth=2", Remote.Request("/api/v1/orderBook/L2").Url);
            Remote.Replies("GET /api/v1/orderBook/L2", "{'error':{'message':'Rate limit exceeded'}}");
            Assert.Null(api.depth("XBTUSD", "2", ""));
        }

        [Fact]
        public void Lineinfo_sorts_buckets_by_time()
        {
            // The buckets are given newest first, and the second bucket has a null close.
            Remote.Replies("GET /api/v1/trade/bucketed", "[{'timestamp':'2019-03-19T08:01:00.000Z','symbol':'XBTUSD','open':3950,'high':4010,'low':3940,'close':4005,'volume':80,'foreignNotional':2},{'timestamp':'2019-03-19T08:00:00.000Z','symbol':'XBTUSD','open':3900,'high':4000,'low':3800,'close':null,'volume':100,'foreignNotional':2.5}]");
            var k = Remote.Api("BitmexRestapi").get_lineinfo("XBTUSD", "", "60min", "2");
            Assert.Equal(new[] { 3900m, 3950m }, k.Select(c => c.open));
            // The ids are the bucket timestamps in Unix milliseconds, 60000 apart because the
            // buckets are one minute apart.
            Assert.Equal(new[] { "1552982400000", "1552982460000" }, k.Select(c => c.id));
            Assert.Equal(0m, k[0].close);
            // The interval name "60min" must be sent as binSize=1h.
            Assert.Contains("binSize=1h", Remote.Request("/api/v1/trade/bucketed").Url);
        }

        [Fact]
        public void Trade_gives_order_id_or_error_message()
        {
            Remote.Replies("POST /api/v1/order", "{'orderID':'abc-123','symbol':'XBTUSD','side':'Sell'}");
            var api = Remote.Api("BitmexRestapi");
            // Type "2" with match_price "1" must produce a Sell Market order whose body holds no
            // price and carries the quantity as the string "10".
            var ok = api.trade("XBTUSD", "", "2", "4000", "10", "1", "");
            Assert.Equal(new[] { "0", "abc-123" }, new[] { ok.status, ok.data });
            Assert.Equal("{\"symbol\":\"XBTUSD\",\"side\":\"Sell\",\"orderQty\":\"10\",\"ordType\":\"Market\"}", Remote.Request("/api/v1/order").Body);
            Remote.Replies("POST /api/v1/order", "{'error':{'message':'Invalid price','name':'ValidationError'}}");
            var refused = api.trade("XBTUSD", "", "1", "4000", "10", "0", "");
            Assert.Equal(new[] { "-1", "Invalid price" }, new[] { refused.status, refused.data });
        }

        [Fact]
        public void Signed_requests_carry_the_api_key_and_signature()
        {
            Remote.Replies("POST /api/v1/order", "{'orderID':'abc-123'}");
            Remote.Api("BitmexRestapi").trade("XBTUSD", "", "1", "4000", "10", "0", "");
            var request = Remote.Request("/api/v1/order");
            Assert.Equal("APIKEY", request.Headers["api-key"]);
            string text = "POST/api/v1/order" + request.Headers["api-expires"] + request.Body;
            // The expected signature is HMAC-SHA256, keyed by the test secret, over the verb, the
            // path, the api-expires header and the body, written in lower-case hex.
            string sign = string.Concat(new HMACSHA256(Encoding.UTF8.GetBytes("SECRET")).ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
            Assert.Equal(sign, request.Headers["api-signature"]);
        }

        [Fact]
        public void Orderinfo_finds_the_order_by_id()
        {
            Remote.Replies("GET /api/v1/order", "[{'orderID':'a','price':1,'orderQty':1,'avgPx':1,'cumQty':0,'ordStatus':'New'},{'orderID':'b','price':4000,'orderQty':10,'avgPx':3999.5,'cumQty':4,'ordStatus':'PartiallyFilled'}]");
            var api = Remote.Api("BitmexRestapi");
            var o = api.orderinfo("XBTUSD", "", "b");
            // Values come back as text; PartiallyFilled maps to status "1".
            Assert.Equal(new[] { "4000", "10", "3999.5", "4", "1" }, new[] { o.price, o.amount, o.avg_price, o.deal_amount, o.status });
            // An id that is not in the reply gives null.
            Assert.Null(api.orderinfo("XBTUSD", "", "z"));
        }

        [Fact]
        public void Cancel_succeeds_or_gives_error_message()
        {
            Remote.Replies("DELETE /api/v1/order", "[{'orderID':'b','ordStatus':'Canceled'}]");
            var api = Remote.Api("BitmexRestapi");
            var ok = api.cancel_order("XBTUSD", "", "b");
            Assert.Equal(new[] { "0", "b" }, new[] { ok.status, ok.data });
            // The cancel body must carry empty clOrdID and text fields next to the orderID.
            Assert.Equal("{\"orderID\":\"b\",\"clOrdID\":\"\",\"text\":\"\"}", Remote.Request("/api/v1/order").Body);
            Remote.Replies("DELETE /api/v1/order", "{'error':{'message':'Not Found','name':'NotFoundError'}}");
            var refused = api.cancel_order("XBTUSD", "", "b");
            Assert.Equal(new[] { "-1", "Not Found" }, new[] { refused.status, refused.data });
        }

        [Fact]
        public void Balance_reports_the_first_matching_position()
        {
            Remote.Replies("GET /api/v1/user/margin", "[{'currency':'XBt','marginBalance':1.5}]",
                "GET /api/v1/position", "[{'symbol':'ETHUSD','realisedPnl':10,'unrealisedPnl':-5,'liquidationPrice':90.5},{'symbol':'xbtusd','realisedPnl':1200,'unrealisedPnl':300,'liquidationPrice':3200.5}]");
            var api = Remote.Api("BitmexRestapi");
            // The balance comes from marginBalance; profit, unrealised profit and liquidation
            // price come from the lower-case 'xbtusd' position, not the ETHUSD one.
            var b = api.get_balance("XBTUSD").Single();
            Assert.Equal(new[] { 1.5m, 1200m, 300m, 3200.5m }, new[] { b.balance, b.profit, b.unprofit, b.liquidationPrice });
            Assert.Equal("XBTUSD", b.symbol);
            // The lower-case argument finds no position and gives an empty list, not null.
            Assert.Empty(api.get_balance("xbtusd"));
            Remote.Replies("GET /api/v1/user/margin", "[]");
            // An empty margin array gives null.
            Assert.Null(api.get_balance("XBTUSD"));
        }

        [Fact]
        public void Client_gets_trades()
        {
            Remote.Replies("GET /api/v1/trade", "[{'symbol':'XBTUSD','side':'Buy','size':5,'price':4000}]");
            // The constructor takes the secret first and then the key; getTrade returns the reply
            // as compact double-quoted text.
            Assert.Equal("[{\"symbol\":\"XBTUSD\",\"side\":\"Buy\",\"size\":5,\"price\":4000}]", new BitMexRestApi("SECRET", "APIKEY", "").getTrade("XBTUSD"));
        }

        [Fact]
        public void Position_4fix_returns_the_raw_reply()
        {
            Remote.Replies("GET /api/v1/position", "[{'symbol':'XBTUSD','liquidationPrice':3200.5}]");
            Assert.Equal("[{\"symbol\":\"XBTUSD\",\"liquidationPrice\":3200.5}]", Remote.Api("BitmexRestapi").future_position_4fix("XBTUSD", ""));
        }
    }
}
