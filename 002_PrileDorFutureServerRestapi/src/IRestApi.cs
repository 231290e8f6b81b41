using System.Collections.Generic;

namespace PrileDor.Future.ServerRestapi
{
    /// <summary>
    /// Market data queries; the position methods are not part of this interface.
    /// </summary>
    public interface IRestApi
    {
        List<Entity.KlineInfo> get_lineinfo(string symbol, string contract_type, string period, string limit);
        List<Entity.future_hold_amount> future_hold_amounts(string symbol);
    }
}
