/*
 * Looks up futures contracts and positions through the shared futuresapi client and adds an
 * epoch-time helper. future_hold_amounts parses the product list from getProducts and keeps the
 * products whose underlying_index matches the symbol. future_position passes contract_type
 * straight to getPosition and returns the reply text unchanged. future_position_4fix delegates to
 * future_position, and ConvertDateTimeLong stands apart. Both lookups log failures and return an
 * empty result instead of throwing.
 */
using PrileDor.Component.Tools;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using NLog;

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using PrileDor.Future.ServerRestapi.Restapi.OKEx;
using PrileDor.Future.ServerRestapi.Entity;
using RestSharp;

namespace PrileDor.Future.ServerRestapi
{
    public partial class FutureOkerV3Restapi : IRestApi
    {
        private Logger log = LogManager.GetCurrentClassLogger();

        public List<future_hold_amount> future_hold_amounts(string symbol)
        {
            List<future_hold_amount> lst = new List<future_hold_amount>();

            try
            {
                // Only the part before the first underscore is kept, so "btc_usd" becomes "btc".
                // An underscore at index 0 is not split off, and a null symbol throws into the
                // catch below.
                if (symbol.IndexOf("_") > 0)
                {
                    symbol = symbol.Split('_')[0];
                }
                log.Info("future_hold_amounts:" + symbol);
             
                    string productsJson = futuresapi.getProducts();
                log.Info("future_hold_amounts:" + productsJson);
                JArray products = JArray.Parse(productsJson);
                foreach (JToken product in products)
                {
                    // Only the symbol is upper-cased, so "btc" matches only an underlying_index of
                    // exactly "BTC".
                    if (product["underlying_index"].ToString() == symbol.ToUpper())
                    {
                        future_hold_amount contract = new future_hold_amount();
                        contract.contract_type = product["instrument_id"].ToString();
                        contract.contract_name = product["instrument_id"].ToString();
                        lst.Add(contract);
                    }
                }
                
               
               
                return lst;
            }
            catch (Exception ex)
            {
                // Contracts added before the failure stay in the returned list, so a partial list
                // is possible.
                log.Error("future_hold_amount:" + ex.Message);
                return lst;
            }

        }

        public string future_position(string symbol, string contract_type)
        {
            try
            {
                   // The symbol argument is unused; contract_type alone selects the position.
                   return futuresapi.getPosition(contract_type);
            }
            catch (Exception ex)
            {
                log.Debug("future_position:" + ex.Message);
                return "";
            }

        }

        /// <summary>
        /// One v3 endpoint serves both margin modes, so this is the same reply as future_position.
        /// </summary>
        public string future_position_4fix(string symbol, string contract_type)
        {
            return future_position(symbol, contract_type);
        }

       
        public long ConvertDateTimeLong(System.DateTime time)  //DateTime时间格式转换为Unix时间戳格式  
        {
            System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));  //  出1970-01-01 08:00:00 是东八区时间，也就是北京时间  
            // The epoch is converted to local time, so a local time gives milliseconds since the
            // Unix epoch, e.g. one second past the local epoch returns 1000.
            long t = (long)(time - startTime).TotalMilliseconds;   //相差毫秒数  
            return t;
        }
    }
}
