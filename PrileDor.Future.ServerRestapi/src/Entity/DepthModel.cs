/*
 * Order book snapshot returned by depth; bids and asks share the bidsmodel type, a decimal price
 * and amount pair.
 */
using System.Collections.Generic;

namespace PrileDor.Future.ServerRestapi.Entity
{
    public class DepthModel
    {
        public List<bidsmodel> bids { get; set; }   // 买单盘口
        public List<bidsmodel> asks { get; set; }    // 卖单盘口
    }

    public class bidsmodel
    {
        public decimal price { get; set; }      // 价格
        public decimal amount { get; set; }    // 数量
    }
}
