// Stand-in for Syncfusion.Pdf.PdfDocument, PdfDocumentInformation, PdfPageSettings, PdfMargins and PdfPageSize
// (Syncfusion Essential PDF). A new document is a PDFsharp document that the Word and Excel renderers fill.
using System;
using System.IO;
using Syncfusion.Drawing;

namespace Syncfusion.Pdf
{
    public class PdfDocument
    {
        public PdfDocument()
        {
            FontResolver.EnsureInstalled();
            Inner = new PdfSharp.Pdf.PdfDocument();
        }

        internal PdfSharp.Pdf.PdfDocument Inner { get; }

        public PdfDocumentInformation DocumentInformation { get; } = new PdfDocumentInformation();

        public PdfPageSettings PageSettings { get; } = new PdfPageSettings();

        public void Save(Stream stream)
        {
            if (Inner.PageCount == 0)
            {
                Inner.AddPage();
            }
            DocumentInformation.CopyTo(Inner.Info);
            Inner.Save(stream, false);
        }

        public void Close()
        {
            Inner.Close();
        }
    }

    public class PdfDocumentInformation
    {
        public string Producer { get; set; }

        public DateTime CreationDate { get; set; } = DateTime.Now;

        internal void CopyTo(PdfSharp.Pdf.PdfDocumentInformation info)
        {
            if (Producer != null)
            {
                info.Elements.SetString("/Producer", Producer);
            }
            info.CreationDate = CreationDate;
        }
    }

    public class PdfPageSettings
    {
        public PdfMargins Margins { get; } = new PdfMargins();

        /// <summary>Page size in points; A4 unless set.</summary>
        public SizeF Size { get; set; } = PdfPageSize.A4;
    }

    public class PdfMargins
    {
        public float Left { get; set; } = 40;
        public float Right { get; set; } = 40;
        public float Top { get; set; } = 40;
        public float Bottom { get; set; } = 40;
    }

    public static class PdfPageSize
    {
        public static readonly SizeF A4 = new SizeF(595, 842);
    }
}
