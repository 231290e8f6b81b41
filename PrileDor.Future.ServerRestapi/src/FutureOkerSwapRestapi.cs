/*
 * Adapts an OKEx perpetual-swap REST client to the common IRestApi shape used for futures: each
 * method makes one or two calls on the shared swap_restapi client, parses the JSON reply with
 * DynamicJson or Newtonsoft JObject/JArray, and copies fields into the shared model types. The
 * client starts with empty credentials and SetKey replaces it, so account calls made before SetKey
 * go through the empty-key client. Most methods log and return null on any exception; trade and
 * cancel_order instead return a model with status "-1". future_hold_amounts returns an empty or
 * partial list on errors. Candle timestamps go through ConvertDateTimeLong to become millisecond
 * ids.
 */
using Autofac;
using PrileDor.Component.Tools;
using PrileDor.Future.ServerRestapi.Common;
using PrileDor.Future.ServerRestapi.Entity;
using PrileDor.Future.ServerRestapi.Restapi.OKEx;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace PrileDor.Future.ServerRestapi
{
    /// <summary>
    /// OKEX永续合约api
    /// </summary>
    public class FutureOkerSwapRestapi : IRestApi
    {
        /// <summary>
        /// Shared by every method of this instance; replaced wholesale by SetKey rather than
        /// updated, so calls already holding the old client are unaffected.
        /// </summary>
        OkexSwapRestApi swap_restapi = new OkexSwapRestApi("", "", "");

        /// <summary>
        /// 前台提交人key值
        /// </summary>
        /// <param name="sec_key"></param>
        /// <param name="api_key"></param>
        /// <param name="extend1">拓展属性，账户id或ModelID</param>
        public void SetKey(string sec_key, string api_key, string extend1 = "")
        {
            // extend1 is handed to the client unchanged as its third constructor argument.
            swap_restapi = new OkexSwapRestApi(sec_key, api_key, extend1);
        }

        /// <summary>
        /// 永续合约获取最新价格-行情
        /// </summary>
        /// <param name="symbol"></param>
        /// <param name="contract_type"></param>
        /// <returns></returns>
        public TickerModel ticker(string symbol, string contract_type)
        {
            try
            {
                TickerModel model = new TickerModel();
                // Two separate requests are needed: the ticker reply supplies last, high and low,
                // while the best bid and ask with their amounts come from a one-level depth reply.
                var tickerReply = swap_restapi.getTicker(symbol);
                var depthReply = swap_restapi.getDepth(symbol, "1");

                // An empty reply from either request means no model at all rather than a
                // half-filled one.
                if (tickerReply == "" || depthReply == "")
                {
                    return null;
                }
                dynamic ticker = DynamicJson.Parse(tickerReply);
                dynamic depth = DynamicJson.Parse(depthReply);

                // A "code" property in either reply is treated as an error object from the
                // exchange.
                if (ticker.IsDefined("code") || depth.IsDefined("code"))
                {
                    return null;
                }

                // Each depth row is [price, amount], so [0][0] is the best price and [0][1] its
                // amount. An empty bids or asks array throws here and is caught, returning null.
                model.buy = StrHelper.ToDouble(depth.bids[0][0].ToString());//买一价
                model.sell = StrHelper.ToDouble(depth.asks[0][0].ToString());//卖一价
                model.last = Convert.ToDouble(ticker.last.ToString());//最新成交价
                model.buy_amount = StrHelper.ToDouble(depth.bids[0][1].ToString());//买一量
                model.sell_amount = StrHelper.ToDouble(depth.asks[0][1].ToString());//卖一量
                model.high = Convert.ToDouble(ticker.high_24h.ToString());//最高价
                model.low = Convert.ToDouble(ticker.low_24h.ToString());//最低价
                return model;
            }
            catch (Exception ex)
            {
                log.Error("okexswap_restapi_ticker:" + ex.Message);
                return null;
            }

        }



        /// <summary>
        /// 获取合约市场深度
        /// </summary>
        /// <param name="symbol">btc_usd:比特币,ltc_usd:莱特币</param>
        /// <param name="site">site 深度档位，最大200档，合并1档</param>
        /// <param name="contract_type">合约类型: this_week:当周 next_week:下周 quarter:季度</param>
        /// <returns></returns>
        public DepthModel depth(String symbol, String site, String contract_type)
        {
            try
            {
                // site is passed as the depth level count, so the returned lists hold at most that
                // many rows per side.
                string res = swap_restapi.getDepth(symbol, site);
                if (res == "")
                    return null;

                // Error replies are recognised by a top-level "code" property, in the same way as
                // in ticker.
                JObject jobj = JObject.Parse(res);
                //判断是否有错误代码
                if (jobj.Property("code") != null)
                {
                    return null;
                }
                DepthModel model = new DepthModel();
                List<bidsmodel> bids = new List<bidsmodel>();
                // Only the first two elements of each row (price, amount) are read. Any further
                // columns in a row are ignored.
                foreach (JToken j in jobj["bids"])
                {
                    bids.Add(new bidsmodel() { price = Convert.ToDecimal(j[0].ToString()), amount = Convert.ToDecimal(j[1].ToString()) });
                }
                model.bids = bids;
                List<bidsmodel> asks = new List<bidsmodel>();
                foreach (JToken j in jobj["asks"])
                {
                    asks.Add(new bidsmodel() { price = Convert.ToDecimal(j[0].ToString()), amount = Convert.ToDecimal(j[1].ToString()) });
                }
                model.asks = asks;
                return model;
            }
            catch (Exception ex)
            {
                log.Error("okexswap_restapi_getDepth:" + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// 进行交易
        /// </summary>
        /// <param name="symbol">btc_usd:比特币,ltc_usd:莱特币</param>
        /// <param name="contract_type">合约类型: this_week:当周 next_week:下周 quarter:季度</param>
        /// <param name="type"> 1:开多　2:开空　3:平多　4:平空</param>
        /// <param name="price">委托价格</param>
        /// <param name="amount">委托数量</param>
        /// <param name="match_price">是否为对手价 :0:不是 1:是 当取值为1时,price无效</param>
        /// <param name="lever_rate">杠杆倍数 value:10或20 默认10</param>
        /// <returns></returns>
        public TradeModel trade(String symbol, String contract_type, String type, String price, String amount, String match_price, String lever_rate)
        {
            log.Info("OkexSwap下单参数:" + symbol + "|" + type + "|" + price + "|" + amount + "|" + match_price);

            // status "0" means accepted and data then holds the exchange order id. status "-1"
            // covers both a rejected order and any exception.
            TradeModel result = new TradeModel();
            try
            {
                // Order size is rounded up to a whole number, so "2.3" becomes "3" and "5" stays
                // "5".
                amount = Math.Ceiling(amount.ToDecimal()).ToString();
                // The argument order here (type, symbol, match_price, price, amount) is what
                // newOrders receives; keep it aligned with that method's parameters.
                string res = swap_restapi.newOrders(type, symbol, match_price, price, amount);
                log.Info("OkexSwap下单:" + res);

                JObject o = JObject.Parse(res);
                // If the reply has no error_code key the indexer yields null and ToString throws,
                // which the catch turns into status "-1".
                if (o["error_code"].ToString() == "0")
                {
                    result.status = "0";
                    result.data = o["order_id"].ToString();
                    return result;
                }
                else
                {
                    result.status = "-1";
                    return result;
                }
            }
            catch (Exception ex)
            {
                log.Debug("OkexSwap下单:" + ex.Message);
                result.status = "-1";
                return result;
            }
        }

        /// <summary>
        /// 撤单
        /// </summary>
        /// <param name="symbol">btc_usd:比特币{okexswap用做instrument_id}</param>
        /// <param name="contract_type">合约类型: this_week:当周 next_week:下周 quarter:季度</param>
        /// <param name="orderid">订单ID</param>
        /// <returns></returns>
        public CancelOrderModel cancel_order(String symbol, String contract_type, String orderid)
        {
            CancelOrderModel model = new CancelOrderModel();
            try
            {
                // symbol is used as the swap instrument id for the cancel request.
                string res = swap_restapi.cancel(symbol, orderid);
                log.Info("撤销订单 swap:" + res);
                dynamic json = DynamicJson.Parse(res);
                // Success needs both result "true" and no error_code; otherwise the exchange's
                // code and message are copied into status and data.
                if (json.result.ToString() == "true" && !json.IsDefined("error_code"))
                {
                    model.status = "0";
                    model.data = orderid;
                    return model;
                }
                else
                {
                    model.status = json.error_code.ToString();
                    model.data = json.error_message.ToString();
                    return model;
                }
            }
            catch (Exception ex)
            {
                log.Debug("swap_restapi_cancel_order" + ex.Message);
                // On an exception, status is "-1" and data carries the exception text instead of
                // an exchange message.
                model.status = "-1";
                model.data = ex.Message;
                return model;
            }
        }

        /// <summary>
        /// 获取用户订单信息
        /// </summary>
        /// <param name="symbol"></param>
        /// <param name="contract_type"></param>
        /// <param name="orderid"></param>
        /// <returns></returns>
        public OrderInfoModel orderinfo(String symbol, String contract_type, String orderid)
        {
            try
            {
                // The raw reply is parsed before any check, so an empty or malformed reply throws
                // and returns null through the catch.
                dynamic json = DynamicJson.Parse(swap_restapi.getOrder(orderid, symbol));
                log.Info("获取Okexswap_orderinfo:" + json);

                OrderInfoModel model = new OrderInfoModel();

                // A "code" property marks an error reply. It is only logged and control falls
                // through to return null.
                if (json.IsDefined("code"))
                {
                    log.Debug("swap_restapi_orderinfo" + json.ToString());
                }
                else
                {
                    model.avg_price = json.price_avg.ToString();//平均成交价格
                    model.price = json.price.ToString();//委托价格
                    // The per-field comments record how the exchange values are mapped. The status
                    // codes are copied through as strings without translation.
                    model.status = json.status.ToString();//0:未成交 1:部分成交 2:完全成交 -1:撤单
                    model.amount = json.size.ToString();//委托数量
                    model.type = json.type.ToString();//委托类型
                    model.unit_amount = json.contract_val.ToString();//合约面值
                    // The order reply carries no leverage field, so lever_rate is always an empty
                    // string here.
                    model.lever_rate = "";//杠杆倍数
                    model.deal_amount = json.filled_qty.ToString();//成交数量
                    model.fill_fees = json.fee.ToString();//手续费
                    model.contract_name = json.instrument_id.ToString();//合约名称
                    model.order_id = json.order_id.ToString();//订单ID
                    return model;
                }
                // Reached only on the error-reply branch.
                return null;
            }
            catch (Exception ex)
            {
                log.Debug("swap_restapi_orderinfo" + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// 获取d当前市场的k线列表
        /// </summary>
        /// <param name="symbol">btc_usd:比特币</param>
        /// <param name="contract_type">合约类型: this_week:当周 next_week:下周 quarter:季度</param>
        /// <param name="period">1min,3min,5min,15min(s),30min(s),60min(s),1day,3day,1week,4hour 等</param>
        /// <param name="limit">指定获取数据的指定区间（从当前开始倒数）</param>
        /// <returns></returns>
        public List<KlineInfo> get_lineinfo(String symbol, String contract_type, String period, String limit)
        {
            // Periods are converted to seconds for the candle request. Anything not listed,
            // such as 3day, which has no granularity of its own, falls back to 60 seconds.
            // "1day" maps to 86400.
            switch (period)
            {
                case "1min":
                    period = "60";
                    break;
                case "3min":
                    period = "180";
                    break;
                case "5min":
                    period = "300";
                    break;
                case "15min":
                    period = "900";
                    break;
                case "30min":
                    period = "1800";
                    break;
                case "60min":
                    period = "3600";
                    break;
                case "4hour":
                    period = "14400";
                    break;
                case "1week":
                    period = "604800";
                    break;
                case "1day":
                    period = "86400";
                    break;
                default:
                    period = "60";
                    break;
            }

            // Success returns this list, oldest candle first. An empty reply, an error reply or
            // any exception returns null instead.
            List<KlineInfo> list = new List<KlineInfo>();
            try
            {
                string res = swap_restapi.getCandles(symbol, period, "", "");
                if (res == "")
                {
                    return null;
                }
                dynamic json = DynamicJson.Parse(res);
                // An error arrives as an object with error_code, so it is checked on the dynamic
                // parse before the reply is re-parsed as an array.
                if (json.IsDefined("error_code"))
                {
                    log.Error("swap_restapi_lineinfo:" + res);
                    return null;
                }

                // If the reply is an object without error_code, JArray.Parse throws and the catch
                // returns null.
                JArray rows = Newtonsoft.Json.Linq.JArray.Parse(res);

                var candles = new List<SimpleCandle>();
                foreach (JToken j in rows)
                {
                    // Candle times are UTC and turned into local time, which ConvertDateTimeLong
                    // expects. Index 5 is the volume in contracts, index 6 in the currency.
                    candles.Add(new SimpleCandle() { timeStamp = ((DateTime)j[0]).ToLocalTime(), open = j[1].ToString().ToDecimal(), high = j[2].ToString().ToDecimal(), low = j[3].ToString().ToDecimal(), close = j[4].ToString().ToDecimal(), vol = j[5].ToString().ToDecimal(), amount = j[6].ToString().ToDecimal() });
                }
                // Sorting ascending by time makes the returned order independent of the order in
                // the reply.
                candles = candles.OrderBy(s => s.timeStamp).ToList();
                foreach (SimpleCandle candle in candles)
                {
                    // The id is milliseconds since the epoch as computed by ConvertDateTimeLong,
                    // taken from the local timestamp.
                    list.Add(new KlineInfo() { id = ConvertDateTimeLong(candle.timeStamp).ToString(), open = candle.open, high = candle.high, low = candle.low, close = candle.close, vol = candle.vol, amount = candle.amount });
                }

                return list;
            }
            catch (Exception ex)
            {
                log.Error("swap_restapi_lineinfo:" + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// 获取帐户对应交易货币的余额
        /// </summary>
        /// <param name="symbol"></param>
        /// <returns></returns>
        public List<BalanceInfo> get_balance(string symbol)
        {
            // On success the list holds exactly one entry built from the "info" object.
            List<BalanceInfo> list = new List<BalanceInfo>();
            try
            {
                string res = swap_restapi.getAccount(symbol);
                log.Info("okexswap_balance:" + res);

                JObject json = JObject.Parse(res);
                // A reply without "info" is logged in full and treated as failure.
                if (json.Property("info") == null)
                {
                    log.Error("okexswap_balance:" + res);
                    return null;
                }

                BalanceInfo balance = new BalanceInfo();

                balance.symbol = json["info"]["instrument_id"].ToString();
                var balance_str = json["info"]["total_avail_balance"].ToString();//账户余额
                // An empty total_avail_balance becomes 0; "12.5" becomes 12.5. The other fields
                // have no such guard, so an empty value there goes to ToDecimal as is.
                balance.balance = (balance_str == "") ? 0 : balance_str.ToDecimal();//账户余额
                balance.frozen = json["info"]["margin_frozen"].ToString().ToDecimal();//冻结资金
                balance.profit = json["info"]["realized_pnl"].ToString().ToDecimal();//已实现盈余
                balance.unprofit = json["info"]["unrealized_pnl"].ToString().ToDecimal();//未实现盈余
                list.Add(balance);

                return list;
            }
            catch (Exception ex)
            {
                log.Error("okexswap_balance:" + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// 持仓获取
        /// </summary>
        /// <param name="symbol"></param>
        /// <param name="contract_type"></param>
        /// <returns></returns>
        public string future_position(string symbol, string contract_type)
        {
            // Returns the exchange reply string unparsed; callers do their own JSON handling and
            // error detection.
            return swap_restapi.getPosition(symbol);
        }

        /// <summary>
        /// One v3 endpoint serves both margin modes, so this is the same reply as future_position.
        /// </summary>
        public string future_position_4fix(string symbol, string contract_type)
        {
            return future_position(symbol, contract_type);
        }

        /// <summary>
        /// 永续合约列表: the instruments whose underlying index is the symbol's currency
        /// </summary>
        public List<future_hold_amount> future_hold_amounts(string symbol)
        {
            List<future_hold_amount> lst = new List<future_hold_amount>();
            try
            {
                // "btc_usd" is reduced to "btc". A symbol with no underscore, or one starting with
                // it (IndexOf returns 0), is used unchanged.
                if (symbol.IndexOf("_") > 0)
                {
                    symbol = symbol.Split('_')[0];
                }
                // The full product list is fetched on each call and filtered locally.
                JArray products = JArray.Parse(swap_restapi.getProducts());
                foreach (JToken product in products)
                {
                    // Matching is case-sensitive against the upper-cased symbol, so "btc" selects
                    // products whose underlying_index is "BTC".
                    if (product["underlying_index"].ToString() == symbol.ToUpper())
                    {
                        // The instrument id serves as both contract_type and contract_name, since
                        // swaps have no separate contract type.
                        lst.Add(new future_hold_amount() { contract_type = product["instrument_id"].ToString(), contract_name = product["instrument_id"].ToString() });
                    }
                }
                return lst;
            }
            catch (Exception ex)
            {
                log.Error("swap_hold_amount:" + ex.Message);
                // Unlike the other methods this returns the list, not null, so a failure part-way
                // through yields only the products matched so far.
                return lst;
            }
        }

        /// <summary>
        /// startTime is the 1970-01-01 epoch shifted into the machine's local zone. Subtracting it
        /// from a local timestamp gives milliseconds since the epoch, so a local time one minute
        /// past that shifted epoch returns 60000. The fractional part of the millisecond difference
        /// is truncated by the long cast.
        /// </summary>
        public long ConvertDateTimeLong(DateTime time)
        {
            DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)); // 当地时区
            long timeStamp = (long)(time - startTime).TotalMilliseconds; // 相差毫秒数
            return timeStamp;
        }
        /// <summary>
        /// Field initialisers run before any constructor body, so the logger is ready for every
        /// method even though it is declared last.
        /// </summary>
        private NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

    }
}
