/*
 * Checks the OKEx swap adapter, and the OkexSwapRestApi client called directly, against canned
 * replies keyed by method and path. Swaps are addressed by instrument id in the path, so the
 * contract type argument is passed empty in every call that takes it. A reply carrying a code
 * field counts as failure: queries return null and trade returns status -1, while a refused cancel
 * reports its error_code as status. Candles are reordered oldest first and their ISO times turned
 * into millisecond ids.
 */
using System.Linq;
using PrileDor.Future.ServerRestapi.Restapi.OKEx;
using Xunit;

namespace Tests
{
    /// <summary>
    /// OKEx swap through new ServerRestApi("FutureOkerSwapRestapi").
    /// </summary>
    public class FutureOkerSwapRestapiTests
    {
        const string Inst = "/api/swap/v3/instruments/BTC-USD-SWAP";
        /// <summary>
        /// Unlike v1, each level is an array of strings with two extra trailing values; only the
        /// first two, price and amount, are read by these tests.
        /// </summary>
        const string Depth = "{'asks':[['4000.5','10',0,1],['4001','3',0,1]],'bids':[['3999.5','7',0,2],['3999','2',0,1]]}";

        [Fact]
        public void Ticker_reads_depth_and_ticker_and_null_on_code()
        {
            Remote.Replies("GET " + Inst + "/depth", Depth, "GET " + Inst + "/ticker", "{'last':'4000.1','high_24h':'4100','low_24h':'3900'}");
            var api = Remote.Api("FutureOkerSwapRestapi");
            var t = api.ticker("BTC-USD-SWAP", "");
            // Prices arrive as strings such as '4000.1' and are parsed to numbers; high and low
            // come from high_24h and low_24h.
            Assert.Equal(new[] { 3999.5, 7, 4000.5, 10, 4000.1, 4100, 3900 }, new[] { t.buy, t.buy_amount, t.sell, t.sell_amount, t.last, t.high, t.low });
            // A code field in the depth reply alone is enough to make ticker return null.
            Remote.Replies("GET " + Inst + "/depth", "{'code':30008,'message':'timeout'}", "GET " + Inst + "/ticker", "{}");
            Assert.Null(api.ticker("BTC-USD-SWAP", ""));
        }

        [Fact]
        public void Depth_lists_both_sides()
        {
            Remote.Replies("GET " + Inst + "/depth", Depth);
            var d = Remote.Api("FutureOkerSwapRestapi").depth("BTC-USD-SWAP", "2", "");
            Assert.Equal(new[] { 7m, 2m }, d.bids.Select(b => b.amount));
            Assert.Equal(new[] { 4000.5m, 4001m }, d.asks.Select(a => a.price));
        }

        [Fact]
        public void Lineinfo_sorts_candles_by_time()
        {
            // The reply lists the newest candle first; get_lineinfo reorders oldest first, so the
            // opens read 3900 then 3950.
            Remote.Replies("GET " + Inst + "/candles", "[['2019-03-19T08:01:00.000Z','3950','4010','3940','4005','80','2'],['2019-03-19T08:00:00.000Z','3900','4000','3800','3950','100','2.5']]");
            var k = Remote.Api("FutureOkerSwapRestapi").get_lineinfo("BTC-USD-SWAP", "", "1day", "2");
            Assert.Equal(new[] { 3900m, 3950m }, k.Select(c => c.open));
            // Candle ids are the ISO times converted to milliseconds since the Unix epoch; the two
            // ids differ by 60000, the one-minute gap between the times.
            Assert.Equal(new[] { "1552982400000", "1552982460000" }, k.Select(c => c.id));
            // The period name becomes a granularity in seconds: 1day gives 86400, and 15min below
            // gives 900, that is 15 × 60.
            Assert.EndsWith("candles?granularity=86400", Remote.Request(Inst).Url);
            Remote.Api("FutureOkerSwapRestapi").get_lineinfo("BTC-USD-SWAP", "", "15min", "2");
            Assert.EndsWith("candles?granularity=900", Remote.Request(Inst).Url);
        }

        [Fact]
        public void Trade_gives_order_id_or_failure()
        {
            Remote.Replies("POST /api/swap/v3/order", "{'order_id':'66','client_oid':'','error_code':'0','error_message':''}");
            var api = Remote.Api("FutureOkerSwapRestapi");
            var ok = api.trade("BTC-USD-SWAP", "", "2", "4000", "1", "0", "");
            Assert.Equal(new[] { "0", "66" }, new[] { ok.status, ok.data });
            // A reply with code and message in place of an order id gives status -1.
            Remote.Replies("POST /api/swap/v3/order", "{'code':35010,'message':'Position closing too large'}");
            Assert.Equal("-1", api.trade("BTC-USD-SWAP", "", "2", "4000", "1", "0", "").status);
        }

