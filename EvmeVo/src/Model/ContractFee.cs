namespace EvmeVo.Model
{
    /// <summary>
    /// 合约机器人手续费: what WinInteractive.deductPoundageMine sends.
    /// </summary>
    public class ContractFee
    {
        public int userId { get; set; }                  // 会员ID
        public int terraceId { get; set; }               // 交易平台ID
        public int symbolId { get; set; }                // 交易对ID
        public string contractName { get; set; }         // 合约名称
        public int orderType { get; set; }               // 下单类型
        public int gearing { get; set; }                 // 杠杆倍数
        public decimal contractValue { get; set; }       // 合约面值
        public decimal numberOfTransactions { get; set; } // 成交数量
    }
}
