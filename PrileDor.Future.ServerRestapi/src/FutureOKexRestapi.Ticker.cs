/*
 * Builds a ticker snapshot for an OKEx futures symbol and contract type from two REST calls: a
 * one-level depth request gives the best bid and ask with their amounts, and the ticker request
 * gives the last, high and low prices. Error responses and exceptions are logged and return null.
 */
using System;
using System.Net.Sockets;
using PrileDor.Component.Tools;
using PrileDor.Future.ServerRestapi.Entity;
using NLog;

namespace PrileDor.Future.ServerRestapi
{
    public partial class FutureOKexRestapi : IRestApi
    {

        public TickerModel ticker(string symbol,string contract_type)
        {
            try
            {
                TickerModel tickerModel = new TickerModel();
                // Depth size "1" makes bids[0] and asks[0] the top of book; the raw reply is kept
                // for the error log.
                string depth = getRequest.future_depth(symbol.ToLower(), contract_type, "1");
                dynamic tickerJson = DynamicJson.Parse(getRequest.future_ticker(symbol.ToLower(),contract_type));
                dynamic depthJson = DynamicJson.Parse(depth);
                // Only the depth reply is checked for error_code; a missing ticker field throws
                // and reaches the catch.
                if (!depthJson.IsDefined("error_code"))
                {
                    //买入价，卖出价
                    tickerModel.buy = Convert.ToDouble(depthJson.bids[0][0].ToString());
                    tickerModel.buy_amount = Convert.ToDouble(depthJson.bids[0][1].ToString());
                    tickerModel.sell = Convert.ToDouble(depthJson.asks[0][0].ToString());
                    tickerModel.sell_amount = Convert.ToDouble(depthJson.asks[0][1].ToString());
                    //最新价，最高价，最低价
                    tickerModel.last =Convert.ToDouble(tickerJson.ticker.last.ToString());
                    tickerModel.high = Convert.ToDouble(tickerJson.ticker.high.ToString());
                    tickerModel.low = Convert.ToDouble(tickerJson.ticker.low.ToString());
                    return tickerModel;
                }
                else
                {
                    log.Error("okex_ticker:" + symbol + "->" + depth);
                    return null;
                }
            }
            catch (Exception excep)
            {
                log.Error("okex_ticker" + excep.Message);
                // Callers must treat null as failure, whether from a request error or a parse
                // error.
                return null;
            }
        }
    }
}
