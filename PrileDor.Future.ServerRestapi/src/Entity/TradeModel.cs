/*
 * Status and data strings returned by trade, left unparsed.
 */
namespace PrileDor.Future.ServerRestapi.Entity
{
    public class TradeModel
    {
        public string status { get; set; }
        public string data { get; set; }
    }
}
