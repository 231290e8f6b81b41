/*
 * Builds a futures ticker by merging the last price and 24-hour high and low from the ticker
 * response with the top bid and ask from the depth response; it returns null on an error reply or
 * any exception.
 */
using System;

using System.Security.Cryptography;
using System.Web;
using PrileDor.Future.ServerRestapi.Common;
using PrileDor.Future.ServerRestapi.Entity;
using PrileDor.Component.Tools;

namespace PrileDor.Future.ServerRestapi
{
    public partial class FutureOkerV3Restapi : IRestApi
    {
        // 获取OKCoin期货行情信息
        public TickerModel ticker(string symbol, string contract_type)
        {
            try
            {
                TickerModel ticker = new TickerModel();
                //游标获取行情等信息
                string ticker_response = futuresapi.getTicker(contract_type);
                //获取深度
                string depth_response = futuresapi.getDepth(contract_type,"1");

                dynamic ticker_json = DynamicJson.Parse(ticker_response);
                dynamic depth_json = DynamicJson.Parse(depth_response);
                // A "code" field in either parsed response counts as an error reply, so both must
                // lack it before any price is read.
                if (!ticker_json.IsDefined("code") && !depth_json.IsDefined("code"))
                {
                    // Each bids or asks entry is read as [price, amount]; if a side is empty, this
                    // throws and the catch returns null.
                    ticker.buy = StrHelper.ToDouble(depth_json.bids[0][0].ToString());
                    ticker.buy_amount = StrHelper.ToDouble(depth_json.bids[0][1].ToString());
                    ticker.sell = StrHelper.ToDouble(depth_json.asks[0][0].ToString());
                    ticker.sell_amount = StrHelper.ToDouble(depth_json.asks[0][1].ToString());

                    ticker.last = Convert.ToDouble(ticker_json.last.ToString());
                    ticker.high = Convert.ToDouble(ticker_json.high_24h.ToString());
                    ticker.low = Convert.ToDouble(ticker_json.low_24h.ToString());
                    
                    return ticker;
                }
                return null;
            }
            catch (Exception e)
            {
                // Only the message is logged, so callers see the same null as for an error-code
                // reply.
                log.Error("okexfuturesapi_ticker:" + e.Message);
                return null;
            }
        }
    }
}
