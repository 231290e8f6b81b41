/*
 * Fetches one contract order from the huobiapi client and turns its JSON reply into an
 * OrderInfoModel whose fields are all strings. The reply is parsed dynamically, and only the first
 * element of its data array is read. The exchange's status code and its direction/offset pair are
 * remapped to this program's own codes. Any reply whose status is not "ok", and any exception,
 * gives null after a debug log, so callers must check for null.
 */
using Autofac;
using PrileDor.Component.Tools;
using PrileDor.Future.ServerRestapi.Entity;
using Newtonsoft.Json;
using NLog;
using RestSharp;
using System;
using System.Security.Cryptography;

namespace PrileDor.Future.ServerRestapi
{
    public partial class HuoBiRestapi : IRestApi
    {
        public OrderInfoModel orderinfo(string symbol, string contract_type, string orderid)
        {
            try
            {
                // The symbol is upper-cased before the request; a null symbol throws here and ends
                // in the catch, so the method returns null.
                var obj = DynamicJson.Parse(huobiapi.contract_order_info(orderid, symbol.ToUpper()));
                log.Info("获取huobi_orderinfo:" + obj.ToString());
                OrderInfoModel orderinfo = new OrderInfoModel();
                // Only the exact string "ok" counts as success; the raw reply was already logged
                // at info level above.
                if (obj.status.ToString() == "ok")
                {
                    orderinfo.amount = obj.data[0].volume.ToString();
                    orderinfo.order_id = obj.data[0].order_id.ToString();
                    orderinfo.contract_name = obj.data[0].contract_code.ToString();
                    orderinfo.price = obj.data[0].price.ToString();
                    // A missing trade_avg_price becomes "0" rather than staying unset.
                    if (obj.data[0].trade_avg_price != null)
                    {
                        orderinfo.avg_price = obj.data[0].trade_avg_price.ToString();
                    }
                    else
                    {
                        orderinfo.avg_price = "0";
                    }
                    orderinfo.unit_amount = "0";
                    orderinfo.lever_rate = obj.data[0].lever_rate.ToString();
                    orderinfo.deal_amount = obj.data[0].trade_volume.ToString();
                    orderinfo.fill_fees = obj.data[0].fee.ToString();
                    // Status codes are compared as strings: 3→"0", 4→"1", 6→"2", 7→"-1", 11→"3";
                    // any other code, for example 5, gives "5".
                    switch (obj.data[0].status.ToString())
                    {
                        case "3":
                            orderinfo.status = "0";
                            break;
                        case "4":
                            orderinfo.status = "1";
                            break;
                        case "6":
                            orderinfo.status = "2";
                            break;
                        case "7":
                            orderinfo.status = "-1";
                            break;
                        case "11":
                            orderinfo.status = "3";
                            break;
                        default:
                            orderinfo.status = "5";
                            break;
                    }
                    var direction = obj.data[0].direction.ToString();
                    var offset = obj.data[0].offset.ToString();
                    // Only these four exact direction/offset pairs are mapped; for any other pair
                    // type is not assigned here.
                    if (direction == "buy" && offset == "open")
                    {
                        orderinfo.type = "1";
                    }
                    else if (direction == "sell" && offset == "open")
                    {
                        orderinfo.type = "2";
                    }
                    else if (direction == "sell" && offset == "close")
                    {
                        orderinfo.type = "3";
                    }
                    else if (direction == "buy" && offset == "close")
                    {
                        orderinfo.type = "4";
                    }
                    return orderinfo;
                }
                else
                {
                    log.Debug("huobi_orderinfo" + obj.ToString());
                    return null;
                }
            }
            catch (Exception e)
            {
                // Every exception, whether from the request, the parsing or the field reads, is
                // swallowed and reported to the caller as null.
                log.Debug("huobi_orderinfo" + e.Message);
                return null;
            }
        }
    }
}
