/*
 * Fetches a Huobi futures quote for a symbol and contract type and turns it into a TickerModel.
 * The contract type picks a market suffix, the merged quote is requested for the uppercased
 * market, and the JSON reply's tick fields are copied into the model. Callers get null on an empty
 * reply, an error reply or any exception.
 */
using System;
using PrileDor.Future.ServerRestapi.Entity;
using NLog;
using PrileDor.Component.Tools;

namespace PrileDor.Future.ServerRestapi
{
    /// <summary>
    /// 火币期货的Rest请求接口
    /// </summary>
    public partial class HuoBiRestapi : IRestApi
    {
        public TickerModel ticker(string symbol, string contract_type)
        {
            try
            {
                // Current week is the default, so an empty or unrecognised contract_type gives
                // "_CW"; for example "btc" with "quarter" becomes "btc_CQ", then "BTC_CQ".
                string market = symbol + "_CW";

                if (contract_type != "")
                {
                    switch (contract_type)
                    {
                        case "this_week":
                            market = symbol + "_CW";
                            break;
                        case "next_week":
                            market = symbol + "_NW";
                            break;
                        case "quarter":
                            market = symbol + "_CQ";
                            break;
                        default:
                            market = symbol + "_CW";
                            break;
                    }
                }

                TickerModel ticker = new TickerModel();
                string result = huobiapi.merged(market.ToUpper());//火币的API交易市场还是大写，必须转换成大写
                // An empty reply returns null without logging.
                if (result == "")
                {
                    return null;
                }

                dynamic res = DynamicJson.Parse(result);
                // A reply without "err-code" is accepted without reading status; otherwise status
                // must be "ok".
                if (!res.IsDefined("err-code") || res.status.ToString() == "ok")
                {
                    // Index 0 of each bid/ask array becomes the price and index 1 the amount.
                    ticker.buy = Convert.ToDouble(res.tick.bid[0].ToString());
                    ticker.buy_amount = Convert.ToDouble(res.tick.bid[1].ToString());

                    ticker.sell = Convert.ToDouble(res.tick.ask[0].ToString());
                    ticker.sell_amount = Convert.ToDouble(res.tick.ask[1].ToString());

                    ticker.last = Convert.ToDouble(res.tick.close.ToString());

                    ticker.high = Convert.ToDouble(res.tick.high.ToString());
                    ticker.low = Convert.ToDouble(res.tick.low.ToString());

                    return ticker;
                }
                log.Error("huobie_ticker:" + symbol + "->" + result);
                return null;
            }
            catch (Exception e)
            {
                log.Error("huobie_ticker:" + e.Message);
                return null;
            }
        }
    }
}
