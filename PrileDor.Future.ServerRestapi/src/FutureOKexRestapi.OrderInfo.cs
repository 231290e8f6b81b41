/*
 * Requests one futures order's details through postRequest, parses the JSON reply dynamically, and
 * copies the first returned order's fields into an OrderInfoModel as strings. It returns null for
 * an error reply, a false result, an empty orders list or any exception, and logs each of these at
 * debug level except the empty list.
 */
using System;
using PrileDor.Future.ServerRestapi.Entity;
using PrileDor.Component.Tools;

namespace PrileDor.Future.ServerRestapi
{
    public partial class FutureOKexRestapi : IRestApi
    {
        public OrderInfoModel orderinfo(string symbol, string contract_type, string orderid)
        {
            try
            {
                log.Info("获取okex_orderinfo请求参数symbol:" + symbol + ",contract_type:" + contract_type + ",orderid:" + orderid);
                dynamic res = DynamicJson.Parse(postRequest.future_orders_info(symbol, contract_type, orderid));
                log.Info("获取okex_orderinfo:" + res.ToString());
                OrderInfoModel order = new OrderInfoModel();
                // A reply carrying error_code counts as failed, so it is checked before result is
                // read.
                if(!res.IsDefined("error_code"))
                {
                    if (res.result)
                    {
                        // Only the first order is mapped, and any further entries are ignored.
                        object[] ord = (object[])res.orders;
                        if (ord.Length != 0)
                        {
                            order.amount = res.orders[0].amount.ToString();
                            order.order_id = res.orders[0].order_id.ToString();
                            order.contract_name = res.orders[0].contract_name.ToString();
                            order.price = res.orders[0].price.ToString();
                            // The reply's price_avg and fee fields feed avg_price and fill_fees.
                            order.avg_price = res.orders[0].price_avg.ToString();
                            order.unit_amount = res.orders[0].unit_amount.ToString();
                            order.lever_rate = res.orders[0].lever_rate.ToString();
                            order.deal_amount = res.orders[0].deal_amount.ToString();
                            order.fill_fees = res.orders[0].fee.ToString();
                            order.status = res.orders[0].status.ToString();
                            order.type = res.orders[0].type.ToString();
                            return order;
                        }
                    }
                    else
                    {
                        log.Debug("okex_orderinfo" + res.ToString());
                    }
                }
                else
                {
                    log.Debug("okex_orderinfo" + res.ToString());
                }
                // Reached without logging when result is true but orders is empty.
                return null;
            }
            catch(Exception ex)
            {
                // Parse failures, missing fields or failed casts all end here, and callers get the
                // same null as for a missing order.
                log.Debug("okex_orderinfo" + ex.Message);
                return null;
            }
        }
    }
}
