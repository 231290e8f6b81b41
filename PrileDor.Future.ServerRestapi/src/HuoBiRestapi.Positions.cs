/*
 * Implements the position part of the exchange-specific IRestApi by calling one shared
 * HuoBiFutureapi client and shaping its JSON replies. future_hold_amounts asks for contract info
 * once per contract type and keeps the contract code of the first data entry. The position methods
 * either pass the client's reply through or return nothing, and ConvertDateTimeLong turns seconds
 * into milliseconds.
 */
using PrileDor.Component.Tools;
using PrileDor.Future.ServerRestapi.Entity;
using PrileDor.Future.ServerRestapi.Restapi.HuoBi;
using NLog;
using System;
using System.Collections.Generic;

namespace PrileDor.Future.ServerRestapi
{
    public partial class HuoBiRestapi : IRestApi
    {
        Logger log = LogManager.GetCurrentClassLogger();

        HuoBiFutureapi huobiapi = new HuoBiFutureapi("", "");

        public List<future_hold_amount> future_hold_amounts(string symbol)
        {
            var result = new List<future_hold_amount>();
            try
            {
                List<string> contractTypes = new List<string>();
                contractTypes.Add("this_week");
                contractTypes.Add("next_week");
                contractTypes.Add("quarter");

                // Each contract type yields one item, in this order. If a call or parse throws
                // partway, the catch below returns the items built so far, so the list may hold
                // fewer than three.
                foreach (string contractType in contractTypes)
                {
                    future_hold_amount item = new future_hold_amount();
                    var jsonObj = DynamicJson.Parse(huobiapi.contract_contract_info(symbol, contractType));
                    item.contract_type = contractType;
                    item.contract_name = jsonObj["data"][0].contract_code.ToString();
                    result.Add(item);
                }
                return result;
            }
            catch (Exception ex)
            {
                log.Error("huobi_hold_amount:" + ex.Message);
                return result;
            }
        }

        public string future_position_4fix(string symbol, string contract_type)
        {
            // contract_type is not passed on, so the reply is the client's raw string for the
            // whole symbol.
            return huobiapi.contract_position_info(symbol);
        }

        public string future_position(string symbol, string contract_type)
        {
            return "";
        }

        public long ConvertDateTimeLong(long unixTimeStamp)
        {
            DateTime timeStampZero = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            DateTime dt = timeStampZero.AddSeconds(unixTimeStamp);
            // The local epoch appears on both sides and cancels out, so the result is the seconds
            // times 1000; for example, 1700000000 gives 1700000000000.
            return (long)(dt - timeStampZero).TotalMilliseconds;
        }

    }
}
