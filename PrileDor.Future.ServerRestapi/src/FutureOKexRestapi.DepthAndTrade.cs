/*
 * Reads the futures order book and places futures orders through request wrappers, turning their
 * JSON replies into DepthModel and TradeModel objects. Both methods send through the shared
 * getRequest and postRequest objects and write to the shared log. Failures come back as values
 * rather than exceptions: depth returns null, and trade returns a model with status "-1".
 */
using PrileDor.Future.ServerRestapi.Entity;
using PrileDor.Future.ServerRestapi.Restapi.OKEx;
using PrileDor.Component.Tools;
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using System.Diagnostics;
using NLog;

namespace PrileDor.Future.ServerRestapi
{
    public partial class FutureOKexRestapi : IRestApi
    {
        /// <summary>
        /// The symbol is lowercased before the request is sent, but the other arguments are passed
        /// as given.
        /// </summary>
        public DepthModel depth(string symbol,string site,string contract_type)
        {
            try
            {
                string data = getRequest.future_depth(symbol.ToLower(), contract_type, site);
                JObject jsonBack = JObject.Parse(data);
                DepthModel model = new DepthModel();
                // A reply that carries error_code still returns a model, but its bids and asks are
                // left unset, so callers can get a model with null lists.
                if (jsonBack.Property("error_code") == null)
                {
                    List<bidsmodel> bids = new List<bidsmodel>();
                    foreach (var value in jsonBack["bids"])
                    {
                        // Each level is a two-element array, [price, amount]; going through
                        // ToString keeps the decimal from being built from a double, and ToDecimal
                        // reads the exponent form that small numbers take, such as 1E-05.
                        bids.Add(new bidsmodel() { price = value[0].ToString().ToDecimal(), amount = value[1].ToString().ToDecimal() });
                    }
                    model.bids = bids;

                    // Asks reuse bidsmodel because each ask level has the same [price, amount]
                    // shape as a bid level.
                    List<bidsmodel> asks = new List<bidsmodel>();
                    foreach (var value in jsonBack["asks"])
                    {
                        asks.Add(new bidsmodel() { price = value[0].ToString().ToDecimal(), amount = value[1].ToString().ToDecimal() });
                    }
                    model.asks = asks;
                }
                return model;
            }
            catch (Exception ex)
            {
                log.Error("okex_depth:"+ex.Message);
                // Any parse or request failure ends here, so callers must handle null as well as a
                // model with empty sides.
                return null;
            }
        }
        /// <summary>
        /// 期货交易
        /// </summary>
        /// <param name="symbol">btc usd|ltc usd....</param>
        /// <param name="contract_type">合约类型:this_week:当周 next_week:下周</param>
        /// <param name="type">1:开多2:开空3:平多4:平空</param>
        /// <param name="price">每张合约的价格</param>
        /// <param name="amount">委托数量</param>
        /// <param name="match_price">是否为对手价 0:不是 1:是 ,当取值为1时,price无效</param>
        /// <param name="lever_rate">杠杆倍数，未指定时为10</param>
        /// <returns></returns>
        public TradeModel trade(string symbol, string contract_type, string type, string price,string amount, string match_price,string lever_rate)
        {
            log.Info("okex下单参数:" + symbol + "|" + type + "|" + price + "|" + amount);
            // The model is created before the try so the catch block can still return it with a
            // failure status.
            TradeModel model = new TradeModel();
            try
            {
                // A null or empty lever_rate becomes "10" before the order is posted.
                if (string.IsNullOrEmpty(lever_rate))
                {
                    lever_rate = "10";
                }
                string data = postRequest.future_trade(symbol, contract_type, price, amount, type, match_price, lever_rate);
                dynamic resData = DynamicJson.Parse(data);
                log.Info("okex下单:" + resData.ToString());
                // On a reply with error_code, status is "-1" and data holds the error code as
                // text.
                if (resData.IsDefined("error_code"))
                {
                    model.status = "-1";
                    model.data =resData.error_code.ToString();
                    return model;
                }
                // If result is false and there is no error_code, status is "-1" and data is left
                // unset.
                if(resData.result)
                {
                    model.status = "0";
                    // On success the reply is parsed a second time with JObject to read order_id,
                    // which becomes data with status "0".
                    JObject jsonBack = JObject.Parse(data);
                    model.data = jsonBack["order_id"].ToString();
                    return model;
                }
                model.status = "-1";
                return model;
            }
            catch (Exception ex)
            {
                log.Debug("okextrade:"+ex.Message);
                model.status = "-1";
                return model;
            }
        }
    }
}