        [Fact]
        public void Cancel_goes_to_instrument_then_order()
        {
            // The cancel path is the instrument id followed by the order id.
            Remote.Replies("POST /api/swap/v3/cancel_order/BTC-USD-SWAP/66", "{'result':'true','order_id':'66','instrument_id':'BTC-USD-SWAP'}");
            var api = Remote.Api("FutureOkerSwapRestapi");
            var ok = api.cancel_order("BTC-USD-SWAP", "", "66");
            Assert.Equal(new[] { "0", "66" }, new[] { ok.status, ok.data });
            Remote.Replies("POST /api/swap/v3/cancel_order/BTC-USD-SWAP/66", "{'result':'false','error_code':'35029','error_message':'Order does not exist'}");
            // On result false the error_code string, 35029, becomes the status.
            Assert.Equal("35029", api.cancel_order("BTC-USD-SWAP", "", "66").status);
        }

        [Fact]
        public void Client_sends_order_filters_and_a_utc_candle_window_as_utc()
        {
            // getOrders with status 2 and empty from and to still sends both keys, empty, plus
            // limit=30.
            Remote.Replies("GET /api/swap/v3/orders/BTC-USD-SWAP?status=2&from=&to=&limit=30", "{'order_info':[]}", "GET " + Inst + "/candles", "[]");
            var client = new OkexSwapRestApi("SECRET", "APIKEY", "PASS");
            Assert.Equal("{\"order_info\":[]}", client.getOrders("BTC-USD-SWAP", "2", "", ""));
            // With Shanghai as the local zone, an end time given in UTC is sent back in UTC with
            // milliseconds added, not shifted by the local offset.
            Remote.InZone("Asia/Shanghai", () => client.getCandles("BTC-USD-SWAP", "60", "", "2019-03-29T08:00:00Z"));
            Assert.Contains("end=2019-03-29T08:00:00.000Z", Remote.Request(Inst + "/candles").Url);
        }

        [Fact]
        public void Orderinfo_maps_the_order_and_null_on_code()
        {
            Remote.Replies("GET /api/swap/v3/orders/BTC-USD-SWAP/66", "{'price_avg':'3999.5','price':'4000','status':'2','size':'1','type':'2','contract_val':'100','filled_qty':'1','fee':'-0.0001','instrument_id':'BTC-USD-SWAP','order_id':'66'}");
            var api = Remote.Api("FutureOkerSwapRestapi");
            var o = api.orderinfo("BTC-USD-SWAP", "", "66");
            // The swap order has no leverage field, so lever_rate is empty; contract_name comes
            // from instrument_id and avg_price from price_avg.
            Assert.Equal(new[] { "66", "3999.5", "2", "", "BTC-USD-SWAP" }, new[] { o.order_id, o.avg_price, o.status, o.lever_rate, o.contract_name });
            Remote.Replies("GET /api/swap/v3/orders/BTC-USD-SWAP/66", "{'code':35029,'message':'Order does not exist'}");
            Assert.Null(api.orderinfo("BTC-USD-SWAP", "", "66"));
        }

        [Fact]
        public void Balance_reads_info_and_null_without_it()
        {
            // An empty total_avail_balance is read as 0, as the first expected value shows.
            Remote.Replies("GET /api/swap/v3/BTC-USD-SWAP/accounts", "{'info':{'instrument_id':'BTC-USD-SWAP','total_avail_balance':'','margin_frozen':'0.1','realized_pnl':'0.2','unrealized_pnl':'0.3'}}");
            var api = Remote.Api("FutureOkerSwapRestapi");
            var b = api.get_balance("BTC-USD-SWAP").Single();
            // frozen, profit and unprofit come from margin_frozen, realized_pnl and
            // unrealized_pnl.
            Assert.Equal(new[] { 0m, 0.1m, 0.2m, 0.3m }, new[] { b.balance, b.frozen, b.profit, b.unprofit });
            Remote.Replies("GET /api/swap/v3/BTC-USD-SWAP/accounts", "{'code':30012,'message':'invalid authorization'}");
            Assert.Null(api.get_balance("BTC-USD-SWAP"));
        }

        [Fact]
        public void Hold_amounts_list_the_symbols_swaps()
        {
            // The symbol btc_usd keeps every instrument whose underlying_index is BTC, both the
            // USD and the USDT swap, and drops the ETH one.
            Remote.Replies("GET /api/swap/v3/instruments", "[{'instrument_id':'BTC-USD-SWAP','underlying_index':'BTC'},{'instrument_id':'ETH-USD-SWAP','underlying_index':'ETH'},{'instrument_id':'BTC-USDT-SWAP','underlying_index':'BTC'}]");
            var list = Remote.Api("FutureOkerSwapRestapi").future_hold_amounts("btc_usd");
            // The instrument id is reported as contract_type here, not as contract_name.
            Assert.Equal(new[] { "BTC-USD-SWAP", "BTC-USDT-SWAP" }, list.Select(h => h.contract_type));
        }

        [Fact]
        public void Positions_return_the_raw_reply()
        {
            Remote.Replies("GET /api/swap/v3/BTC-USD-SWAP/position", "{'margin_mode':'crossed','holding':[]}");
            var api = Remote.Api("FutureOkerSwapRestapi");
            Assert.Equal("{\"margin_mode\":\"crossed\",\"holding\":[]}", api.future_position("BTC-USD-SWAP", ""));
            // For a swap, future_position_4fix returns the same text as future_position.
            Assert.Equal(api.future_position("BTC-USD-SWAP", ""), api.future_position_4fix("BTC-USD-SWAP", ""));
        }
    }
}
