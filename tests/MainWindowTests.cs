/*
 * Drives the main window through its private controls and click handlers against the StandIn
 * server, checking the position text it builds for each platform and the program's start-up.
 * Position writes a one-row key file, queues the server replies, opens a fresh mainFrm, sets
 * terrace, symbol, contract and type, invokes the 持仓 handler and returns the position box text.
 * Each call to Remote.Replies clears earlier replies and recorded requests, so each Position call
 * sees only the replies it passes in.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using EvmeVo;
using EvmeVo.Common;
using PrileDor.Future.ServerRestapi.Restapi.OKEx;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The program start and the main window's position summary, against StandIn.
    /// </summary>
    public class MainWindowTests
    {
        /// <summary>
        /// Saves one key row per platform as apiForm does, picks the terrace and presses 持仓.
        /// </summary>
        static string Position(string terrace, string symbol, string contract, int type, params string[] replies)
        {
            // Every terrace here gets the same "okex" row, written before the form is created; the
            // first test expects its key in the OK-ACCESS-KEY header.
            Remote.SaveKeys("okex");
            // Replies come in pairs of "METHOD path" key and body; the BitMEX test passes two
            // pairs.
            Remote.Replies(replies);
            using (var main = new mainFrm())
            {
                Ui.Get<ComboBox>(main, "cbTerrace").SelectedItem = terrace;
                Ui.Get<TextBox>(main, "txtSymbol").Text = symbol;
                Ui.Get<ComboBox>(main, "cbContractType").Text = contract;
                // The type index picks the side: in the first OKEx test, 1 yields the short
                // figures (可平仓1, 强平价格4500.2), while 0 in the next test yields the long quantity 2.
                Ui.Get<ComboBox>(main, "cbType").SelectedIndex = type;
                // With no extra arguments, Ui.Call passes the form itself and EventArgs.Empty to
                // the handler.
                Ui.Call(main, "btnPosition_Click");
                return Ui.Get<TextBox>(main, "txtPosition").Text;
            }
        }

        /// <summary>
        /// Two holdings, of which only the second matches BTC-USD-190329; MODE is replaced per test
        /// to switch the margin mode, and the single quotes become double quotes in Remote.Replies.
        /// </summary>
        const string OkexPosition = "{'result':true,'margin_mode':'MODE','holding':[{'instrument_id':'BTC-USD-190322','long_avail_qty':'5','short_avail_qty':'0','realised_pnl':'0.1','long_liqui_price':'3100.5','short_liqui_price':'0','long_avg_cost':'3600','short_avg_cost':'0'},{'instrument_id':'BTC-USD-190329','long_avail_qty':'2','short_avail_qty':'1','realised_pnl':'0.01','long_liqui_price':'3500.5','short_liqui_price':'4500.2','long_avg_cost':'3900.1','short_avg_cost':'3950.7'}]}";

        [Fact]
        public void Okex_shows_the_matching_holding_signed_with_the_saved_key()
        {
            // Fixed mode, type 1: short_avail_qty 1, short_liqui_price 4500.2 and realised_pnl
            // 0.01 shown as "0.01%".
            string text = Position("OKEx", "BTC", "BTC-USD-190329", 1, "GET /api/futures/v3/BTC-USD-190329/position", OkexPosition.Replace("MODE", "fixed"));
            Assert.StartsWith("马丁运行了", text);
            Assert.Contains("开空btc BTC-USD-190329平仓0.0000盈利0", text);
            Assert.EndsWith("当前持仓btc BTC-USD-190329 可平仓1收益率0.01% 强平价格4500.2", text);
            // Request returns the last recorded request whose URL starts with the given path.
            Assert.Equal("APIKEY", Remote.Request("/api/futures/v3/").Headers["OK-ACCESS-KEY"]);
        }

        [Fact]
        public void Okex_crossed_shows_average_cost_and_nothing_without_holdings()
        {
            // In crossed mode with type 0, the price shown is long_avg_cost 3900.1 rather than
            // long_liqui_price 3500.5, and the quantity is long_avail_qty 2.
            Assert.EndsWith("可平仓2收益率0.01% 强平价格3900.1", Position("OKEx", "BTC", "BTC-USD-190329", 0, "GET /api/futures/v3/BTC-USD-190329/position", OkexPosition.Replace("MODE", "crossed")));
            // An empty holding list leaves the position box empty.
            Assert.Equal("", Position("OKEx", "BTC", "BTC-USD-190329", 0, "GET /api/futures/v3/BTC-USD-190329/position", "{'result':true,'margin_mode':'fixed','holding':[]}"));
        }

        [Fact]
        public void Swap_shows_the_first_holding_and_keeps_defaults_on_code()
        {
            // Both holdings share the instrument id; the expected text uses the first one (3 and
            // 0.002), not the second.
            string reply = "{'margin_mode':'crossed','holding':[{'instrument_id':'BTC-USD-SWAP','avail_position':'3','settlement_price':'3900.1','realized_pnl':'0.002'},{'instrument_id':'BTC-USD-SWAP','avail_position':'1','settlement_price':'3900.1','realized_pnl':'-0.001'}]}";
            Assert.EndsWith("可平数量3已实现盈亏0.002 结算基准价3900.1", Position("OKEX (永续合约)", "BTC-USD-SWAP", "", 0, "GET /api/swap/v3/BTC-USD-SWAP/position", reply));
            // A reply carrying only code and message yields the 0.0 figures for all three fields.
            Assert.EndsWith("可平数量0.0已实现盈亏0.0 结算基准价0.0", Position("OKEX (永续合约)", "BTC-USD-SWAP", "", 0, "GET /api/swap/v3/BTC-USD-SWAP/position", "{'code':30012,'message':'invalid authorization'}"));
        }

        [Fact]
        public void HuoBi_shows_the_holding_of_the_contract_type()
        {
            // The symbol is typed lower case while the data says BTC; the this_week entry gives 2,
            // 0.05 and 3800.5.
            string reply = "{'status':'ok','data':[{'symbol':'BTC','contract_type':'quarter','profit_rate':'0.1','available':'4','cost_open':'3700.2'},{'symbol':'BTC','contract_type':'this_week','profit_rate':'0.05','available':'2','cost_open':'3800.5'}]}";
            Assert.EndsWith("当前持仓btc this_week 可平仓2收益率0.05% 强平价格3800.5", Position("HuoBi", "btc", "this_week", 0, "POST /api/v1/contract_position_info", reply));
        }

        [Fact]
        public void Bitmex_shows_the_liquidation_price_of_the_symbol()
        {
            // A margin reply and a position list are both queued; only the XBTUSD entry's
            // liquidationPrice 3200.5 appears, with the symbol lower-cased.
            string text = Position("BitMEX", "XBTUSD", "", 0, "GET /api/v1/user/margin", "[{'marginBalance':1.5}]",
                "GET /api/v1/position", "[{'symbol':'ETHUSD','realisedPnl':10,'unrealisedPnl':-5,'liquidationPrice':90.5},{'symbol':'XBTUSD','realisedPnl':1200,'unrealisedPnl':300,'liquidationPrice':3200.5}]");
            Assert.EndsWith("当前持仓xbtusd  强平价格3200.5", text);
        }

        [Fact]
        public void Start_points_every_remote_at_the_argument_and_the_buttons_open_the_screens()
        {
            // Both static URLs are set to a different value first, so the assertion below shows
            // Main replaced them.
            WinInteractive.apiUrl = OkexFutureRestApi.apiUrl = "http://unused.invalid";
            Remote.Replies("GET /api/Public/getSupportTerrace", "{'status':0,'objData':[]}");
            MethodInfo start = typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            // The argument ends in "/" while the expected URLs below do not; Closing shuts the
            // mainFrm that Main opens so the call returns.
            Form[] opened = Ui.Closing("mainFrm", () => start.Invoke(null, new object[] { new[] { Remote.BaseUrl + "/" } }));
            Assert.Single(opened);
            Assert.Equal(new[] { Remote.BaseUrl, Remote.BaseUrl }, new[] { WinInteractive.apiUrl, OkexFutureRestApi.apiUrl });
            using (var main = new mainFrm())
            {
                main.Show();
                // Each button must open exactly one form of its type, which Closing then closes.
                Assert.Single(Ui.Closing("apiForm", () => Ui.Call(main, "btnApi_Click")));
                Assert.Single(Ui.Closing("addressFrm", () => Ui.Call(main, "btnAddress_Click")));
            }
        }
    }
}
