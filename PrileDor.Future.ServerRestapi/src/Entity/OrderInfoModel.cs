/*
 * Order details returned by orderinfo, with every field (price, amounts, fees, leverage, dates,
 * status) held as an unparsed string, so numeric fields need parsing, for example with
 * StrHelper.ToDecimal, before any arithmetic.
 */
namespace PrileDor.Future.ServerRestapi.Entity
{
    public class OrderInfoModel
    {
        public string order_id { get; set; }
        public string contract_name { get; set; }
        public string amount { get; set; }
        public string price { get; set; }
        public string avg_price { get; set; }
        public string deal_amount { get; set; }
        public string create_date { get; set; }
        public string status { get; set; }
        public string flag { get; set; }
        public string fill_fees { get; set; }
        public string fees_type { get; set; }
        public string unit_amount { get; set; }
        public string lever_rate { get; set; }
        public string type { get; set; }
    }
}
