/*
 * Queries the OKEx futures REST API through postRequest to cancel an order and to read account
 * balances, turning the JSON replies into CancelOrderModel and BalanceInfo objects. cancel_order
 * reports the result through status codes in the model and does not throw. get_balance asks for
 * the fixed-margin account data first and asks for the cross-margin format only when that reply's
 * result is false. It returns null for API errors, a false result or any exception, and every raw
 * reply is logged.
 */
using PrileDor.Future.ServerRestapi.Common;
using PrileDor.Future.ServerRestapi.Entity;
using PrileDor.Future.ServerRestapi.Restapi.OKEx;
using System;
using System.Collections.Generic;
using System.Linq;
using PrileDor.Component.Tools;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PrileDor.Future.ServerRestapi
{
    public partial class FutureOKexRestapi : IRestApi
    {
        /// <summary>
        /// Status "0" means the cancel succeeded, and data then holds the order id. Otherwise
        /// status and data both hold the exchange error code. If anything throws, such as a parse
        /// error or a missing field, status is "-1" and data holds the exception message.
        /// </summary>
        public CancelOrderModel cancel_order(string symbol, string contract_type, string orderid)
        {
            CancelOrderModel model = new CancelOrderModel();
            try
            {

                dynamic reply = DynamicJson.Parse(postRequest.future_cancel(symbol, contract_type, orderid));
                log.Info("撤销订单OKExCancel_Order:" + reply.ToString());
                // A cancel counts as successful only when the reply has no error_code and its
                // result is true.
                if (!reply.IsDefined("error_code") && reply.result)
                {
                    model.status = "0";
                    model.data = reply.order_id.ToString();
                    return model;
                }
                else
                {
                    model.status = reply.error_code.ToString();
                    model.data = reply.error_code.ToString();
                    return model;
                }
            }
            catch (Exception e)
            {
                log.Debug("okex_cancel_order"+e.Message);
                model.status = "-1";
                model.data = e.Message;
                return model;
            }
        }
        /// <summary>
        /// The symbol is compared with the upper-cased currency key, so the caller must pass an
        /// upper-case symbol. For example, the key "btc" matches only "BTC".
        /// </summary>
        public List<BalanceInfo> get_balance(string symbol)
        {
            List<BalanceInfo> balanceInfolist = new List<BalanceInfo>();
            try
            {
                string fixedReply = postRequest.future_userinfo_4fix();
                log.Info("okex_balance:"+fixedReply);
                JObject json = JObject.Parse(fixedReply);
                // An error_code returns null at once, without trying the cross-margin request.
                if (json.Property("error_code") != null)
                {
                    log.Error("okex_balance:" + fixedReply);
                    return null;
                }
                // The cast throws if result is missing, which the catch turns into null. A false
                // result falls through to the second request.
                if ((bool)json["result"])
                {
                    // Each child of info is a JProperty whose name is the currency.
                    foreach (JToken sub in json["info"])
                    {
                        string currency = ((JProperty)sub).Name;
                        JToken account = ((JProperty)sub).Value;

                        if (symbol == currency.ToUpper())
                        {
                            BalanceInfo balanceMod = new BalanceInfo();
                            balanceMod.symbol = currency.ToUpper();
                            balanceMod.balance = account["balance"].ToString().ToDecimal();
                            // Only the first contract is read. With no contracts, frozen, profit
                            // and unprofit keep their default values.
                            if (account["contracts"].ToArray().Count() > 0)
                            {
                                balanceMod.frozen = account["contracts"][0]["freeze"].ToString().ToDecimal();
                                balanceMod.profit = account["contracts"][0]["profit"].ToString().ToDecimal();
                                balanceMod.unprofit = account["contracts"][0]["unprofit"].ToString().ToDecimal();

                            }
                            balanceInfolist.Add(balanceMod);
                        }
                    }
                    // This list is empty when no currency matches the symbol.
                    return balanceInfolist;
                }
                string crossedReply = postRequest.future_userinfo();
                log.Info("okex_balance:" + crossedReply);
                json = JObject.Parse(crossedReply);
                // Unlike the first reply, this one is not checked for error_code, so a false
                // result ends in null below.
                if ((bool)json["result"])
                {
                    // The second format keeps only the caller's currency, as the first does. It
                    // has no frozen field, so frozen is reported as zero.
                    foreach (JToken sub in json["info"])
                    {
                        string currency = ((JProperty)sub).Name;
                        if (symbol != currency.ToUpper()) continue;
                        JToken account = ((JProperty)sub).Value;
                        BalanceInfo balanceMod = new BalanceInfo();
                        balanceMod.symbol = currency.ToUpper();
                        balanceMod.balance = account["account_rights"].ToString().ToDecimal();
                        balanceMod.frozen = 0;
                        balanceMod.profit = account["profit_real"].ToString().ToDecimal();
                        balanceMod.unprofit = account["profit_unreal"].ToString().ToDecimal();
                        balanceInfolist.Add(balanceMod);
                     }
                    return balanceInfolist;
                }
                return null;
            }
            catch (Exception ee)
            {
                log.Error("okex_balance:" + ee.Message);
                // Callers must tell null, meaning failure, apart from an empty list, meaning no
                // matching currency.
                return null;
            }
        }

    }
}
