/*
 * One held contract entry from future_hold_amounts: contract type and name strings.
 */
namespace PrileDor.Future.ServerRestapi.Entity
{
    public class future_hold_amount
    {
        public string contract_type { get; set; }   // 合约类型
        public string contract_name { get; set; }      //   合约名称   
    }
}
