namespace EvmeVo
{
    /// <summary>
    /// One robot's settings as mainFrm.future_position reads them.
    /// </summary>
    public class MartingaleModel
    {
        public string terrace { get; set; }        // 交易平台
        public string symbol { get; set; }         // 币种
        public string contract_type { get; set; }  // 合约类型或合约ID
        public int type { get; set; }              // 0:开多 1:开空
    }
}
