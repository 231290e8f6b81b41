/*
 * A Windows form that reads position data for one futures contract from the exchange chosen in a
 * combo box and shows a text summary when a button is pressed. The click handler maps the exchange
 * name to an adapter name through terraceApis, optionally loads API keys from a config file row,
 * packs the form inputs into a MartingaleModel, and passes it with the form's creation time to
 * future_position. future_position branches on the exchange name, queries that exchange's adapter,
 * and pulls quantity, profit and price fields out of the reply. It formats them together with the
 * run time and two totals held on the form, and any exception there is logged and yields an empty
 * string.
 */
using PrileDor.Component.Tools;
using PrileDor.Future.ServerRestapi;
using PrileDor.Future.ServerRestapi.Common;
using PrileDor.Future.ServerRestapi.Entity;
using EvmeVo.Common;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Windows.Forms;
namespace EvmeVo
{ 
    public partial class mainFrm : Form
    {
        NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Set once when the form is constructed, so the run time in every summary counts from when
        /// the form opened, not from the button press.
        /// </summary>
        DateTime beginTime = DateTime.Now;
        /// <summary>
        /// Appended to every summary: sum_sell_amount with four decimals, sum_profit_total as is.
        /// </summary>
        decimal sum_sell_amount = 0;
        decimal sum_profit_total = 0;

        /// <summary>
        /// The adapter class behind each terrace name that future_position reads.
        /// </summary>
        static readonly System.Collections.Generic.Dictionary<string, string> terraceApis = new System.Collections.Generic.Dictionary<string, string>
        {
            { "OKEx", "FutureOkerV3Restapi" },
            { "OKEX (永续合约)", "FutureOkerSwapRestapi" },
            { "HuoBi", "HuoBiRestapi" },
            { "BitMEX", "BitmexRestapi" },
        };

        public mainFrm()
        {
            InitializeComponent();
            // Choosing index 0 makes cbTerrace.Text a terrace name before any click, and makes
            // cbType start at index 0, which future_position treats as long.
            this.cbTerrace.SelectedIndex = 0;
            this.cbType.SelectedIndex = 0;
        }

        /// <summary>
        /// Keys come from this platform's row of config/api_config.xml, read as apiForm reads it.
        /// </summary>
        private void btnPosition_Click(object sender, EventArgs e)
        {
            string terrace = this.cbTerrace.Text;
            // The dictionary indexer throws KeyNotFoundException if the combo text is not one of
            // the four keys, and this call sits outside any try block.
            ServerRestApi restapi = new ServerRestApi(terraceApis[terrace]);
            // Without the config file the adapter is used with no keys set.
            if (System.IO.File.Exists(Environment.CurrentDirectory + "\\config\\api_config.xml"))
            {
                // The platform match ignores case because both sides are upper-cased, so a row
                // "okex" matches terrace "OKEx" since both become "OKEX". The first matching row
                // wins.
                var row = apiForm.CreateXmldt(Environment.CurrentDirectory).Rows.Cast<System.Data.DataRow>().FirstOrDefault(r => r["platform"].ToString().ToUpper() == terrace.ToUpper());
                if (row != null)
                {
                    // The arguments are passed in the order secret key, API key, trade password.
                    restapi.SetKey(row["secretkey"].ToString(), row["apikey"].ToString(), row["tradpwd"].ToString());
                }
            }
            // type is the cbType index; future_position treats 1 as short and every other value as
            // long.
            MartingaleModel model = new MartingaleModel() { terrace = terrace, symbol = this.txtSymbol.Text, contract_type = this.cbContractType.Text, type = this.cbType.SelectedIndex };
            // An empty box can mean an empty holding list, an unmatched terrace, or a logged
            // error.
            this.txtPosition.Text = future_position(restapi, model, beginTime);
        }

        private void btnApi_Click(object sender, EventArgs e)
        {
            new apiForm().ShowDialog(this);
        }

        private void btnAddress_Click(object sender, EventArgs e)
        {
            new addressFrm().ShowDialog(this);
        }

