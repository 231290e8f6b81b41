/*
 * One candle in the list returned by get_lineinfo; id stays a string while the price, amount and
 * volume fields are decimals.
 */
namespace PrileDor.Future.ServerRestapi.Entity
{
    public class KlineInfo
    {
        public string id { get; set; }      //  时间戳
        public decimal amount { get; set; }      //   成交额  
        public decimal open { get; set; }        //  开盘价
        public decimal close { get; set; }       //   收盘价   
        public decimal low { get; set; }         //  最低价
        public decimal high { get; set; }        //  最高价
        public decimal vol { get; set; }         //  交易量
    }
}
