/*
 * Plain data holder for one row returned by get_balance; the amounts are decimal, so parsed values
 * stay exact, while symbol and contract_type remain strings.
 */
namespace PrileDor.Future.ServerRestapi.Entity
{
    public class BalanceInfo
    {
        public string symbol { get; set; }   // 币种
        public decimal balance { get; set; }       //  剩余合约
        public decimal profit { get; set; }       //  已实现盈亏
        public decimal unprofit { get; set; }     //  未实现盈亏
        public decimal frozen { get; set; }        //  账户冻结
        public decimal liquidationPrice { get; set; }  // 预计爆仓价格
        public string contract_type { get; set; }     // 币币币
    }
}
