using System;

namespace PrileDor.Future.ServerRestapi.Entity
{
    /// <summary>
    /// One candle with its time, before get_lineinfo turns it into a KlineInfo.
    /// </summary>
    public class SimpleCandle
    {
        public DateTime timeStamp { get; set; }  //  时间
        public decimal open { get; set; }        //  开盘价
        public decimal high { get; set; }        //  最高价
        public decimal low { get; set; }         //  最低价
        public decimal close { get; set; }       //  收盘价
        public decimal vol { get; set; }         //  交易量
        public decimal amount { get; set; }      //  成交额
    }
}
