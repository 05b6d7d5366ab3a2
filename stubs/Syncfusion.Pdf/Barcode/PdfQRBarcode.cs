// Stand-in for Syncfusion.Pdf.Barcode.PdfBidimensionalBarcode and PdfQRBarcode (Syncfusion Essential PDF);
// the QR code is drawn by QRCoder.
using System.IO;
using QRCoder;

namespace Syncfusion.Pdf.Barcode
{
    public abstract class PdfBidimensionalBarcode
    {
        public string Text { get; set; }

        /// <summary>Width of one module (square), in pixels of the image.</summary>
        public float XDimension { get; set; } = 1;

        /// <summary>The barcode as a PNG image.</summary>
        public abstract Stream ToImage();
    }

    public class PdfQRBarcode : PdfBidimensionalBarcode
    {
        public override Stream ToImage()
        {
            using var generator = new QRCodeGenerator();
            using var data = generator.CreateQrCode(Text ?? string.Empty, QRCodeGenerator.ECCLevel.M);
            var png = new PngByteQRCode(data).GetGraphic(System.Math.Max(1, (int)XDimension));
            return new MemoryStream(png);
        }
    }
}
