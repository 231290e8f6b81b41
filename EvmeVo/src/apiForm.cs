/*
 * Keeps per-platform API keys, fee rates and trade password in config\api_config.xml under the
 * current directory. On load, the platform list comes from the JSON reply of
 * WinInteractive.getSupportTerrace, and the saved file is read by position into a DataTable bound
 * to the grid. Clicking a grid row copies its six values into the edit fields. Saving validates
 * the fields, updates the row whose platform matches case-insensitively or appends one, and
 * rewrites the whole file from the table. The save path and the table are both set during load, so
 * saving relies on load having run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using Newtonsoft.Json.Linq;
using System.IO;
using EvmeVo.Common;
namespace EvmeVo
    {
    public partial class apiForm : Form
        {
        /// <summary>
        /// The table bound to the grid and written back on save. When a file is read, this table is
        /// replaced wholesale, and its columns then come from CreateXmldt.
        /// </summary>
        DataTable dt;
        /// <summary>
        /// Set to the current directory during load; RebuildXml uses it as the root for the config
        /// folder.
        /// </summary>
        public string urlconfig="";
        Hashtable terraceHt = new Hashtable();
        List<SymbolModel> symbollist = new List<SymbolModel>();

        public apiForm()
            {
            InitializeComponent();
            }
        /// <summary>
        /// Fills the platform drop-down only when the reply's status is 0, taking terrace_name from
        /// each element of objData and selecting the first. Any failure is swallowed, including an
        /// empty objData, where SelectedIndex = 0 throws after the combo was cleared.
        /// </summary>
        private void initTerrace()
            {
            try
                {
                WinInteractive win = new WinInteractive();
                String result = win.getSupportTerrace();
                JObject json = JObject.Parse(result);
                if (Convert.ToInt32(json["status"]) == 0)
                    {
                    this.cbPlatform.Items.Clear();
                    this.cbPlatform.ResetText();
                    this.terraceHt.Clear();
                    JArray list = JArray.Parse(json["objData"].ToString());
                    foreach (JToken item in list)
                        {
                        this.cbPlatform.Items.Add(item["terrace_name"].ToString());
                        }
                    this.cbPlatform.SelectedIndex = 0;

                    }

                }
            catch (Exception)
                {
                return;
                }

            }
        /// <summary>
        /// Starts with an empty six-column table named list, so the grid has something to bind when
        /// no file exists. A failed read also keeps this empty table, because the assignment never
        /// happens.
        /// </summary>
        private void initGridBind()
            {

            dt = new DataTable("list");
            dt.Columns.Add("platform", typeof(string));
            dt.Columns.Add("apikey", typeof(string));
            dt.Columns.Add("secretkey", typeof(string));
            dt.Columns.Add("maket", typeof(string));
            dt.Columns.Add("taker", typeof(string));
            dt.Columns.Add("tradpwd", typeof(string));
            
            try
                {
                
                urlconfig = Environment.CurrentDirectory;
                if (File.Exists(urlconfig + "\\config\\api_config.xml"))
                    {
                    dt = CreateXmldt(urlconfig);
                    }
                }

            catch (Exception ex)
                {
                // Saving would overwrite the unread file and lose its keys, so it stays off.
                this.btnConfig.Enabled = false;
                if (Program.lang == "zh")
                    {
                    MessageBox.Show("读取api文件错误!" + ex.ToString(), "提示");
                    }
                else
                    {
                    MessageBox.Show("Read api configuration failed!" + ex.ToString(), "Warning");
                    }
                }

            this.apidbgrid.DataSource = dt;
            }
        /// <summary>
        /// Reads the layout RebuildXml writes: a root with one list element per row, whose children
        /// hold the column values. Values are copied by position, so child order must match col,
        /// and the first list element's child count sets how many values are copied per row. A file
        /// with no list element, or a later row with fewer children, throws; initGridBind catches
        /// it.
        /// </summary>
        internal static DataTable CreateXmldt(string url)
            {

            if (!Directory.Exists(url + "\\config\\"))
                {
                Directory.CreateDirectory(url + "\\config\\");
                }

            string path = url + "\\config\\api_config.xml";
            string[] col = { "platform", "apikey", "secretkey", "maket", "taker", "tradpwd" };
            XmlDocument doc = new XmlDocument();
            // With no resolver, Load does not fetch external DTDs or entities that the file refers
            // to.
            doc.XmlResolver = null;

            //读取现有的表xml文件        
            doc.Load(path);
            XmlElement root = doc.DocumentElement;
            XmlElement firstRow = (XmlElement)root.SelectSingleNode("list");
            XmlNodeList firstRowValues = firstRow.ChildNodes;
            DataTable dt = new DataTable();

            //建表结构        
            for (int i = 0; i < col.Length; i++)
                {
                DataColumn column = new DataColumn(col[i]);
                dt.Columns.Add(column);
                }

            // GetElementsByTagName matches list elements at any depth, not only the root's direct
            // children.
            XmlNodeList rows = root.GetElementsByTagName("list");
            
            for (int i = 0; i < rows.Count; i++)
                {
                DataRow dr = dt.NewRow();
                for (int j = 0; j < firstRowValues.Count; j++)
                    {
                    dr[j] = rows[i].ChildNodes[j].InnerText;
                    }
                //添加行    
                dt.Rows.Add(dr);
                }
            return dt;
            }
        /// <summary>
        /// Overwrites the whole file with every row of dt, creating the config folder first if
        /// needed. A failure is reported in a message box and returns false instead of throwing.
        /// </summary>
        private bool RebuildXml(string url, DataTable dt)
            {
            try
                {
                if (!Directory.Exists(url + "\\config\\"))
                    {
                    Directory.CreateDirectory(url + "\\config\\");
                    }

                //创建XML文件    
                string path = url + "\\config\\api_config.xml";
                dt.WriteXml(path);
                if (Program.lang == "zh")
                        {
                        MessageBox.Show("保存api文件成功!","提示");
                        }
                    else
                        {
                        MessageBox.Show("Save api configuration successfully!", "Warning");

                        }
                return true;

                }
            catch (Exception e)
                {

                if (Program.lang == "zh")
                    {
                    MessageBox.Show("保存api文件错误!" + e.ToString(), "提示");
                    }
                else
                    {
                    MessageBox.Show("Save api configuration failed!" + e.ToString(), "Warning");
                    }
                return false;
                }
            }
        private void apiForm_Load(object sender, EventArgs e)
            {
            // This must be set before initGridBind assigns DataSource. Otherwise the grid would
            // add its own columns beside the designer's ones, which bind by DataPropertyName.
            this.apidbgrid.AutoGenerateColumns = false;
            initTerrace();
            initGridBind();
            }

        /// <summary>
        /// Row index -1 is the header. Cell indices follow the grid's column order as added in the
        /// designer, and a DBNull cell becomes an empty string through ToString.
        /// </summary>
        private void apidbgrid_CellClick(object sender, DataGridViewCellEventArgs e)
            {
            if (e.RowIndex < 0)
                {
                return;
                }
            this.cbPlatform.Text = apidbgrid.Rows[e.RowIndex].Cells[0].Value.ToString();
            this.txtApiKey.Text = apidbgrid.Rows[e.RowIndex].Cells[1].Value.ToString();
            this.txtSecretKey.Text = apidbgrid.Rows[e.RowIndex].Cells[2].Value.ToString();
            this.txtMaker.Text = apidbgrid.Rows[e.RowIndex].Cells[3].Value.ToString();
            this.txtTaker.Text = apidbgrid.Rows[e.RowIndex].Cells[4].Value.ToString();
            this.txtTradePwd.Text = apidbgrid.Rows[e.RowIndex].Cells[5].Value.ToString();
            }
        public class SymbolModel
            {
            public int terrace_id { get; set; }
            public String terrace_name { get; set; }
            public int frequency_make { get; set; }
            public int frequency_select { get; set; }
            }

        /// <summary>
        /// Checks the five required fields in order and stops at the first empty one. The trade
        /// password may be left empty, and the fees are kept as the typed text.
        /// </summary>
        private void btnConfig_Click(object sender, EventArgs e)
            {
            if (string.IsNullOrEmpty(this.cbPlatform.Text))
                {
                if (Program.lang == "zh")
                    {
                    MessageBox.Show("平台不允许为空!", "提示");
                    }
                else
                    {
                    MessageBox.Show("Please enter the platform!", "Warning");

                    }
                return;
                }
            if (string.IsNullOrEmpty(this.txtApiKey.Text))
                {
                if (Program.lang == "zh")
                    {
                    MessageBox.Show("平台Api_key不允许为空!", "提示");
                    }
                else
                    {
                    MessageBox.Show("Please enter the platform Api_key!", "Warning");

                    }
                    return;
                }
            if (string.IsNullOrEmpty(this.txtSecretKey.Text))
                {
                if (Program.lang == "zh")
                    {
                    MessageBox.Show("平台Secret_key不允许为空!", "提示");
                    }
                else
                    {
                    MessageBox.Show("Please enter the platform Secret_key!", "Warning");

                    }
                    return;
                }
            if (string.IsNullOrEmpty(this.txtMaker.Text))
                {
                if (Program.lang == "zh")
                    {
                    MessageBox.Show("平台手续费Maket(%)不允许为空!", "提示");
                    }
                else
                    {
                    MessageBox.Show("Please enter the platform fee Maket(%)!", "Warning");

                    }
                    return;
                }
            if (string.IsNullOrEmpty(this.txtTaker.Text))
                {
                if (Program.lang == "zh")
                    {
                    MessageBox.Show("平台手续费Taker(%)不允许为空!", "提示");
                    }
                else
                    {
                MessageBox.Show("Please enter the Platform fee Taker(%)!", "Warning");

                    }
                    return;
                }
            // Platform names match ignoring case, and only the first match is updated, keeping its
            // stored spelling. With a row for Abc, saving ABC overwrites that row and leaves its
            // name as Abc; with no match, a new row is appended.
            bool updated = false;
            for (int i = 0; i < dt.Rows.Count; i++)
                {
                if (dt.Rows[i]["platform"].ToString().ToUpper().Equals(this.cbPlatform.Text.ToUpper()))
                    {
                    dt.Rows[i]["apikey"] = this.txtApiKey.Text;
                    dt.Rows[i]["secretkey"] = this.txtSecretKey.Text;
                    dt.Rows[i]["maket"] = this.txtMaker.Text;
                    dt.Rows[i]["taker"] = this.txtTaker.Text;
                    dt.Rows[i]["tradpwd"] = this.txtTradePwd.Text;
                    updated = true;
                    break;
                    }
                }
            if (!updated)
                {
                DataRow row = dt.NewRow();
                row["platform"] = this.cbPlatform.Text;
                row["apikey"] = this.txtApiKey.Text;
                row["secretkey"] = this.txtSecretKey.Text;
                row["maket"] = this.txtMaker.Text;
                row["taker"] = this.txtTaker.Text;
                row["tradpwd"] = this.txtTradePwd.Text;
                dt.Rows.Add(row);
                }
            // WriteXml needs a table name, and a table read by CreateXmldt has none. The name also
            // becomes the row element the reader searches for, so it must stay list.
            dt.TableName = "list";
            RebuildXml(urlconfig, dt);
            }
        }
    }
