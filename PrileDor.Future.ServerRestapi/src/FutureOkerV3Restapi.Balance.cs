/*
 * Reads the futures account for one symbol through futuresapi.getAccount, parses the JSON reply
 * and maps it to a single BalanceInfo according to the account's margin_mode. Fixed-margin
 * accounts take their frozen margin and profits from the per-contract entries, while crossed
 * accounts take them from the account-level fields. An error reply or any exception yields null
 * instead of a list.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Newtonsoft.Json;
using PrileDor.Component.Tools;
using PrileDor.Future.ServerRestapi.Common;
using System.Reflection;
using System.Web;
using PrileDor.Future.ServerRestapi.Entity;

namespace PrileDor.Future.ServerRestapi
{
    public partial class FutureOkerV3Restapi : IRestApi
    {
        /// <summary>
        /// The result holds at most one entry, and it is empty when margin_mode is neither "fixed"
        /// nor "crossed".
        /// </summary>
        public List<BalanceInfo> get_balance(string symbol)
        {
            List<BalanceInfo> list = new List<BalanceInfo>();
            try
            {
                string balance = futuresapi.getAccount(symbol);

                log.Error("okex_balance:" + balance);
                dynamic res = DynamicJson.Parse(balance);
                //判断请求结果
                if (res.IsDefined("error_code"))
                {
                    log.Error("okex_balance:" + balance);
                    // An error_code reply gives null, not an empty list, so callers must tell the
                    // two apart.
                    return null;
                }
                else
                {
                    
                    if (res.margin_mode.ToString() == "fixed")
                    {
                        var obj = new BalanceInfo();
                        obj.balance = StrHelper.ToDecimal(res.total_avail_balance.ToString());
                        obj.symbol = symbol;
                        // This check skips the loop for a null or empty contracts array, which
                        // leaves frozen, profit and unprofit at their starting values; for
                        // example, unfilled margins of 1.5 and 2 add 3.5 to frozen.
                        if (res.contracts != null && ((object[])res.contracts).Length > 0)
                        {
                            // Frozen margin and profits add up over the contracts; the instrument is
                            // the last one's.
                            foreach (var item in res.contracts)
                            {
                                obj.frozen += StrHelper.ToDecimal(item.margin_for_unfilled.ToString());
                                obj.contract_type = StrHelper.ToString(item.instrument_id.ToString());
                                obj.profit += StrHelper.ToDecimal(item.realized_pnl.ToString());
                                obj.unprofit += StrHelper.ToDecimal(item.unrealized_pnl.ToString());
                            }
                        }
                       
                        list.Add(obj);
                    }
                    else if (res.margin_mode.ToString() == "crossed")
                    {
                        var obj = new BalanceInfo();
                        obj.balance = StrHelper.ToDecimal(res.total_avail_balance.ToString());
                        obj.symbol =  symbol;
                        // In crossed mode, frozen is the account-level margin rather than the
                        // unfilled-order margin, and contract_type is not set.
                        obj.frozen = StrHelper.ToDecimal(res.margin.ToString());
                        obj.profit = StrHelper.ToDecimal(res.realized_pnl.ToString());
                        obj.unprofit = StrHelper.ToDecimal(res.unrealized_pnl.ToString());
                        list.Add(obj);
                    }
                }

                return list;



            }
            catch (Exception ex)
            {
                // A parse failure or a missing field also ends here and returns null.
                log.Error("Futures_balance:" + ex.Message);
                return null;
            }
        }
    }
}
