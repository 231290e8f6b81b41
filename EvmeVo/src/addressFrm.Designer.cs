namespace EvmeVo
{
    partial class addressFrm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(addressFrm));
            this.lkbarcode = new System.Windows.Forms.LinkLabel();
            this.lkcopy = new System.Windows.Forms.LinkLabel();
            this.pb2barcode = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pb2barcode)).BeginInit();
            this.SuspendLayout();
            // 
            // lkbarcode
            // 
            this.lkbarcode.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lkbarcode.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lkbarcode.Location = new System.Drawing.Point(13, 220);
            this.lkbarcode.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lkbarcode.Name = "lkbarcode";
            this.lkbarcode.Size = new System.Drawing.Size(295, 12);
            this.lkbarcode.TabIndex = 5;
            this.lkbarcode.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lkcopy
            // 
            this.lkcopy.AutoSize = true;
            this.lkcopy.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lkcopy.Location = new System.Drawing.Point(120, 251);
            this.lkcopy.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lkcopy.Name = "lkcopy";
            this.lkcopy.Size = new System.Drawing.Size(53, 12);
            this.lkcopy.TabIndex = 4;
            this.lkcopy.TabStop = true;
            this.lkcopy.Text = "复制地址";
            this.lkcopy.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lkcopy_LinkClicked);
            // 
            // pb2barcode
            // 
            this.pb2barcode.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pb2barcode.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pb2barcode.Location = new System.Drawing.Point(48, 14);
            this.pb2barcode.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.pb2barcode.Name = "pb2barcode";
            this.pb2barcode.Size = new System.Drawing.Size(212, 191);
            this.pb2barcode.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pb2barcode.TabIndex = 3;
            this.pb2barcode.TabStop = false;
            // 
            // addressFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(321, 277);
            this.Controls.Add(this.lkbarcode);
            this.Controls.Add(this.lkcopy);
            this.Controls.Add(this.pb2barcode);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "addressFrm";
            this.Text = "ROBOT地址";
            this.Load += new System.EventHandler(this.addressFrm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pb2barcode)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.LinkLabel lkbarcode;
        private System.Windows.Forms.LinkLabel lkcopy;
        private System.Windows.Forms.PictureBox pb2barcode;
    }
}
