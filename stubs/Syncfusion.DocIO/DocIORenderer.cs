// Stand-in for Syncfusion.DocIORenderer.DocIORenderer (Syncfusion Word-to-PDF converter): lays the Word document
// out on PDF pages with PDFsharp: paragraphs with their fonts, sizes, colours, alignment, spacing and indents,
// list bullets, line and page breaks, tables with borders and shading, pictures, check boxes, headers and footers.
using Syncfusion.DocIO.DLS;
using Syncfusion.Pdf;

namespace Syncfusion.DocIORenderer
{
    public class DocIORenderer
    {
        public PdfDocument ConvertToPDF(WordDocument document)
        {
            var pdf = new PdfDocument();
            new WordLayout(document, pdf.Inner).Render();
            return pdf;
        }
    }
}
