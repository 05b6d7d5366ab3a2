// Stand-in for Syncfusion.Pdf.Parsing.PdfLoadedDocument, PdfLoadedPage and PdfLoadedPageCollection (Syncfusion
// Essential PDF): an existing PDF opened for change with PDFsharp; its text is read with PdfPig.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PdfSharp.Pdf.IO;
using Syncfusion.Drawing;

namespace Syncfusion.Pdf.Parsing
{
    public class PdfLoadedDocument : IDisposable
    {
        private readonly byte[] _data;
        private readonly Stream _source;
        private readonly List<PdfLoadedPage> _pages;
        private UglyToad.PdfPig.PdfDocument _text;

        /// <summary>Reads the whole stream, from its start when it can seek.</summary>
        public PdfLoadedDocument(Stream file)
        {
            FontResolver.EnsureInstalled();
            _source = file;
            if (file.CanSeek)
            {
                file.Position = 0;
            }
            var buffer = new MemoryStream();
            file.CopyTo(buffer);
            _data = buffer.ToArray();
            Inner = PdfReader.Open(new MemoryStream(_data), PdfDocumentOpenMode.Modify);
            _pages = Inner.Pages.Cast<PdfSharp.Pdf.PdfPage>().Select((p, i) => new PdfLoadedPage(p, () => ReadWords(i))).ToList();
            Pages = new PdfLoadedPageCollection(_pages);
        }

        internal PdfSharp.Pdf.PdfDocument Inner { get; }

        internal List<Security.PdfSignature> Signatures { get; } = new List<Security.PdfSignature>();

        public PdfLoadedPageCollection Pages { get; }

        /// <summary>Writes the whole document; saving into the stream it was loaded from replaces that stream's content.</summary>
        public void Save(Stream stream)
        {
            foreach (var page in _pages)
            {
                page.FinishDrawing();
            }
            foreach (var signature in Signatures)
            {
                signature.Apply();
            }
            if (ReferenceEquals(stream, _source) && stream.CanSeek)
            {
                stream.SetLength(0);
            }
            Inner.Save(stream, false);
        }

        public void Close(bool completely)
        {
            // The flag is ignored and the document is always disposed, whereas Syncfusion releases
            // everything only when completely is true.
            Dispose();
        }

        public void Dispose()
        {
            _text?.Dispose();
            _text = null;
            Inner.Close();
        }

        private List<TextWord> ReadWords(int pageIndex)
        {
            _text ??= UglyToad.PdfPig.PdfDocument.Open(_data);
            var page = _text.GetPage(pageIndex + 1);
            var height = page.Height;
            return page.GetWords().Select(w => new TextWord
            {
                Text = w.Text,
                Bounds = new RectangleF((float)w.BoundingBox.Left, (float)(height - w.BoundingBox.Top),
                    (float)w.BoundingBox.Width, (float)w.BoundingBox.Height)
            }).ToList();
        }
    }

    public class PdfLoadedPage : PdfPageBase
    {
        internal PdfLoadedPage(PdfSharp.Pdf.PdfPage page, Func<List<TextWord>> words) : base(page, words)
        {
        }
    }

    public class PdfLoadedPageCollection : IEnumerable
    {
        private readonly List<PdfLoadedPage> _pages;

        internal PdfLoadedPageCollection(List<PdfLoadedPage> pages)
        {
            _pages = pages;
        }

        public PdfPageBase this[int index] => _pages[index];

        public int Count => _pages.Count;

        public IEnumerator GetEnumerator() => _pages.GetEnumerator();
    }
}
