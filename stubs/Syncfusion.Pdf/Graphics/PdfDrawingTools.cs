// Stand-in for Syncfusion.Pdf.Graphics fonts, brushes, pens, images and string formats (Syncfusion Essential
// PDF), each turned into its PDFsharp counterpart when drawn.
using System;
using System.IO;
using System.Text;
using PdfSharp.Drawing;
using Syncfusion.Drawing;

namespace Syncfusion.Pdf.Graphics
{
    public enum PdfFontFamily
    {
        Helvetica
    }

    public abstract class PdfFont
    {
        protected PdfFont(float size)
        {
            Size = size;
        }

        public float Size { get; }

        internal abstract XFont ToXFont();
    }

    public class PdfStandardFont : PdfFont
    {
        public PdfStandardFont(PdfFontFamily fontFamily, float size) : base(size)
        {
            FontResolver.EnsureInstalled();
            FontFamily = fontFamily;
        }

        public PdfFontFamily FontFamily { get; }

        /// <summary>Kept only: the font is embedded as Unicode, so every encoding's text is written.</summary>
        internal Encoding TextEncoding { get; private set; }

        public void SetTextEncoding(Encoding encoding)
        {
            TextEncoding = encoding;
        }

        internal override XFont ToXFont() => new XFont(FontFamily.ToString(), Math.Max(Size, 0.5f), XFontStyleEx.Regular);
    }

    public class PdfBrush
    {
        internal PdfBrush(Color color)
        {
            Color = color;
        }

        internal Color Color { get; }

        internal XBrush ToXBrush(double alpha) => new XSolidBrush(XColor.FromArgb((int)(Color.A * alpha), Color.R, Color.G, Color.B));
    }

    public static class PdfBrushes
    {
        public static PdfBrush Black => new PdfBrush(Color.Black);
        public static PdfBrush White => new PdfBrush(Color.White);
    }

    public class PdfPen
    {
        internal PdfPen(Color color, float width = 1)
        {
            Color = color;
            Width = width;
        }

        internal Color Color { get; }
        internal float Width { get; }

        internal XPen ToXPen(double alpha) => new XPen(XColor.FromArgb((int)(Color.A * alpha), Color.R, Color.G, Color.B), Width);
    }

    public static class PdfPens
    {
        public static PdfPen White => new PdfPen(Color.White);
    }

    public abstract class PdfImage
    {
        internal abstract XImage ToXImage();
    }

    /// <summary>A JPEG, PNG or BMP picture.</summary>
    public class PdfBitmap : PdfImage
    {
        private readonly byte[] _data;
        private XImage _image;

        public PdfBitmap(Stream stream)
        {
            var buffer = new MemoryStream();
            stream.CopyTo(buffer);
            _data = buffer.ToArray();
        }

        internal override XImage ToXImage() => _image ??= ImageLoader.Load(_data);
    }

    public enum PdfTextAlignment
    {
        Left,
        Center
    }

    public enum PdfVerticalAlignment
    {
        Top,
        Middle
    }

    public enum PdfWordWrapType
    {
        None,
        Word
    }

    public class PdfStringFormat
    {
        public PdfTextAlignment Alignment { get; set; }
        public PdfVerticalAlignment LineAlignment { get; set; }
        /// <summary>
        /// A new format has WordWrap None in this stub, since None is the enum's first value, so
        /// text is not wrapped unless asked; in Syncfusion, a new PdfStringFormat wraps at words by
        /// default.
        /// </summary>
        public PdfWordWrapType WordWrap { get; set; }
    }

    /// <summary>Drawing kept to be played later inside a box, such as a signature's appearance.</summary>
    public class PdfTemplate
    {
        private readonly System.Collections.Generic.List<Action<XGraphics>> _steps = new();

        internal PdfTemplate()
        {
            Graphics = new PdfGraphics(step => _steps.Add(step));
        }

        public PdfGraphics Graphics { get; }

        internal bool IsEmpty => _steps.Count == 0;

        internal void Play(XGraphics target)
        {
            foreach (var step in _steps)
            {
                step(target);
            }
        }
    }
}