        /// <summary>
        /// 提取最近平仓 仓位 收益率 入场 强平 价格
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public string future_position(ServerRestApi restapi, MartingaleModel model, DateTime beginTime)
        {
            try
            {
                // For example, 90 seconds after the form opened, TotalMinutes is 1.5, and the F1
                // format prints it as "1.5".
                var elapsed = DateTime.Now.Subtract(beginTime);
                var summary = new StringBuilder();

                // These stay 0 when the reply is empty, result is false, the margin mode is
                // neither value, or no holding matches.
                decimal long_position = 0;
                decimal short_position = 0;

                decimal long_pnl = 0, long_liqui_price = 0;
                decimal short_pnl = 0, short_liqui_price = 0;

                // The branches are separate if statements compared against exact, case-sensitive
                // terrace strings; a terrace matching none of them returns an empty StringBuilder,
                // so the result is "".
                if (model.terrace == "OKEx")
                {
                    var position = restapi.future_position(model.symbol, model.contract_type);
                    if (position != "") {
                        dynamic obj = DynamicJson.Parse(position);
                        if (obj.result) {

                            // holding is cast to object[] to read its length, and an empty array
                            // ends the call with "" before any summary text is built.
                            if (((object[])obj.holding).Length == 0)//无持仓
                            {
                                return "";
                            }

                            // Both margin modes take the first holding whose instrument_id equals
                            // the contract type. Fixed mode reads the liquidation price fields,
                            // while crossed mode fills the same two price variables from the
                            // average open cost fields.
                            if (obj.margin_mode.ToString() == "fixed")//逐仓
                            {
                                foreach (var item in obj.holding)
                                {
                                    if (item.instrument_id.ToString() == model.contract_type)
                                    {
                                        long_position = StrHelper.ToDecimal(item.long_avail_qty.ToString());//可平仓
                                        short_position = StrHelper.ToDecimal(item.short_avail_qty.ToString());

                                        // The long and short sides both take the same realised_pnl
                                        // value.
                                        long_pnl = StrHelper.ToDecimal(item.realised_pnl.ToString());
                                        short_pnl = StrHelper.ToDecimal(item.realised_pnl.ToString());

                                        long_liqui_price = StrHelper.ToDecimal(item.long_liqui_price.ToString());
                                        short_liqui_price = StrHelper.ToDecimal(item.short_liqui_price.ToString());

                                        break;
                                    }
                                }
                            }
                            else if (obj.margin_mode.ToString() == "crossed")//全仓
                            {
                                foreach (var item in obj.holding)
                                {
                                    if (item.instrument_id.ToString() == model.contract_type)
                                    {
                                        long_position = StrHelper.ToDecimal(item.long_avail_qty.ToString());//可平仓
                                        short_position = StrHelper.ToDecimal(item.short_avail_qty.ToString());

                                        long_pnl = StrHelper.ToDecimal(item.realised_pnl.ToString());
                                        short_pnl = StrHelper.ToDecimal(item.realised_pnl.ToString());

                                        long_liqui_price = StrHelper.ToDecimal(item.long_avg_cost.ToString());//开仓平均价
                                        short_liqui_price = StrHelper.ToDecimal(item.short_avg_cost.ToString());//开仓平均价

                                        break;
                                    }
                                }
                            }

                        }
                    }
                  
                    // The long values are the default and are replaced by the short ones only when
                    // type is 1.
                    decimal avail_qty = long_position;
                    decimal pnl = long_pnl;
                    decimal liqui_price = long_liqui_price;
                    if(model.type==1)//空
                    {
                        avail_qty = short_position;
                        pnl = short_pnl;
                        liqui_price = short_liqui_price;
                    }

                    String str_type = model.type == 1 ? "开空" : "开多";
                    // The contract label is read from cbContractType on the form, not from
                    // model.contract_type.
                    summary.Append("马丁运行了" + elapsed.TotalMinutes.ToString("F1") + "分钟，" + str_type + model.symbol.ToLower() + " " + this.cbContractType.Text);
                    // F4 prints, for example, 0 as "0.0000".
                    summary.Append("平仓" + sum_sell_amount.ToString("F4"));
                    summary.Append("盈利" + sum_profit_total);
                    summary.Append("\r\n\r\n当前持仓" + model.symbol.ToLower() + " " + this.cbContractType.Text + " 可平仓" + avail_qty);
                    summary.Append("收益率" + pnl + "% 强平价格" + liqui_price);
                }
                if (model.terrace == "BitMEX")
                {
                    decimal liquidationPrice = 0;
                    var positionList = restapi.get_balance(model.symbol);
                    // liquidationPrice stays 0 when the list is null or empty, or when no entry
                    // matches the symbol.
                    if (positionList != null && positionList.Count > 0)
                    {
                        // get_balance upper-cases the symbols, so entries are matched against the
                        // upper-cased model symbol.
                        var position = positionList.FirstOrDefault(s => s.symbol == model.symbol.ToUpper());
                        if (position != null)
                        {
                            liquidationPrice = position.liquidationPrice;
                        }
                    }

                    // The BitMEX summary carries only the liquidation price, with no available
                    // quantity or profit rate.
                    String str_type = model.type == 1 ? "开空" : "开多";
                    summary.Append("马丁运行了" + elapsed.TotalMinutes.ToString("F1") + "分钟，" + str_type + model.symbol.ToLower() + " " + this.cbContractType.Text);
                    summary.Append("平仓" + sum_sell_amount.ToString("F4"));
                    summary.Append("盈利" + sum_profit_total);
                    summary.Append("\r\n\r\n当前持仓" + model.symbol.ToLower() + " " + this.cbContractType.Text + " 强平价格" + liquidationPrice);
                }
                if (model.terrace == "HuoBi")
                {

                    var profit_rate = "0.0";
                    var available = "0.0";
                    var cost_open = "0.0";
                    var position = restapi.future_position_4fix(model.symbol, model.contract_type);
                    if (position != "")
                    {
                        dynamic obj = DynamicJson.Parse(position);
                        // Data is read only when status is "ok"; otherwise the three strings keep
                        // their "0.0" defaults.
                        if (obj.status.ToString() == "ok")
                        {
                            foreach (var item in obj.data)
                            {
                                // The symbol match ignores case, the contract type must match
                                // exactly, and the first match wins.
                                if (item.symbol.ToString().ToUpper() == model.symbol.ToUpper() && item.contract_type.ToString() == model.contract_type)
                                {
                                    profit_rate = item.profit_rate.ToString();
                                    available = item.available.ToString();//可平仓
                                    cost_open = item.cost_open.ToString();//开仓价格
                                    break;
                                }
                            }
                        }
                    }
                    String str_type = model.type == 1 ? "开空" : "开多";
                    summary.Append("马丁运行了" + elapsed.TotalMinutes.ToString("F1") + "分钟，" + str_type + model.symbol.ToLower() + " " + this.cbContractType.Text);
                    summary.Append("平仓" + sum_sell_amount.ToString("F4"));
                    summary.Append("盈利" + sum_profit_total);
                    summary.Append("\r\n\r\n当前持仓" + model.symbol.ToLower() + " " + this.cbContractType.Text + " 可平仓" + available);
                    // In this branch the value printed after the liquidation price label is
                    // cost_open.
                    summary.Append("收益率" + profit_rate + "% 强平价格" + cost_open);
                }
                if(model.terrace=="OKEX (永续合约)")
                {
                    var realized_pnl = "0.0";
                    var avail_position = "0.0";
                    var settlement_price = "0.0";
                    //合约币种
                    var position = restapi.future_position(model.symbol, "");
                    // The position was requested with an empty contract type, so the reply is
                    // selected by symbol alone.
                    if (position != "")
                    {
                        dynamic obj = DynamicJson.Parse(position);
                        // A reply that carries a "code" field is skipped, and the defaults are
                        // kept.
                        if (!obj.IsDefined("code"))
                        {
                            // Only the first holding entry is read, whatever contract it belongs
                            // to.
                            if (((object[])obj.holding).Length != 0)
                            {

                                avail_position = obj.holding[0].avail_position.ToString();//可平仓
                                settlement_price = obj.holding[0].settlement_price.ToString();//结算基准价

                                realized_pnl = obj.holding[0].realized_pnl.ToString(); // 已实现盈亏
                            }
                        }
                    }
                    String str_type = model.type == 1 ? "开空" : "开多";
                    summary.Append("马丁运行了" + elapsed.TotalMinutes.ToString("F1") + "分钟，" + str_type + model.symbol.ToLower() + " " + this.cbContractType.Text);
                    summary.Append("平仓" + sum_sell_amount.ToString("F4"));
                    summary.Append("盈利" + sum_profit_total);
                    summary.Append("\r\n\r\n当前持仓" + model.symbol.ToLower() + " " + this.cbContractType.Text + " 可平数量" + avail_position);
                    summary.Append("已实现盈亏" + realized_pnl + " 结算基准价" + settlement_price);

                }

                // Each summary is a run-time line and a position line separated by a blank line
                // (two CRLFs).
                return summary.ToString();
            }
            catch (Exception ex)
            {
                // Only the message is logged, and the same "" is returned as for an empty holding,
                // so the caller cannot tell the two apart.
                log.Error("future_position:" + ex.Message);
                return "";
            }
        }    
    }
   
}
