/*
 * Declares a futures exchange client: SetKey stores credentials, then calls fetch ticker, depth,
 * k-lines, balances and held contracts, place, query and cancel orders, and read positions, each
 * by symbol and usually contract type. Prices, amounts and leverage go in as strings, and the two
 * position calls return raw strings.
 */
using System.Collections.Generic;
using PrileDor.Future.ServerRestapi.Entity;

namespace PrileDor.Future.ServerRestapi
{
    public interface IRestApi
    {
        void SetKey(string sec_key, string api_key, string extend1 = "");

        TickerModel ticker(string symbol, string contract_type);

        DepthModel depth(string symbol, string site, string contract_type);

        TradeModel trade(string symbol, string contract_type, string type, string price, string amount, string match_price, string lever_rate);

        OrderInfoModel orderinfo(string symbol, string contract_type, string orderid);

        CancelOrderModel cancel_order(string symbol, string contract_type, string orderid);

        List<KlineInfo> get_lineinfo(string symbol, string contract_type, string period, string limit);

        List<BalanceInfo> get_balance(string symbol);

        List<future_hold_amount> future_hold_amounts(string symbol);

        string future_position_4fix(string symbol, string contract_type);

        string future_position(string symbol, string contract_type);
    }
}
