/*
 * Fetches order-book depth and places futures orders through the shared `futuresapi` client,
 * turning its JSON replies into `DepthModel` and `TradeModel` results. `depth` returns null for
 * any failure. `trade` reports success as status "0" with the order id, and any failure as status
 * "-1". Both methods catch every exception, log it and never rethrow.
 */
using PrileDor.Future.ServerRestapi.Common;
using PrileDor.Future.ServerRestapi.Entity;
using PrileDor.Future.ServerRestapi.Restapi.OKEx;
using Newtonsoft.Json.Linq;
using NLog;
using RestSharp;
using System;
using System.Collections.Generic;

namespace PrileDor.Future.ServerRestapi
{
    public partial class FutureOkerV3Restapi : IRestApi
    {
        /// <summary>
        /// 获取对手价
        /// </summary>
        /// <returns></returns>
        public DepthModel depth(string symbol, string site, string contract_type)
        {
            try
            {
                // Only `contract_type` and `site` are passed to the request. An empty reply means
                // no data, so the method returns null.
                string data = futuresapi.getDepth(contract_type,site);
                if (data == "")
                    return null;
                JObject json_data = JObject.Parse(data);

                // A reply that contains a "code" property is treated as an error, whatever its
                // value.
                if (json_data.Property("code") != null)
                {
                    return null;
                }

                DepthModel result = new DepthModel();
                List<bidsmodel> bids = new List<bidsmodel>();

                // Each entry is an array of price at index 0 and amount at index 1, for example
                // ["100.5","20"] gives price 100.5 and amount 20. If the "bids" key is absent, the
                // loop throws and the catch returns null.
                foreach (JToken jToken in json_data["bids"])
                {
                    bids.Add(new bidsmodel()
                    {
                        price = Convert.ToDecimal(jToken[0].ToString()),
                        amount = Convert.ToDecimal(jToken[1].ToString()),
                    });
                }
                result.bids = bids;

                List<bidsmodel> asks = new List<bidsmodel>();
                // Asks reuse the `bidsmodel` shape and follow the same parsing as bids.
                foreach (JToken jToken in json_data["asks"])
                {
                    asks.Add(new bidsmodel()
                    {
                        price = Convert.ToDecimal(jToken[0].ToString()),
                        amount = Convert.ToDecimal(jToken[1].ToString()),
                    });
                }
                result.asks = asks;

                return result;
            }
            catch (Exception ex)
            {
                // Any parse or conversion failure ends up here, so callers must handle a null
                // result.
                this.log.Error("okexfuturesapi_getDepth:"+ex.Message);
                return null;
            }

        }

 

        /// <summary>
        /// 下单
        /// </summary>
        /// <param name="symbol">交易对</param>
        /// <param name="type">下单类型</param>
        /// <returns></returns>
        public TradeModel trade(string symbol, string contract_type, string type, string price, string amount, string match_price, string lever_rate)
        {
            log.Info("OkexFutures下单参数:" + symbol + "|" + type + "|" + price + "|" + amount + "|" + match_price);
            TradeModel model = new TradeModel();

            try
            {
                // A null or empty leverage falls back to "10".
                if (string.IsNullOrEmpty(lever_rate))
                {
                    lever_rate = "10";
                }
                // The amount is rounded up to a whole number, so "2.3" becomes "3" and "2" stays
                // "2".
                amount = Math.Ceiling(StrHelper.ToDecimal(amount)).ToString();

                string data = futuresapi.newOrders(type, contract_type, match_price, price, amount, lever_rate);
                log.Info("okex下单:"+data);
                JObject json_data = JObject.Parse(data);
                // A "code" property marks a rejection, and its "message" text is returned as
                // `data`.
                if (json_data.Property("code") != null && json_data.Property("code").ToString() != "")
                {
                    model.status = "-1";
                    model.data = json_data["message"].ToString();
                    return model;
                }
                // Success is signalled by `error_code` "0". If that key is missing, the lookup
                // throws and the catch reports "-1".
                if (json_data["error_code"].ToString() == "0")
                {
                    model.status = "0";
                    model.data = json_data["order_id"].ToString();
                    return model;
                }
                else
                {

                    // For a nonzero error code, `data` is left unset.
                    model.status = "-1";
                    return model;
                }
            }
            catch (Exception ex)
            {
                // Failures are logged only at Debug level.
                log.Debug("futuresapi下单:" + ex.Message);
                model.status = "-1";
                return model;
            }
        }



    }
}
