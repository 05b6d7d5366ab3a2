// Stand-in for Syncfusion.Pdf.PdfPageBase (Syncfusion Essential PDF): a page of a loaded document, drawn on
// through PDFsharp, its text read through PdfPig.
using System;
using System.Collections.Generic;
using System.Linq;
using PdfSharp.Drawing;
using Syncfusion.Drawing;
using Syncfusion.Pdf.Graphics;

namespace Syncfusion.Pdf
{
    public abstract class PdfPageBase
    {
        private PdfGraphics _graphics;
        private XGraphics _xGraphics;

        internal PdfPageBase(PdfSharp.Pdf.PdfPage page, Func<List<TextWord>> words)
        {
            Inner = page;
            Words = words;
        }

        internal PdfSharp.Pdf.PdfPage Inner { get; }

        /// <summary>The page's words as they stood when the document was loaded, top-left origin.</summary>
        internal Func<List<TextWord>> Words { get; }

        public SizeF Size => new SizeF((float)Inner.Width.Point, (float)Inner.Height.Point);

        /// <summary>Drawing is appended over the page content; the origin is the top-left corner.</summary>
        public PdfGraphics Graphics => _graphics ??= new PdfGraphics(draw => draw(_xGraphics ??= XGraphics.FromPdfPage(Inner, XGraphicsPdfPageOptions.Append)));

        /// <summary>The text, one line a row, lines in reading order.</summary>
        public string ExtractText(bool layout)
        {
            return string.Join(Environment.NewLine, GroupLines().Select(l => l.Text));
        }

        public string ExtractText(out TextLineCollection textLines)
        {
            textLines = new TextLineCollection();
            textLines.TextLine.AddRange(GroupLines());
            return string.Join(Environment.NewLine, textLines.TextLine.Select(l => l.Text));
        }

        /// <summary>Ends the drawing on this page, so the document can be saved.</summary>
        internal void FinishDrawing()
        {
            _xGraphics?.Dispose();
            _xGraphics = null;
        }

        private List<TextLine> GroupLines()
        {
            var lines = new List<TextLine>();
            foreach (var word in Words().OrderBy(w => w.Bounds.Y + w.Bounds.Height).ThenBy(w => w.Bounds.X))
            {
                var bottom = word.Bounds.Y + word.Bounds.Height;
                var line = lines.LastOrDefault();
                if (line == null || Math.Abs(line.Bottom - bottom) > Math.Max(1f, word.Bounds.Height / 2))
                {
                    line = new TextLine { Bottom = bottom };
                    lines.Add(line);
                }
                line.WordCollection.Add(word);
            }
            foreach (var line in lines)
            {
                line.WordCollection.Sort((a, b) => a.Bounds.X.CompareTo(b.Bounds.X));
                line.Text = string.Join(" ", line.WordCollection.Select(w => w.Text));
            }
            return lines;
        }
    }

    public class TextLineCollection
    {
        public List<TextLine> TextLine { get; } = new List<TextLine>();
    }

    public class TextLine
    {
        internal float Bottom { get; set; }

        public string Text { get; internal set; }

        public List<TextWord> WordCollection { get; } = new List<TextWord>();
    }

    public class TextWord
    {
        public string Text { get; internal set; }

        /// <summary>Top-left origin, in points.</summary>
        public RectangleF Bounds { get; internal set; }
    }
}
