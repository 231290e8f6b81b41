/*
 * Wraps OKEx futures REST calls to fetch candles, contract names per contract type, and raw
 * position data. Candle and contract lookups go through getRequest; position queries go through
 * postRequest, a second client built with two extra empty string arguments. Failures are logged
 * and turned into a null result or a partial list instead of being thrown.
 */
using System;
using System.Collections.Generic;

namespace PrileDor.Future.ServerRestapi
{
    public partial class FutureOKexRestapi : IRestApi
    {
        private NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        private Restapi.OKEx.FutureRestApiV1 getRequest = new Restapi.OKEx.FutureRestApiV1(Restapi.OKEx.OkexFutureRestApi.apiUrl);
        private Restapi.OKEx.FutureRestApiV1 postRequest = new Restapi.OKEx.FutureRestApiV1(Restapi.OKEx.OkexFutureRestApi.apiUrl, "", "");

        public FutureOKexRestapi()
        {
        }

        /**
         * 获取合约线信息
         */
        public List<Entity.KlineInfo> get_lineinfo(string symbol, string contract_type, string period, string limit) {
            try {
                var lines = new List<Entity.KlineInfo>();
                var result = getRequest.future_kline(symbol, period, contract_type, limit, "");
                // An empty response yields null, so callers must handle null as well as an empty
                // list.
                if (result == "") return null;
                dynamic parsed = Component.Tools.DynamicJson.Parse(result);
                if (parsed.IsDefined("error_code"))
                {
                    log.Error("okex_get_lineinfo:" + result);
                    return null;
                }
                // The body is parsed a second time as a JSON array; a JSON object without
                // error_code makes this throw, and the catch below then returns null.
                var candles = Newtonsoft.Json.Linq.JArray.Parse(result);
               
                foreach (var candle in candles) {        
                    // Rows are positional: element 0 becomes the id string, elements 1 to 4 become
                    // open, high, low and close, element 5 becomes amount, and vol is always 0.
                    lines.Add(new Entity.KlineInfo()
                    {
                        id = candle[0].ToString(),
                        open = Common.StrHelper.ToDecimal(candle[1].ToString()),
                        high = Common.StrHelper.ToDecimal(candle[2].ToString()),
                        low = Common.StrHelper.ToDecimal(candle[3].ToString()),
                        close = Common.StrHelper.ToDecimal(candle[4].ToString()),
                        vol = 0,
                        amount = Common.StrHelper.ToDecimal(candle[5].ToString())
                    });
                }
                return lines;
            }
            catch (Exception e) {
                log.Error("okex_get_lineinfo:" + e.Message);
                return null;
            }
        }

        /**
         * 查询持仓量（下单数量非持仓量）
         */
        public List<Entity.future_hold_amount> future_hold_amounts(string symbol)
        {
            // The list is created outside the try so the catch can return what was gathered before
            // a failure; if the quarter request throws, the two week entries are still returned.
            var contracts = new List<Entity.future_hold_amount>();
            try
            {
                var contractTypes = new List<string>();
                contractTypes.Add("this_week");
                contractTypes.Add("next_week"); 
                contractTypes.Add("quarter");
                foreach (var contractType in contractTypes)
                {
                    var contract = new Entity.future_hold_amount();
                    var result = getRequest.future_hold_amount(symbol,contractType);
                    dynamic parsed = Component.Tools.DynamicJson.Parse(result);
                    contract.contract_type = contractType;
                    // Only contract_name from the first element is kept; no amount field is set
                    // here.
                    contract.contract_name = parsed[0].contract_name.ToString();
                    contracts.Add(contract);
                }

                return contracts;
            }
            catch (Exception e)
            {
                log.Error("future_hold_amount:" + e.Message);
                return contracts;
            }
        }

        public string future_position_4fix(string symbol, string contract_type) {
            // Returns the client's raw string without parsing; callers must parse it and detect
            // errors themselves.
            return postRequest.future_position_4fix(symbol, contract_type);
        }

        public string future_position(string symbol, string contract_type) {
            return postRequest.future_position(symbol, contract_type);
        }
    }
}
