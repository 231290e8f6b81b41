using PrileDor.Component.Tools;
using PrileDor.Future.ServerRestapi.Common;
using PrileDor.Future.ServerRestapi.Entity;
using PrileDor.Future.ServerRestapi.Restapi.OKEx;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;


namespace PrileDor.Future.ServerRestapi
{
    public partial class FutureOkerV3Restapi : IRestApi
    {
        /// <summary>
        /// The symbol argument is not passed on; only the contract type and order id reach the
        /// exchange.
        /// </summary>
        public CancelOrderModel cancel_order(string symbol, string contract_type, string orderid)
        {
            CancelOrderModel model = new CancelOrderModel();
            try
            {
                string reply = futuresapi.cancel(contract_type, orderid);
                log.Info("撤销订单 Futures:" + reply);
                dynamic obj = DynamicJson.Parse(reply);
                // Treated as cancelled only when "result" reads true in any letter case; a false
                // result is a failure whether or not the reply carries "error_code".
                if (obj.result.ToString().ToLower() == "true")
                {
                    // Status "0" means success, and the data field echoes the order id that was
                    // asked for.
                    model.status = "0";
                    model.data = orderid;
                    return model;
                }
                model.status = obj.error_code.ToString();
                model.data = obj.error_message.ToString();
                return model;
            }
            catch (Exception ex)
            {
                log.Debug("Futures_restapi_cancel_order" + ex.Message);
                // Status "-1" marks a local failure such as a network or parse exception, set
                // apart from error codes sent by the exchange.
                model.status = "-1";
                model.data = ex.Message;
                return model;
            }
        }

        public List<KlineInfo> get_lineinfo(string symbol, string contract_type, string period, string limit)
        {
            try
            {

                // Maps the program's period names to a candle length in seconds, e.g. "5min"
                // becomes "300"; any unlisted name, such as 3day, which has no granularity of its
                // own, falls back to one-minute candles rather than failing.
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
                string lineinfo = futuresapi.getCandles(contract_type, period, "", "");
                log.Debug("klin:" + lineinfo);
                // An empty reply and an error reply both yield null, not an empty list, so callers
                // must check for null.
                if (lineinfo == "")
                {
                    return null;
                }
                dynamic resp = DynamicJson.Parse(lineinfo);
                if (resp.IsDefined("error_code"))
                {
                    log.Error("swap_restapi_lineinfo:" + lineinfo);
                    return null;
                }

                var respobj = JArray.Parse(lineinfo);
                List<KlineInfo> list = new List<KlineInfo>();
                // Rows are ordered by their first field, compared as JSON tokens, so the list
                // comes back oldest first when that field is a time value; each row is read
                // positionally as open, high, low, close, volume, currency volume.
                foreach (var item in respobj.OrderBy(s => s[0]))
                {
                    list.Add(new KlineInfo
                    {
                        id = item[0].ToString(),
                        open = item[1].ToString().ToDecimal(),
                        high = item[2].ToString().ToDecimal(),
                        low = item[3].ToString().ToDecimal(),
                        close = item[4].ToString().ToDecimal(),
                        vol = item[5].ToString().ToDecimal(),
                        amount = item[6].ToString().ToDecimal()
                    });
                }
                return list;
            }
            catch (Exception ex)
            {
                log.Error("Futures_restapi_lineinfo:" + ex.Message);
                return null;
            }
        }
    }
}
