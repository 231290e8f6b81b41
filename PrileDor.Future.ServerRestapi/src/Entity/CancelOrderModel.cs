/*
 * Status and data strings returned by cancel_order, left unparsed.
 */
namespace PrileDor.Future.ServerRestapi.Entity
{
    public class CancelOrderModel
    {
        public string status { get; set; }
        public string data { get; set; }
    }
}
