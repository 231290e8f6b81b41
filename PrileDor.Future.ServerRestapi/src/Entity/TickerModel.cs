/*
 * Ticker snapshot returned by ticker; best bid and ask with their sizes, high, last, low and
 * volume, all double rather than decimal.
 */
namespace PrileDor.Future.ServerRestapi.Entity
{
    public class TickerModel
    {
        public double buy { get; set; }
        public double buy_amount { get; set; }
        public double sell { get; set; }
        public double sell_amount { get; set; }
        public double high { get; set; }
        public double last { get; set; }
        public double low { get; set; }
        public double vol { get; set; }
    }
}
