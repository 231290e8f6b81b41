/*
 * Wraps a Huobi futures client held in the shared huobiapi field for two operations, writing
 * failures to the shared log. depth turns a symbol and contract type into a market code, fetches
 * the order book and copies its bid and ask levels into a DepthModel. trade maps a numeric order
 * type to a direction and offset, rounds the amount up, places the order and reports "0" with the
 * order id or "-1". The two methods are independent and share no state beyond those fields.
 */
using PrileDor.Future.ServerRestapi.Restapi.HuoBi;
using PrileDor.Component.Tools;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using PrileDor.Future.ServerRestapi.Common;
using PrileDor.Future.ServerRestapi.Entity;
namespace PrileDor.Future.ServerRestapi
{
    public partial class HuoBiRestapi:IRestApi
    {
        /// <summary>
        /// 获取深度
        /// </summary>
        /// <param name="site"></param>
        /// <param name="contract_type"></param>
        /// <returns></returns>
        public DepthModel depth(string symbol, string site,string contract_type)
        {
            try
            {
                // Start from the this-week suffix so an empty contract_type still yields a market;
                // e.g. symbol "btc" with "quarter" becomes "btc_CQ" and is uppercased to "BTC_CQ"
                // before the call.
                string market = symbol+"_CW";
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
                        // A null or unknown contract_type also ends here, since a switch on a null
                        // string takes the default branch.
                        default:
                            market = symbol + "_CW";
                            break;
                    }
                }
                string json = huobiapi.depth(market.ToUpper(), "step1");
                JObject jo = JObject.Parse(json);
                DepthModel dm = new DepthModel();
                // When status is not "ok" or tick is absent, an empty DepthModel with unset bids
                // and asks is returned, not null.
                if (jo["status"].ToString() == "ok" && jo["tick"] != null)
                {
                    List<bidsmodel> bids = new List<bidsmodel>();

                    foreach (JToken jt in jo["tick"]["bids"])
                    {
                        // Each level is a [price, amount] pair; asks reuse the bidsmodel type.
                        // ToDecimal reads the exponent form that small numbers take.
                        bids.Add(new bidsmodel { price = jt[0].ToString().ToDecimal(), amount = jt[1].ToString().ToDecimal() });
                    }
                    dm.bids = bids;
                    List<bidsmodel> asks = new List<bidsmodel>();

                    foreach (JToken jt in jo["tick"]["asks"])
                    {
                        asks.Add(new bidsmodel { price = jt[0].ToString().ToDecimal(), amount = jt[1].ToString().ToDecimal() });
                    }
                    dm.asks = asks;
                }
                return dm;
            }
            catch (Exception e)
            {
                log.Error("huobie_depth:" + e.Message);
                return null;
            }
        }
        public TradeModel trade(string symbol, string contract_type, string type, string price, string amount, string match_price, string lever_rate)
        {
            log.Info("huobi下单参数:"+symbol+"|"+type+"|"+price+"|"+amount);
            TradeModel tm = new TradeModel();
            try
            {
                // A missing leverage falls back to 20.
                if (String.IsNullOrEmpty(lever_rate)) { lever_rate = "20"; }
                // Any type other than "1" to "4" keeps these defaults and is sent as a buy-to-open
                // order.
                string direction = "buy";
                string offset = "open";
                if (type == "1")
                {
                    direction = "buy";
                    offset = "open";
                }
                else if (type == "2")
                {
                    direction = "sell";
                    offset = "open";
                }
                else if (type == "3")
                {
                    direction = "sell";
                    offset = "close";
                }
                else if (type == "4")
                {
                    direction = "buy";
                    offset = "close";
                }
                string order_price_type = "limit";
                // A match-price order becomes an "opponent" order, and its price is cleared so it
                // goes out as an empty string.
                if (match_price == "1") { order_price_type = "opponent"; price = ""; }
                // The amount is rounded up to a whole number, e.g. "2.1" is sent as "3".
                amount = Math.Ceiling(StrHelper.ToDecimal(amount)).ToString();
                string result = huobiapi.contract_order(symbol.ToUpper(), contract_type, "", price, amount, direction, offset, lever_rate, order_price_type);
                dynamic json = DynamicJson.Parse(result);
                log.Info("huobi下单:" + json.ToString());
                if (json.status.ToString() == "ok")
                {
                    tm.status = "0";
                    // The result is parsed again as a JObject to read the nested order_id.
                    JObject jo = JObject.Parse(result);
                    tm.data = jo["data"]["order_id"].ToString();
                    return tm;
                }
                else
                {
                    tm.status = "-1";
                    return tm;
                }
            }
            catch (Exception e)
            {
                log.Debug("huobi_trade:"+e.Message);
                tm.status = "-1";
                return tm;
            }
        }


    }
}
