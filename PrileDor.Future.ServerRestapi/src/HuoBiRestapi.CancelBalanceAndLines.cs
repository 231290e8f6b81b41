/*
 * Wraps three huobiapi calls in the IRestApi shape: cancelling a contract order, reading the
 * margin account for one symbol, and reading candles. Each method sends its request, logs or
 * checks the raw reply, parses it as JSON and copies fields into the program's own models.
 * Failures never escape as exceptions. cancel_order reports them through a status code and
 * message, while get_balance and get_lineinfo return null, so callers must check for null before
 * using the list.
 */
using System;
using System.Collections.Generic;
using PrileDor.Future.ServerRestapi.Entity;
using NLog;
using PrileDor.Future.ServerRestapi.Restapi.HuoBi;
using Newtonsoft.Json.Linq;
using PrileDor.Component.Tools;
using PrileDor.Future.ServerRestapi.Common;
namespace PrileDor.Future.ServerRestapi
{
    public partial class HuoBiRestapi : IRestApi
    {
        /// <summary>
        /// 撤销订单
        /// </summary>
        /// <param name="symbol">btc_usd  ltc_usd etc_usd bch_usd btg_usd  eos_usd xrp_usd eth_usd</param>
        /// <param name="contract_type">当周 "this_week" 次周"next_week" 季度 "quarter"</param>
        /// <param name="orderid">订单ID orderid </param>
        /// <returns>状态0表示撤销成功 data订单ID或错误信息</returns>
        public CancelOrderModel cancel_order(string symbol, string contract_type, string orderid)
        {
            // The same model comes back on every path: status "0" with the order id on success,
            // the exchange's error code and message on refusal, or "-1" with the exception text.
            CancelOrderModel model = new CancelOrderModel();
            try
            {
                // The symbol is upper-cased before sending, so "btc_usd" goes out as "BTC_USD".
                dynamic json = DynamicJson.Parse(huobiapi.contract_cancel(orderid, symbol.ToUpper()));
                log.Info("撤销订单huobiCancel_Order:"+ json.ToString());
                // An "ok" reply still lists the orders it could not cancel in data.errors.
                if (json.status.ToString() == "ok" && ((object[])json.data.errors).Length == 0)
                {
                    model.status = "0";
                    model.data = orderid;
                    return model;
                }
                else
                {
                    // Only the first listed error is reported, even when several orders failed. If
                    // the status is not "ok" and the reply has no data.errors, this access throws
                    // and the catch below answers instead.
                    model.status = json.data.errors[0].err_code.ToString();
                    model.data = json.data.errors[0].err_msg.ToString();
                    return model;
                }
            }
            catch (Exception ex)
            {
                log.Debug("huobi_cancel_order" + ex.Message);
                // "-1" tells an exception here apart from an error code sent by the exchange.
                model.status = "-1";
                model.data = ex.Message;
                return model;
            }

        }
        /// <summary>
        /// 获取账户余额
        /// </summary>
        /// <param name="symbol">btc_usd  ltc_usd etc_usd bch_usd btg_usd  eos_usd xrp_usd eth_usd</param>
        /// <returns>balances</returns>
        public List<BalanceInfo> get_balance(string symbol)
        {
            
            List<BalanceInfo> balances = new List<BalanceInfo>();
            try
            {
                // The request is sent with an empty argument, and the symbol filter is applied
                // locally in the loop below.
                string jsonstr = huobiapi.contract_account_info("");
                log.Info("huobi_balance:" + jsonstr);
                JObject jo = JObject.Parse(jsonstr);
                // A reply that carries an "err-code" property means failure, whatever its other
                // fields say.
                if (jo.Property("err-code") != null)
                {
                    log.Error("huobi_balance:" + jsonstr);
                    return null;
                }
                else
                {
                    if (jo["status"].ToString() == "ok")
                    {
                        foreach (JToken ja in jo["data"])
                        {
                                BalanceInfo account = new BalanceInfo();
                                // The comparison is exact and case-sensitive, so "BTC" does not
                                // match "btc". The break keeps at most one entry.
                                if (ja["symbol"].ToString() == symbol)
                                {
                                    account.symbol = ja["symbol"].ToString();
                                    account.balance = ja["margin_balance"].ToString().ToDecimal();
                                    account.frozen = ja["margin_frozen"].ToString().ToDecimal();
                                    account.profit = ja["profit_real"].ToString().ToDecimal();
                                    account.unprofit = ja["profit_unreal"].ToString().ToDecimal();
                                    balances.Add(account);
                                    break;
                                }
                            
                        }
                        // An empty list means the reply was fine but held no matching symbol. Null
                        // means the request failed.
                        return balances;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("huobi_balance:" + ex.Message);
                return null;
            }

        }

        /// <summary>
        /// 获取K线数据
        /// </summary>
        public List<KlineInfo> get_lineinfo(string symbol, string contract_type, string period, string limit)
        {  
            try
            {
                // "_CW" is the fallback for an empty or unknown contract_type. For example, symbol
                // "btc" with "quarter" becomes "btc_CQ", which is sent as "BTC_CQ".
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

                // Weekly and yearly periods are both replaced by monthly candles, so the caller
                // gets a different granularity than it asked for.
                if (period == "1week" || period == "1year")
                    period = "1mon";
                List<KlineInfo> klineinfo = new List<KlineInfo>();
                // The exchange takes the market name in upper case, as ticker and depth send it.
                string jsonstr = huobiapi.kline(market.ToUpper(), period, limit);
                // An empty reply returns null without writing any log entry.
                if (jsonstr == "")
                    return null;
                dynamic json = DynamicJson.Parse(jsonstr);
                if (json.IsDefined("err-code"))
                {
                    log.Error("huobi_get_lineinfo:" + jsonstr);
                    return null;
                }
                // The reply is parsed a second time, as a JObject, to walk the data array.
                JObject jo = JObject.Parse(jsonstr);
                foreach (JToken ja in jo["data"])
                {
                    // Appending "000" to the id as text multiplies it by 1000, so 1500000000
                    // becomes "1500000000000".
                    klineinfo.Add(new KlineInfo() { id = ja["id"].ToString() + "000", open = ja["open"].ToString().ToDecimal(), high = ja["high"].ToString().ToDecimal(), low = ja["low"].ToString().ToDecimal(), close = ja["close"].ToString().ToDecimal(), vol = ja["vol"].ToString().ToDecimal(), amount = ja["amount"].ToString().ToDecimal() });
                }
                // Candles keep the order in which the reply lists them.
                return klineinfo;
            }
            catch (Exception ex)
            {
                log.Error("huobi_get_lineinfo:" + ex.Message);
                return null;
            }
        }
    }
}
