/*
 * Fetches one futures order by its id and contract type through futuresapi, logs the raw JSON
 * reply, and copies its fields as strings onto a new OrderInfoModel. A reply that carries a "code"
 * key, or any exception while fetching or parsing, is logged at debug level and yields null, so
 * callers must check for null.
 */
using System;
using PrileDor.Component.Tools;
using PrileDor.Future.ServerRestapi.Entity;

namespace PrileDor.Future.ServerRestapi
{
    public partial class FutureOkerV3Restapi : IRestApi
    { 
         
        public OrderInfoModel orderinfo(string symbol, string contract_type, string orderid)
        {  
            
                try
                {
                    var orderInfoJson = futuresapi.getOrder(orderid, contract_type);

                    log.Info("获取OkexFutures_orderinfo:" + orderInfoJson);

                    var result = new OrderInfoModel();
                    // The reply is parsed as dynamic, so each field below is resolved by its JSON
                    // name only at run time.
                    dynamic order = DynamicJson.Parse(orderInfoJson);

                    // A reply with a "code" key is taken as an error; only replies without it are
                    // mapped.
                    if (!order.IsDefined("code"))
                    {
                        result.amount = order.size.ToString();

                        result.order_id = order.order_id.ToString();

                        result.contract_name = order.instrument_id.ToString();


                        result.price = order.price.ToString();
                        result.avg_price = order.price_avg.ToString();
                        result.unit_amount = order.contract_val.ToString();
                        result.lever_rate = order.leverage.ToString(); //倍率
                        result.deal_amount = order.filled_qty.ToString(); //成交数量

                        result.fill_fees = order.fee.ToString();
                        result.status = order.status.ToString();
                        result.type = order.type.ToString();

                        return result;
                    }

                    log.Debug("futuresapi_orderinfo" + orderInfoJson);

                    return null;

                }
                catch (Exception ex)
                {
                    // Only the exception message is logged, not its stack trace.
                    log.Debug("futuresapi_orderinfo"+ex.Message);

                    return null;
                }

        }
        
 


    }
}
