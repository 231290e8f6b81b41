/*
 * Adapts a BitMEX REST client to the IRestApi interface. Most methods call the wrapped client,
 * parse its JSON reply with Json.NET or DynamicJson, and map the result into the shared models.
 * Failures come back as return values rather than exceptions: queries return null or an empty
 * string, and order methods return a model whose status is "-1". One field holds the client, and
 * SetKey replaces it, so keys must be set before any authenticated call. Some methods chain calls:
 * ticker builds on depth, and get_balance joins a margin query with a position query.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using PrileDor.Component.Tools;
using PrileDor.Future.ServerRestapi.Entity;
using PrileDor.Future.ServerRestapi.Common;
using PrileDor.Future.ServerRestapi.Restapi.BitMex;

namespace PrileDor.Future.ServerRestapi
{
    public class BitmexRestapi : IRestApi
    {
        private Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Until SetKey runs, the client is built with empty strings for all three credentials.
        /// </summary>
        private BitMexRestApi bitmex = new BitMexRestApi("", "", "");

        /// <summary>
        /// Same order as IRestApi.SetKey and the wrapper: the secret first, the key second.
        /// </summary>
        public void SetKey(string sec_key, string api_key, string extend1 = "")
        {
            // SetKey builds a new client instead of updating the old one, so every later call uses
            // the new credentials.
            bitmex = new BitMexRestApi(sec_key, api_key, extend1);
        }

        public TickerModel ticker(string symbol, string contract_type)
        {
            try
            {
                TickerModel model = new TickerModel();

                // The instrument reply supplies only last, low and high, read from its first
                // element; bid and ask come from the order book fetched below.
                string data = bitmex.getInstrument(symbol, "1");//ticker XBTUSD
                dynamic dy = DynamicJson.Parse(data);
                // An error object in the instrument reply makes the whole ticker null before the
                // order book is fetched.
                if (dy.IsDefined("error"))
                {
                    return null;
                }
      
                // Index 0 of each side is taken as the best price, so this relies on depth keeping
                // entries in the order the order book reply lists them. A book with no bids or no
                // asks yields null rather than a partial ticker.
                DepthModel depth = this.depth(symbol, "1", "");
                if (depth != null && depth.asks.Count > 0 && depth.bids.Count > 0)
                {
                    model.buy = depth.bids[0].price.ToString().ToDouble();//买一价
                    model.buy_amount = depth.bids[0].amount.ToString().ToDouble();
                    model.sell = depth.asks[0].price.ToString().ToDouble();//卖一价
                    model.sell_amount = depth.asks[0].amount.ToString().ToDouble();
                    // dy[0] reads the reply as an array; an empty array or an object reply throws,
                    // and the catch returns null.
                    model.last = StrHelper.ToDouble(dy[0].lastPrice.ToString());
                    model.low = StrHelper.ToDouble(dy[0].lowPrice.ToString());
                    model.high = StrHelper.ToDouble(dy[0].highPrice.ToString());
                    return model;
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                log.Error(@"bitmex_tickerh:" + ex.Message);
                return null;
            }
        }

        public DepthModel depth(string symbol, string site, string contract_type)
        {
            string data = "";
            try
            {
                // The full reply is logged at debug level before any check is made.
                data = bitmex.getOrderBook(symbol, site);

                log.Debug(@"bitmex_depth:" + data);

                if (data == "") return null;
                // Any reply that contains the text "error" anywhere, not only as a key, is logged
                // and treated as a failure.
                if (data.Contains(@"error")) { log.Error(@"bitmex_depth:" + data); return null; }

                JArray js = JArray.Parse(data);

                // An empty array yields null rather than a model with empty lists.
                if (js.Count > 0)
                {
                    DepthModel depth = new DepthModel();

                    List<bidsmodel> bids = new List<bidsmodel>();
                    List<bidsmodel> asks = new List<bidsmodel>();

                    foreach (JToken obj in js)
                    {
                        // Only side "Sell" goes to asks; every other side value, including a
                        // missing one, goes to bids. Within each list, entries keep their reply
                        // order.
                        if (Convert.ToString(obj[@"side"]) == @"Sell")
                        {
                            asks.Add(new bidsmodel { price = obj[@"price"].ToString().ToDecimal(), amount = obj[@"size"].ToString().ToDecimal() });
                        }
                        else
                        {
                            bids.Add(new bidsmodel { price = obj[@"price"].ToString().ToDecimal(), amount = obj[@"size"].ToString().ToDecimal() });
                        }
                    }

                    depth.bids = bids;
                    depth.asks = asks;

                    return depth;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                log.Error(@"bitmex_depth:" + ex.Message);
                return null;
            }
        }

        public TradeModel trade(string symbol, string contract_type, string type, string price, string amount, string match_price, string lever_rate)
        {
            log.Info(@"Bitmex下单参数:" + symbol + @"|" + type + @"|" + price + @"|" + amount);
            TradeModel result = new TradeModel();
            string data = "";

            try
            {


                // Types "1" and "4" become Buy and types "2" and "3" become Sell; any other value
                // is passed to the client unchanged.
                if (type == "1" || type == "4") { type = "Buy"; }
                if (type == "3" || type == "2") { type = "Sell"; }

                string ord_type = "Limit";//限价
                // Only match_price "1" gives a market order, which is sent with an empty price;
                // every other value gives a limit order at the given price.
                if (match_price == "1")//市价
                {
                    ord_type = "Market";
                    price = "";//委托价为空
                }

                data = bitmex.getOrderNew(symbol, type, amount, price, ord_type, "", "", "", "", "", "", "", "", "", "", "");

                dynamic dy = DynamicJson.Parse(data);
                log.Info("Bitmex下单:" + dy);

                // On an error object, status is "-1" and data holds the exchange's message;
                // otherwise status is "0" and data holds the orderID from the reply.
                if (dy.IsDefined("error"))
                {
                    result.status = "-1";
                    result.data = dy.error.message.ToString();
                }
                else
                {
                    // A reply that is not a JSON object, or that lacks orderID, throws here and
                    // ends in the catch with status "-1" and no data.
                    JObject json_result = JObject.Parse(data);
                    if (json_result != null)
                    {
                        result.status = "0";
                        result.data = json_result["orderID"].ToString();
                    }
                    else
                    {
                        result.status = "-1";
                        return result;
                    }
                }
                return result;

            }
            catch (Exception ex)
            {
                log.Debug(@"Bitmex:" + ex.Message);
                result.status = "-1";
                return result;
            }

        }
        /// <summary>
        /// Finds one order by fetching the order list for the symbol and searching it for the
        /// matching orderID. It returns null when the list is empty, when no order matches, or when
        /// parsing fails.
        /// </summary>
        public OrderInfoModel orderinfo(string symbol, string contract_type, string orderid)
        {
            try
            {
                //查订单
                string orderJson = bitmex.getOrders(symbol);
                JArray order_array = JArray.Parse(orderJson);
                if (order_array.Count == 0)
                {
                    return null;
                }
                else
                {
                    // First throws when no element has this orderID; the catch below turns that
                    // into null, the same result as an empty list.
                    JToken orderJtoken = order_array.First(s => Convert.ToString(s["orderID"]) == orderid);

                    OrderInfoModel model = new OrderInfoModel();
                    if (orderJtoken != null)
                    {
                        model.price = StrHelper.ToString(orderJtoken["price"]);
                        model.amount = StrHelper.ToString(orderJtoken["orderQty"]);
                        model.order_id = StrHelper.ToString(orderJtoken["orderID"]);
                        model.avg_price = StrHelper.ToString(orderJtoken["avgPx"]);
                        model.deal_amount = StrHelper.ToString(orderJtoken["cumQty"]);
                        // No creation date is read from the reply, so this field is always empty.
                        model.create_date = "";
                        // Spaces are stripped before matching; BitMEX's "PartiallyFilled" maps to 1,
                        // and any state not listed maps to 3.
                        switch (StrHelper.ToString(orderJtoken["ordStatus"]).Replace(" ", ""))
                        {
                            case "New": model.status = "0"; break;
                            case "PartiallyFilled": model.status = "1"; break;
                            case "Filled": model.status = "2"; break;
                            case "Canceled": model.status = "-1"; break;
                            default: model.status = "3"; break;

                        }
                        return model;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                log.Debug(@"bitmex_orderinfo" + ex.Message);
                return null;
            }
        }
        public CancelOrderModel cancel_order(string symbol, string contract_type, string orderid)
        {
            CancelOrderModel result = new CancelOrderModel();

            try
            {

                string data = bitmex.getOrderCancel(orderid, "", "");

                dynamic dy = DynamicJson.Parse(data);

                log.Info(@"撤销订单bitmex_Cancel_Order:" + dy);

                // Any reply without an error object counts as success, and data echoes the
                // requested order id rather than anything from the reply. On an error object, data
                // carries the exchange's message.
                if (!dy.IsDefined("error"))
                {
                    result.status = "0";
                    result.data = orderid;
                    return result;
                }
                else
                {
                    result.status = "-1";
                    result.data = dy.error.message.ToString();
                }

                return result;
            }
            catch (Exception ex)
            {
                log.Debug(@"okex_cancel_order" + ex.Message);
                result.status = "-1";
                // The exception message goes into data, so callers of cancel_order get a reason on
                // every "-1" outcome.
                result.data = ex.Message;
                return result;
            }
        }
        /// <summary>
        /// Returns null without calling the client.
        /// </summary>
        public List<future_hold_amount> future_hold_amounts(string symbol)
        {
            return null;
        }
        /// <summary>
        /// Returns an empty string without calling the client.
        /// </summary>
        public string future_position(string symbol, string contract_type)
        {
            return @"";
        }

        /// <summary>
        /// fix协议返回 清仓价，合仓价 等信息
        /// 非fix 返回BALANCE类
        /// </summary>
        /// <param name="symbol"></param>
        /// <param name="contract_type"></param>
        /// <returns></returns>
        public string future_position_4fix(string symbol, string contract_type)
        {
            try
            {
                // The client's position reply is returned unparsed, whatever symbol is given; any
                // exception yields an empty string.
                string data = bitmex.getposition();

                return data;

            }
            catch (Exception)
            {
                return @"";
            }

        }
        /// <summary>
        /// 仓位列表
        /// </summary>
        /// <param name="symbol"></param>
        /// <returns></returns>
        public List<BalanceInfo> get_balance(string symbol)
        {
            try
            {
                List<BalanceInfo> result = new List<BalanceInfo>();

                // An empty margin array returns null before positions are fetched.
                string data = bitmex.getUserGetMargin("all");

                JArray jsonArray = JArray.Parse(data);
                if (jsonArray.Count == 0)
                {
                    return null;
                }

                // Every returned row carries the same marginBalance from the first margin entry,
                // not a per-position balance.
                decimal marginBalance = jsonArray[0]["marginBalance"].ToString().ToDecimal();

                string positions = bitmex.getposition();
                JArray pos_array = JArray.Parse(positions);


                foreach (JToken obj in pos_array)
                {
                    // The position symbol is upper-cased but the argument is not, so only an
                    // upper-case argument such as "XBTUSD" can match.
                    if (obj["symbol"].ToString().ToUpper() == symbol)
                    {
                        BalanceInfo model = new BalanceInfo();
                        model.balance = marginBalance;
                        model.symbol = obj["symbol"].ToString().ToUpper();
                        model.profit = obj["realisedPnl"].ToString().ToDecimal();//已结算盈余（XBT）
                        model.unprofit = obj["unrealisedPnl"].ToString().ToDecimal();
                        model.liquidationPrice = obj["liquidationPrice"].ToString().ToDecimal();
                        result.Add(model);
                        // At most one row is added. If no position matches, the result is an empty
                        // list rather than null.
                        break;
                    }
                }
                return result;

            }
            catch (Exception ex)
            {
                log.Error(@"bitmex_balance:" + ex.Message);
                return null;
            }
        }
        /// <summary>
        /// k线
        /// </summary>
        /// <param name="symbol"></param>
        /// <returns></returns>
        public List<KlineInfo> get_lineinfo(string symbol, string contract_type, string period, string limit)
        {
            try
            {
                // The periods 1min, 5min, 60min and 1day map to BitMEX bin sizes; any other value
                // falls back to 1m, so "15min" is fetched as one-minute buckets.
                if (period == @"1min")
                {
                    period = @"1m";
                }
                else if (period == @"5min")
                {
                    period = @"5m";
                }
                else if (period == @"60min")
                {
                    period = @"1h";
                }
                else if (period == @"1day")
                {
                    period = @"1d";
                }
                else { period = @"1m"; }

                List<KlineInfo> result = new List<KlineInfo>();

                //1m等
                string data = bitmex.getTradeGetBucketed(symbol, period, "500");//交易的聚合桶,数机最多500

                // An empty reply gives null; a reply with an error object is logged and also gives
                // null.
                if (data == "") return null;

                dynamic dy = DynamicJson.Parse(data);
                if (dy.IsDefined("error"))
                {
                    log.Error(@"bitmex_get_lineinfo:" + data);
                    return null;
                }

                JArray lineArray = JArray.Parse(data);
                List<SimpleCandle> buckets = new List<SimpleCandle>();

                foreach (JToken jo in lineArray)
                {
                    // A price or volume field whose text is empty becomes 0 instead of failing the
                    // parse. The UTC timestamp is shifted to local time before it is used for
                    // sorting and for the id.
                    buckets.Add(new SimpleCandle
                    {
                        timeStamp = ((DateTime)jo["timestamp"]).ToLocalTime(),//timestamp返回utc，转为本机时间
                        open = (StrHelper.ToString(jo["open"]) == "" ? "0" : StrHelper.ToString(jo["open"])).ToDecimal(),
                        high = (StrHelper.ToString(jo["high"]) == "" ? "0" : StrHelper.ToString(jo["high"])).ToDecimal(),
                        low = (StrHelper.ToString(jo["low"]) == "" ? "0" : StrHelper.ToString(jo["low"])).ToDecimal(),
                        close = (StrHelper.ToString(jo["close"]) == "" ? "0" : StrHelper.ToString(jo["close"])).ToDecimal(),
                        vol = (StrHelper.ToString(jo["volume"]) == "" ? "0" : StrHelper.ToString(jo["volume"])).ToDecimal(),
                        amount = (StrHelper.ToString(jo["foreignNotional"]) == "" ? "0" : StrHelper.ToString(jo["foreignNotional"])).ToDecimal(),
                    });
                }

                // Buckets are sorted by time ascending whatever order the reply used, so the
                // result runs from oldest to newest.
                buckets = buckets.OrderBy(s => s.timeStamp).ToList();

                foreach (SimpleCandle bucket in buckets)
                {
                    // The id is the bucket time in milliseconds from ConvertDateTimeLong, stored
                    // as a string.
                    result.Add(new KlineInfo
                    {
                        id = this.ConvertDateTimeLong(bucket.timeStamp).ToString(),
                        open = bucket.open,
                        high = bucket.high,
                        low = bucket.low,
                        close = bucket.close,
                        vol = bucket.vol,
                        amount = bucket.amount
                    });
                }
                return result;
            }
            catch (Exception ex)
            {
                log.Error(@"bitmex_get_lineinfo:" + ex.Message);
                return null;
            }
        }
        /// <summary>
        /// datetime转13位长整(毫秒)
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public long ConvertDateTimeLong(System.DateTime time)
        {
            // The epoch is taken as local midnight, not UTC, so the result is true Unix
            // milliseconds only for a local time, such as the candle times above.
            System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            // Subtracting the converted epoch and casting to long drops any fractional
            // millisecond; for example, a time 1.5 seconds after startTime gives 1500.
            long t1 = (long)(time - startTime).TotalMilliseconds;
            return t1;
        }
    }
}
