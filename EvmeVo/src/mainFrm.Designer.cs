namespace EvmeVo
{
    partial class mainFrm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.cbTerrace = new System.Windows.Forms.ComboBox();
            this.txtSymbol = new System.Windows.Forms.TextBox();
            this.cbContractType = new System.Windows.Forms.ComboBox();
            this.cbType = new System.Windows.Forms.ComboBox();
            this.btnPosition = new System.Windows.Forms.Button();
            this.btnApi = new System.Windows.Forms.Button();
            this.btnAddress = new System.Windows.Forms.Button();
            this.txtPosition = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // cbTerrace
            // 
            this.cbTerrace.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTerrace.Items.AddRange(new object[] {
            "OKEx",
            "OKEX (永续合约)",
            "HuoBi",
            "BitMEX"});
            this.cbTerrace.Location = new System.Drawing.Point(12, 12);
            this.cbTerrace.Name = "cbTerrace";
            this.cbTerrace.Size = new System.Drawing.Size(130, 20);
            this.cbTerrace.TabIndex = 0;
            // 
            // txtSymbol
            // 
            this.txtSymbol.Location = new System.Drawing.Point(148, 12);
            this.txtSymbol.Name = "txtSymbol";
            this.txtSymbol.Size = new System.Drawing.Size(80, 19);
            this.txtSymbol.TabIndex = 1;
            this.txtSymbol.Text = "BTC";
            // 
            // cbContractType
            // 
            this.cbContractType.Items.AddRange(new object[] {
            "this_week",
            "next_week",
            "quarter"});
            this.cbContractType.Location = new System.Drawing.Point(234, 12);
            this.cbContractType.Name = "cbContractType";
            this.cbContractType.Size = new System.Drawing.Size(140, 20);
            this.cbContractType.TabIndex = 2;
            this.cbContractType.Text = "this_week";
            // 
            // cbType
            // 
            this.cbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbType.Items.AddRange(new object[] {
            "开多",
            "开空"});
            this.cbType.Location = new System.Drawing.Point(380, 12);
            this.cbType.Name = "cbType";
            this.cbType.Size = new System.Drawing.Size(60, 20);
            this.cbType.TabIndex = 3;
            // 
            // btnPosition
            // 
            this.btnPosition.Location = new System.Drawing.Point(446, 10);
            this.btnPosition.Name = "btnPosition";
            this.btnPosition.Size = new System.Drawing.Size(60, 23);
            this.btnPosition.TabIndex = 4;
            this.btnPosition.Text = "持仓";
            this.btnPosition.Click += new System.EventHandler(this.btnPosition_Click);
            // 
            // btnApi
            // 
            this.btnApi.Location = new System.Drawing.Point(12, 40);
            this.btnApi.Name = "btnApi";
            this.btnApi.Size = new System.Drawing.Size(90, 23);
            this.btnApi.TabIndex = 5;
            this.btnApi.Text = "API配置";
            this.btnApi.Click += new System.EventHandler(this.btnApi_Click);
            // 
            // btnAddress
            // 
            this.btnAddress.Location = new System.Drawing.Point(108, 40);
            this.btnAddress.Name = "btnAddress";
            this.btnAddress.Size = new System.Drawing.Size(90, 23);
            this.btnAddress.TabIndex = 6;
            this.btnAddress.Text = "ROBOT地址";
            this.btnAddress.Click += new System.EventHandler(this.btnAddress_Click);
            // 
            // txtPosition
            // 
            this.txtPosition.Location = new System.Drawing.Point(12, 70);
            this.txtPosition.Multiline = true;
            this.txtPosition.Name = "txtPosition";
            this.txtPosition.ReadOnly = true;
            this.txtPosition.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtPosition.Size = new System.Drawing.Size(494, 160);
            this.txtPosition.TabIndex = 7;
            // 
            // mainFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(518, 242);
            this.Controls.Add(this.cbTerrace);
            this.Controls.Add(this.txtSymbol);
            this.Controls.Add(this.cbContractType);
            this.Controls.Add(this.cbType);
            this.Controls.Add(this.btnPosition);
            this.Controls.Add(this.btnApi);
            this.Controls.Add(this.btnAddress);
            this.Controls.Add(this.txtPosition);
            this.MaximizeBox = false;
            this.Name = "mainFrm";
            this.Text = "EvmeVo";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ComboBox cbTerrace;
        private System.Windows.Forms.TextBox txtSymbol;
        private System.Windows.Forms.ComboBox cbContractType;
        private System.Windows.Forms.ComboBox cbType;
        private System.Windows.Forms.Button btnPosition;
        private System.Windows.Forms.Button btnApi;
        private System.Windows.Forms.Button btnAddress;
        private System.Windows.Forms.TextBox txtPosition;
    }
}
