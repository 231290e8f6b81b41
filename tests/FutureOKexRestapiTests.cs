/*
 * Exercises the OKEx v1 futures adapter obtained from Remote.Api against canned replies. Each test
 * queues replies keyed by HTTP method and path with Remote.Replies, calls one adapter method, then
 * checks both the mapped result and the request recorded by Remote.Request, whose Url and Body
 * show what was sent. Market data calls are GETs with query parameters, while order and account
 * calls are POSTed forms carrying an MD5 sign. Failure shows up in three ways: a null result,
 * status -1 with the error code as data, or the error code itself as status.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using Xunit;

namespace Tests
{
    /// <summary>
    /// OKEx v1 futures through new ServerRestApi("FutureOKexRestapi").
    /// </summary>
    public class FutureOKexRestapiTests
    {
        /// <summary>
        /// Bids are listed highest first and asks lowest first, so the first entry on each side is
        /// the top of book that ticker reports; several tests reuse this as the depth reply.
        /// </summary>
        const string Depth = "{'asks':[[4000.5,10],[4001,3]],'bids':[[3999.5,7],[3999,2]]}";

        [Fact]
        public void Ticker_reads_top_of_book_and_ticker()
        {
            // ticker needs two replies: the best bid and ask come from the depth call, while last,
            // high and low come from the ticker call.
            Remote.Replies("GET /api/v1/future_depth.do", Depth,
                "GET /api/v1/future_ticker.do", "{'ticker':{'last':4000.1,'high':4100,'low':3900}}");
            var t = Remote.Api("FutureOKexRestapi").ticker("BTC_USD", "this_week");
            // Traced from the replies: buy 3999.5 with amount 7 is the first bid, sell 4000.5 with
            // amount 10 is the first ask, and last, high and low are copied from the ticker
            // object.
            Assert.Equal(new[] { 3999.5, 7, 4000.5, 10, 4000.1, 4100, 3900 }, new[] { t.buy, t.buy_amount, t.sell, t.sell_amount, t.last, t.high, t.low });
            // The symbol is sent in lower case, so BTC_USD becomes btc_usd in the query.
            Assert.Contains("symbol=btc_usd", Remote.Request("/api/v1/future_ticker.do").Url);
        }

        [Fact]
        public void Ticker_is_null_on_error_code()
        {
            // An error_code in the depth reply is enough to make ticker return null, even though
            // the ticker reply itself is an empty object.
            Remote.Replies("GET /api/v1/future_depth.do", "{'error_code':20003}", "GET /api/v1/future_ticker.do", "{}");
            Assert.Null(Remote.Api("FutureOKexRestapi").ticker("btc_usd", "this_week"));
        }

        [Fact]
        public void Depth_lists_both_sides()
        {
            Remote.Replies("GET /api/v1/future_depth.do", Depth);
            var d = Remote.Api("FutureOKexRestapi").depth("btc_usd", "2", "quarter");
            Assert.Equal(new[] { 3999.5m, 3999m }, d.bids.Select(b => b.price));
            Assert.Equal(new[] { 10m, 3m }, d.asks.Select(a => a.amount));
            // The size argument, 2 here, is passed straight through to the depth query.
            Assert.Contains("size=2", Remote.Request("/api/v1/future_depth.do").Url);
            // A second reply checks that a very small price survives parsing as the exact decimal
            // 0.00001.
            Remote.Replies("GET /api/v1/future_depth.do", "{'asks':[[4000.5,10]],'bids':[[0.00001,7]]}");
            Assert.Equal(0.00001m, Remote.Api("FutureOKexRestapi").depth("btc_usd", "2", "quarter").bids.Single().price);
        }

        [Fact]
        public void Lineinfo_reads_candles_and_null_on_error()
        {
            // Each candle is an array holding the time in milliseconds, then open, high, low and
            // close, then the amount.
            Remote.Replies("GET /api/v1/future_kline.do", "[[1553000000000,3900,4000,3800,3950,100,2.5],[1553000060000,3950,4010,3940,4005,80,2]]");
            var k = Remote.Api("FutureOKexRestapi").get_lineinfo("btc_usd", "this_week", "1min", "2");
            // The id is the first array element turned into a string, with no unit change.
            Assert.Equal(new[] { "1553000000000", "1553000060000" }, k.Select(c => c.id));
            Assert.Equal(new[] { 4005m, 80m }, new[] { k[1].close, k[1].amount });
            // An object carrying error_code in place of the candle array gives null.
            Remote.Replies("GET /api/v1/future_kline.do", "{'error_code':20001}");
            Assert.Null(Remote.Api("FutureOKexRestapi").get_lineinfo("btc_usd", "this_week", "1min", "2"));
        }

        [Fact]
        public void Trade_gives_order_id_or_error_code()
        {
            Remote.Replies("POST /api/v1/future_trade.do", "{'result':true,'order_id':12345}");
            var api = Remote.Api("FutureOKexRestapi");
            // An empty lever argument still sends lever_rate=10 in the form body.
            var ok = api.trade("btc_usd", "this_week", "1", "4000", "1", "0", "");
            Assert.Equal(new[] { "0", "12345" }, new[] { ok.status, ok.data });
            Assert.Contains("lever_rate=10", Remote.Request("/api/v1/future_trade.do").Body);
            Remote.Replies("POST /api/v1/future_trade.do", "{'result':false,'error_code':20015}");
            // On result false the status is -1 and data holds the exchange error code;
            // cancel_order handles a refusal differently and puts the code in status.
            var refused = api.trade("btc_usd", "this_week", "1", "4000", "1", "0", "20");
            Assert.Equal(new[] { "-1", "20015" }, new[] { refused.status, refused.data });
        }

        [Fact]
        public void Signed_post_carries_api_key_and_md5_sign()
        {
            Remote.Replies("POST /api/v1/future_trade.do", "{'result':true,'order_id':1}");
            Remote.Api("FutureOKexRestapi").trade("btc_usd", "this_week", "1", "4000", "1", "0", "10");
            // The form body is reparsed so the sign can be rebuilt: every field except sign,
            // sorted by key with ordinal comparison, joined as key=value with &, then &secret_key=
            // and the secret appended.
            var form = HttpUtility.ParseQueryString(Remote.Request("/api/v1/future_trade.do").Body);
            Assert.Equal("APIKEY", form["api_key"]);
            string text = string.Join("&", form.AllKeys.Where(k => k != "sign").OrderBy(k => k, StringComparer.Ordinal).Select(k => k + "=" + form[k])) + "&secret_key=SECRET";
            // The expected sign is the uppercase hex MD5 of that UTF-8 text.
            string sign = string.Concat(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("X2")));
            Assert.Equal(sign, form["sign"]);
        }

        [Fact]
        public void Orderinfo_maps_first_order_and_null_without_orders()
        {
            Remote.Replies("POST /api/v1/future_orders_info.do", "{'result':true,'orders':[{'amount':2,'contract_name':'BTC0329','create_date':1,'deal_amount':1,'fee':0.0001,'order_id':77,'price':4000.5,'price_avg':4000.25,'status':1,'symbol':'btc_usd','type':1,'unit_amount':100,'lever_rate':10}]}");
            var api = Remote.Api("FutureOKexRestapi");
            // Fields come from the first element of orders and are returned as strings, so
            // price_avg 4000.25 becomes avg_price "4000.25" and fee 0.0001 becomes fill_fees
            // "0.0001".
            var o = api.orderinfo("btc_usd", "this_week", "77");
            Assert.Equal(new[] { "77", "BTC0329", "4000.5", "4000.25", "0.0001", "1" }, new[] { o.order_id, o.contract_name, o.price, o.avg_price, o.fill_fees, o.status });
            // An empty orders array gives null rather than an empty record.
            Remote.Replies("POST /api/v1/future_orders_info.do", "{'result':true,'orders':[]}");
            Assert.Null(api.orderinfo("btc_usd", "this_week", "77"));
        }

        [Fact]
        public void Cancel_gives_order_id_or_error_code()
        {
            Remote.Replies("POST /api/v1/future_cancel.do", "{'result':true,'order_id':'77'}");
            var api = Remote.Api("FutureOKexRestapi");
            var ok = api.cancel_order("btc_usd", "this_week", "77");
            Assert.Equal(new[] { "0", "77" }, new[] { ok.status, ok.data });
            Remote.Replies("POST /api/v1/future_cancel.do", "{'result':false,'error_code':20015}");
            // A refused cancel reports the error code 20015 as its status, not -1.
            Assert.Equal("20015", api.cancel_order("btc_usd", "this_week", "77").status);
        }

        [Fact]
        public void Balance_reads_fixed_format_for_the_symbol()
        {
            // The symbol BTC selects the btc entry of info and the ltc entry is ignored, so
            // exactly one balance comes back.
            Remote.Replies("POST /api/v1/future_userinfo_4fix.do", "{'result':true,'info':{'btc':{'balance':1.5,'contracts':[{'freeze':0.1,'profit':0.2,'unprofit':0.3}]},'ltc':{'balance':9,'contracts':[]}}}");
            var b = Remote.Api("FutureOKexRestapi").get_balance("BTC").Single();
            // balance is read from the symbol entry, while frozen, profit and unprofit come from
            // its contract entry's freeze, profit and unprofit.
            Assert.Equal(new[] { 1.5m, 0.1m, 0.2m, 0.3m }, new[] { b.balance, b.frozen, b.profit, b.unprofit });
        }

        [Fact]
        public void Balance_falls_back_to_crossed_format_for_the_symbol()
        {
            // When the fixed-margin endpoint answers result false, get_balance falls back to the
            // crossed endpoint and takes account_rights, 2, as the balance.
            Remote.Replies("POST /api/v1/future_userinfo_4fix.do", "{'result':false}",
                "POST /api/v1/future_userinfo.do", "{'result':true,'info':{'btc':{'account_rights':2,'profit_real':0.5,'profit_unreal':0.1},'ltc':{'account_rights':3,'profit_real':0,'profit_unreal':0}}}");
            var list = Remote.Api("FutureOKexRestapi").get_balance("BTC");
            Assert.Equal(2m, list.Single().balance);
            // An error_code from the fixed endpoint gives null.
            Remote.Replies("POST /api/v1/future_userinfo_4fix.do", "{'error_code':20022}");
            Assert.Null(Remote.Api("FutureOKexRestapi").get_balance("BTC"));
        }

        [Fact]
        public void Hold_amounts_list_the_three_contract_types()
        {
            // Each contract type is fetched by a separate GET whose query carries the symbol and
            // that type.
            Remote.Replies("GET /api/v1/future_hold_amount.do?symbol=btc_usd&contract_type=this_week", "[{'amount':1,'contract_name':'BTC0322'}]",
                "GET /api/v1/future_hold_amount.do?symbol=btc_usd&contract_type=next_week", "[{'amount':1,'contract_name':'BTC0329'}]",
                "GET /api/v1/future_hold_amount.do?symbol=btc_usd&contract_type=quarter", "[{'amount':1,'contract_name':'BTC0628'}]");
            var list = Remote.Api("FutureOKexRestapi").future_hold_amounts("btc_usd");
            Assert.Equal(new[] { "BTC0322", "BTC0329", "BTC0628" }, list.Select(h => h.contract_name));
            // Results keep the order this_week, next_week, quarter, and each records the contract
            // type it was queried with.
            Assert.Equal(new[] { "this_week", "next_week", "quarter" }, list.Select(h => h.contract_type));
        }

        [Fact]
        public void Positions_return_the_raw_replies()
        {
            Remote.Replies("POST /api/v1/future_position.do", "{'result':true,'holding':[]}", "POST /api/v1/future_position_4fix.do", "{'result':true,'holding':[{'symbol':'btc_usd'}]}");
            var api = Remote.Api("FutureOKexRestapi");
            // Both position calls return the reply body as text, without mapping it, each from its
            // own endpoint.
            Assert.Equal("{\"result\":true,\"holding\":[]}", api.future_position("btc_usd", "this_week"));
            Assert.Equal("{\"result\":true,\"holding\":[{\"symbol\":\"btc_usd\"}]}", api.future_position_4fix("btc_usd", "this_week"));
        }
    }
}
