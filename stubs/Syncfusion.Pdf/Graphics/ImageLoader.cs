// Stand-in for the picture decoding of Syncfusion.Pdf: SkiaSharp decodes any common picture format and hands
// PDFsharp a 32-bit PNG, which it can embed.
using System.IO;
using PdfSharp.Drawing;
using SkiaSharp;

namespace Syncfusion.Pdf.Graphics
{
    internal static class ImageLoader
    {
        internal static XImage Load(byte[] data)
        {
            using var bitmap = SKBitmap.Decode(data);
            if (bitmap == null)
            {
                return XImage.FromStream(new MemoryStream(data));
            }
            using var rgba = bitmap.Copy(SKColorType.Rgba8888);
            using var png = (rgba ?? bitmap).Encode(SKEncodedImageFormat.Png, 100);
            return XImage.FromStream(new MemoryStream(png.ToArray()));
        }
    }
}
