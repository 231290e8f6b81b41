/*
 * Shows Program.coinAddress both as a QR code image and as text when the form loads, and puts the
 * same address on the clipboard when the copy link is clicked. On load the address is encoded at
 * the highest error-correction level, rendered to PNG bytes in memory, then decoded and copied
 * into a bitmap for the picture box.
 */
using Gma.QrCodeNet.Encoding;
using Gma.QrCodeNet.Encoding.Windows.Render;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace EvmeVo
{
    public partial class addressFrm : Form
    {
        public addressFrm()
        {
            this.InitializeComponent();
        }

        private void addressFrm_Load(object sender, EventArgs e)
        {
            QrEncoder qrEncoder = new QrEncoder(ErrorCorrectionLevel.H);
            QrCode qrCode;

            qrEncoder.TryEncode(Program.coinAddress, out qrCode);
            // Each module is drawn 4 pixels square with a two-module white border. A 25-module
            // matrix therefore gives a (25 + 2×2) × 4 = 116-pixel square image, which the Zoom
            // picture box then scales to fit.
            GraphicsRenderer graphicRenderer = new GraphicsRenderer(new FixedModuleSize(4, QuietZoneModules.Two), System.Drawing.Brushes.Black, System.Drawing.Brushes.White);

            using (MemoryStream ms = new MemoryStream())
            {
                graphicRenderer.WriteToStream(qrCode.Matrix, ImageFormat.Png, ms);

                // A copy, because an image read from a stream needs that stream for as long as it
                // is drawn, and this one is disposed at the end of the block.
                using (System.Drawing.Image streamed = System.Drawing.Image.FromStream(ms))
                {
                    System.Drawing.Image codeimg = new Bitmap(streamed);
                    this.pb2barcode.Image = codeimg;
                }
            }
            this.lkbarcode.Text = Program.coinAddress;
            EvmeVo.Common.MultiLanguage.SetDefaultLanguage(Program.lang);
        }
        
        private void lkcopy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Clipboard.SetText(Program.coinAddress);
        }
    }
}
