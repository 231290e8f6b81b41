namespace EvmeVo
{
    partial class apiForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(apiForm));
            this.txtTradePwd = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.btnConfig = new System.Windows.Forms.Button();
            this.txtTaker = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtMaker = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtSecretKey = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtApiKey = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label32 = new System.Windows.Forms.Label();
            this.cbPlatform = new System.Windows.Forms.ComboBox();
            this.taker = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.maket = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.secretkey = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.apikey = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.platform = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.apidbgrid = new System.Windows.Forms.DataGridView();
            this.tradpwd = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.apidbgrid)).BeginInit();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtTradePwd
            // 
            this.txtTradePwd.Location = new System.Drawing.Point(140, 198);
            this.txtTradePwd.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtTradePwd.Name = "txtTradePwd";
            this.txtTradePwd.Size = new System.Drawing.Size(280, 19);
            this.txtTradePwd.TabIndex = 25;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("SimSun-ExtB", 9F, System.Drawing.FontStyle.Bold);
            this.label5.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label5.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label5.Location = new System.Drawing.Point(57, 201);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(55, 12);
            this.label5.TabIndex = 24;
            this.label5.Text = "交易密码：";
            // 
            // btnConfig
            // 
            this.btnConfig.Font = new System.Drawing.Font("SimSun-ExtB", 9F, System.Drawing.FontStyle.Bold);
            this.btnConfig.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnConfig.Location = new System.Drawing.Point(364, 424);
            this.btnConfig.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.btnConfig.Name = "btnConfig";
            this.btnConfig.Size = new System.Drawing.Size(68, 31);
            this.btnConfig.TabIndex = 23;
            this.btnConfig.Text = "保存配置";
            this.btnConfig.UseVisualStyleBackColor = true;
            this.btnConfig.Click += new System.EventHandler(this.btnConfig_Click);
            // 
            // txtTaker
            // 
            this.txtTaker.Location = new System.Drawing.Point(140, 274);
            this.txtTaker.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtTaker.Name = "txtTaker";
            this.txtTaker.Size = new System.Drawing.Size(131, 19);
            this.txtTaker.TabIndex = 22;
            this.txtTaker.Text = "0.1";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("SimSun-ExtB", 9F, System.Drawing.FontStyle.Bold);
            this.label4.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label4.Location = new System.Drawing.Point(14, 277);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(90, 12);
            this.label4.TabIndex = 21;
            this.label4.Text = "手续费Taker(%)：";
            // 
            // txtMaker
            // 
            this.txtMaker.Location = new System.Drawing.Point(140, 233);
            this.txtMaker.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtMaker.Name = "txtMaker";
            this.txtMaker.Size = new System.Drawing.Size(131, 19);
            this.txtMaker.TabIndex = 20;
            this.txtMaker.Text = "0.1";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("SimSun-ExtB", 9F, System.Drawing.FontStyle.Bold);
            this.label3.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(14, 236);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(94, 12);
            this.label3.TabIndex = 19;
            this.label3.Text = "手续费Maket(%)：";
            // 
            // txtSecretKey
            // 
            this.txtSecretKey.Location = new System.Drawing.Point(141, 162);
            this.txtSecretKey.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtSecretKey.Name = "txtSecretKey";
            this.txtSecretKey.Size = new System.Drawing.Size(280, 19);
            this.txtSecretKey.TabIndex = 18;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("SimSun-ExtB", 9F, System.Drawing.FontStyle.Bold);
            this.label2.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(39, 165);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(72, 12);
            this.label2.TabIndex = 17;
            this.label2.Text = "Secret_key：";
            // 
            // txtApiKey
            // 
            this.txtApiKey.Location = new System.Drawing.Point(141, 123);
            this.txtApiKey.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtApiKey.Name = "txtApiKey";
            this.txtApiKey.Size = new System.Drawing.Size(280, 19);
            this.txtApiKey.TabIndex = 16;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("SimSun-ExtB", 9F, System.Drawing.FontStyle.Bold);
            this.label1.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(60, 126);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 12);
            this.label1.TabIndex = 15;
            this.label1.Text = "Api_key：";
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Font = new System.Drawing.Font("SimSun-ExtB", 9F, System.Drawing.FontStyle.Bold);
            this.label32.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label32.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label32.Location = new System.Drawing.Point(57, 90);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(55, 12);
            this.label32.TabIndex = 14;
            this.label32.Text = "交易网站：";
            // 
            // cbPlatform
            // 
            this.cbPlatform.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPlatform.FormattingEnabled = true;
            this.cbPlatform.Location = new System.Drawing.Point(141, 87);
            this.cbPlatform.Name = "cbPlatform";
            this.cbPlatform.Size = new System.Drawing.Size(131, 20);
            this.cbPlatform.TabIndex = 13;
            // 
            // taker
            // 
            this.taker.DataPropertyName = "taker";
            this.taker.HeaderText = "taker";
            this.taker.Name = "taker";
            this.taker.Visible = false;
            // 
            // maket
            // 
            this.maket.DataPropertyName = "maket";
            this.maket.HeaderText = "maket";
            this.maket.Name = "maket";
            this.maket.Visible = false;
            // 
            // secretkey
            // 
            this.secretkey.DataPropertyName = "secretkey";
            this.secretkey.HeaderText = "secretkey";
            this.secretkey.Name = "secretkey";
            this.secretkey.Visible = false;
            // 
            // apikey
            // 
            this.apikey.DataPropertyName = "apikey";
            this.apikey.HeaderText = "apikey";
            this.apikey.Name = "apikey";
            this.apikey.Visible = false;
            // 
            // platform
            // 
            this.platform.DataPropertyName = "platform";
            this.platform.HeaderText = "交易平台";
            this.platform.Name = "platform";
            this.platform.ReadOnly = true;
            this.platform.Width = 150;
            // 
            // apidbgrid
            // 
            this.apidbgrid.AllowUserToAddRows = false;
            this.apidbgrid.AllowUserToDeleteRows = false;
            this.apidbgrid.BackgroundColor = System.Drawing.SystemColors.ButtonFace;
            this.apidbgrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.apidbgrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.platform,
            this.apikey,
            this.secretkey,
            this.maket,
            this.taker,
            this.tradpwd});
            this.apidbgrid.Location = new System.Drawing.Point(2, 0);
            this.apidbgrid.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.apidbgrid.Name = "apidbgrid";
            this.apidbgrid.RowTemplate.Height = 27;
            this.apidbgrid.Size = new System.Drawing.Size(208, 464);
            this.apidbgrid.TabIndex = 0;
            this.apidbgrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.apidbgrid_CellClick);
            // 
            // tradpwd
            // 
            this.tradpwd.DataPropertyName = "tradpwd";
            this.tradpwd.HeaderText = "tradpwd";
            this.tradpwd.Name = "tradpwd";
            this.tradpwd.Visible = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.apidbgrid);
            this.panel1.Location = new System.Drawing.Point(11, 2);
            this.panel1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(211, 466);
            this.panel1.TabIndex = 2;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtTradePwd);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.btnConfig);
            this.groupBox1.Controls.Add(this.txtTaker);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.txtMaker);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.txtSecretKey);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.txtApiKey);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label32);
            this.groupBox1.Controls.Add(this.cbPlatform);
            this.groupBox1.Font = new System.Drawing.Font("SimSun-ExtB", 9F, System.Drawing.FontStyle.Bold);
            this.groupBox1.ForeColor = System.Drawing.Color.MidnightBlue;
            this.groupBox1.Location = new System.Drawing.Point(226, 2);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.groupBox1.Size = new System.Drawing.Size(441, 464);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "API设置";
            // 
            // apiForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(670, 482);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.groupBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "apiForm";
            this.Text = "API设置";
            this.Load += new System.EventHandler(this.apiForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.apidbgrid)).EndInit();
            this.panel1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TextBox txtTradePwd;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button btnConfig;
        private System.Windows.Forms.TextBox txtTaker;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtMaker;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtSecretKey;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtApiKey;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.ComboBox cbPlatform;
        private System.Windows.Forms.DataGridViewTextBoxColumn taker;
        private System.Windows.Forms.DataGridViewTextBoxColumn maket;
        private System.Windows.Forms.DataGridViewTextBoxColumn secretkey;
        private System.Windows.Forms.DataGridViewTextBoxColumn apikey;
        private System.Windows.Forms.DataGridViewTextBoxColumn platform;
        private System.Windows.Forms.DataGridView apidbgrid;
        private System.Windows.Forms.DataGridViewTextBoxColumn tradpwd;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBox1;
    }
}
