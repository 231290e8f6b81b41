// Stand-in for the QrCode.Net library, which is not served here: only the members addressFrm
// calls. QRCoder does the encoding; the renderer draws the modules itself.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using QRCoder;

namespace Gma.QrCodeNet.Encoding
{
    public enum ErrorCorrectionLevel
    {
        H
    }

    public class QrCode
    {
        /// <summary>
        /// The modules without a quiet zone, [x, y], true for dark.
        /// </summary>
        public bool[,] Matrix { get; internal set; }
    }

    public class QrEncoder
    {
        private readonly QRCodeGenerator.ECCLevel level;

        public QrEncoder(ErrorCorrectionLevel level)
        {
            // The level argument is ignored and H is always used in this stub, whereas
            // QrCode.Net's QrEncoder encodes at the level it is given.
            this.level = QRCodeGenerator.ECCLevel.H;
        }

        public bool TryEncode(string content, out QrCode qrCode)
        {
            qrCode = new QrCode();
            if (content == null)
                return false;
            using (var generator = new QRCodeGenerator())
            using (QRCodeData data = generator.CreateQrCode(content, level))
            {
                // QRCoder's matrix carries a four-module quiet zone on each side; it is cut off here.
                int size = data.ModuleMatrix.Count - 8;
                var matrix = new bool[size, size];
                for (int y = 0; y < size; y++)
                    for (int x = 0; x < size; x++)
                        matrix[x, y] = data.ModuleMatrix[y + 4][x + 4];
                qrCode.Matrix = matrix;
            }
            return true;
        }
    }
}

namespace Gma.QrCodeNet.Encoding.Windows.Render
{
    public enum QuietZoneModules
    {
        Two = 2
    }

    public class FixedModuleSize
    {
        public FixedModuleSize(int moduleSize, QuietZoneModules quietZone)
        {
            ModuleSize = moduleSize;
            QuietZone = (int)quietZone;
        }

        internal int ModuleSize { get; }
        internal int QuietZone { get; }
    }

    public class GraphicsRenderer
    {
        private readonly FixedModuleSize size;
        private readonly Brush darkBrush;
        private readonly Brush lightBrush;

        public GraphicsRenderer(FixedModuleSize size, Brush darkBrush, Brush lightBrush)
        {
            this.size = size;
            this.darkBrush = darkBrush;
            this.lightBrush = lightBrush;
        }

        public void WriteToStream(bool[,] matrix, ImageFormat imageFormat, Stream stream)
        {
            int modules = matrix.GetLength(0);
            int pixels = (modules + 2 * size.QuietZone) * size.ModuleSize;
            using (var bitmap = new Bitmap(pixels, pixels))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.FillRectangle(lightBrush, 0, 0, pixels, pixels);
                    for (int y = 0; y < modules; y++)
                        for (int x = 0; x < modules; x++)
                            if (matrix[x, y])
                                g.FillRectangle(darkBrush, (x + size.QuietZone) * size.ModuleSize, (y + size.QuietZone) * size.ModuleSize, size.ModuleSize, size.ModuleSize);
                }
                bitmap.Save(stream, imageFormat);
            }
        }
    }
}
