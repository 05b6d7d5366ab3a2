// Stand-in for Syncfusion.Pdf.Graphics.PdfGraphics (Syncfusion Essential PDF): text, images and rectangles
// drawn through PDFsharp's XGraphics, top-left origin, sizes in points.
using System;
using System.Collections.Generic;
using System.Linq;
using PdfSharp.Drawing;
using Syncfusion.Drawing;

namespace Syncfusion.Pdf.Graphics
{
    public class PdfGraphics
    {
        private readonly Action<Action<XGraphics>> _draw;
        private double _alpha = 1;

        /// <summary>draw runs each drawing step on the target's XGraphics, at once or later.</summary>
        internal PdfGraphics(Action<Action<XGraphics>> draw)
        {
            _draw = draw;
        }

        /// <summary>Applies to the text and shapes drawn after it (1 opaque, 0 invisible).</summary>
        public void SetTransparency(float alpha)
        {
            _alpha = Math.Clamp(alpha, 0f, 1f);
        }

        public void DrawString(string s, PdfFont font, PdfBrush brush, float x, float y)
        {
            var xBrush = brush.ToXBrush(_alpha);
            _draw(g => g.DrawString(s ?? "", font.ToXFont(), xBrush, x, y, XStringFormats.TopLeft));
        }

        /// <summary>Writes the text inside the rectangle, wrapped at words when asked, aligned both ways.</summary>
        public void DrawString(string s, PdfFont font, PdfBrush brush, RectangleF layoutRectangle, PdfStringFormat format)
        {
            var xBrush = brush.ToXBrush(_alpha);
            format ??= new PdfStringFormat();
            _draw(g =>
            {
                var xFont = font.ToXFont();
                var lines = format.WordWrap == PdfWordWrapType.Word
                    ? Wrap(g, s ?? "", xFont, layoutRectangle.Width)
                    : (s ?? "").Split('\n').Select(l => l.TrimEnd('\r')).ToList();
                var lineHeight = xFont.GetHeight();
                var total = lineHeight * lines.Count;
                double top = layoutRectangle.Y;
                if (format.LineAlignment == PdfVerticalAlignment.Middle)
                {
                    top += (layoutRectangle.Height - total) / 2;
                }
                foreach (var line in lines)
                {
                    double left = layoutRectangle.X;
                    if (format.Alignment == PdfTextAlignment.Center)
                    {
                        left += (layoutRectangle.Width - g.MeasureString(line, xFont).Width) / 2;
                    }
                    g.DrawString(line, xFont, xBrush, left, top, XStringFormats.TopLeft);
                    top += lineHeight;
                }
            });
        }

        /// <summary>
        /// Images ignore the transparency set through SetTransparency in this stub, because _alpha
        /// is never read here; in Syncfusion, that transparency applies to images drawn after it
        /// too.
        /// </summary>
        public void DrawImage(PdfImage image, float x, float y, float width, float height)
        {
            _draw(g => g.DrawImage(image.ToXImage(), x, y, width, height));
        }

        public void DrawImage(PdfImage image, RectangleF rectangle)
        {
            DrawImage(image, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        }

        public void DrawRectangle(PdfPen pen, PdfBrush brush, RectangleF rectangle)
        {
            var xPen = pen.ToXPen(_alpha);
            var xBrush = brush.ToXBrush(_alpha);
            _draw(g => g.DrawRectangle(xPen, xBrush, new XRect(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height)));
        }

        private static List<string> Wrap(XGraphics g, string text, XFont font, double width)
        {
            var lines = new List<string>();
            foreach (var paragraph in text.Replace("\r", "").Split('\n'))
            {
                var current = "";
                foreach (var word in paragraph.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                {
                    var candidate = current.Length == 0 ? word : current + " " + word;
                    if (current.Length > 0 && g.MeasureString(candidate, font).Width > width)
                    {
                        lines.Add(current);
                        current = word;
                    }
                    else
                    {
                        current = candidate;
                    }
                }
                lines.Add(current);
            }
            return lines;
        }
    }
}
