using System;
using System.IO;
using Serilog;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Parsing;

namespace Dalnetix.ActivityCR.Service.CLM
{
    /// <summary>
    /// Razitkuje PDF kodem zakazky a datem pripravy. Razitkuje VSECHNY stranky v DOLNIM OKRAJI.
    /// Pri jakekoli chybe vraci null - generovani stampled kopie je volitelne.
    /// </summary>
    public static class PdfJobCodeStamper
    {
        private static readonly ILogger Log = Serilog.Log.ForContext(typeof(PdfJobCodeStamper));

        /// <summary>
        /// Vrati razitkovanou kopii PDF, nebo null pokud se nastampovat nepovedlo /
        /// nema co stampovat / vstup neni PDF.
        /// </summary>
        public static byte[] Stamp(byte[] pdf, string jobCode, DateTime? dateOfPreparation)
        {
            // Only input starting with the "%PDF" header is stamped; anything shorter than four
            // bytes or without it returns null, not an exception.
            if (pdf == null || pdf.Length < 4 || pdf[0] != (byte)'%' || pdf[1] != (byte)'P'
                || pdf[2] != (byte)'D' || pdf[3] != (byte)'F')
            {
                return null;
            }
            try
            {
                using (var doc = new PdfLoadedDocument(new MemoryStream(pdf)))
                {
                    var font = new PdfStandardFont(PdfFontFamily.Helvetica, 8);
                    // With a null date the format yields an empty part and Trim drops the trailing
                    // spaces, so only the job code remains.
                    string text = $"{jobCode}   {dateOfPreparation:yyyy-MM-dd}".Trim();
                    foreach (PdfPageBase page in doc.Pages)
                    {
                        // The origin is the top-left corner, so Height - 24 puts the text 24
                        // points above the bottom edge, 24 points from the left.
                        page.Graphics.DrawString(
                            text,
                            font,
                            PdfBrushes.Black,
                            24,
                            page.Size.Height - 24);
                    }
                    using (var output = new MemoryStream())
                    {
                        doc.Save(output);
                        // The document is closed only after saving into the output stream;
                        // output.ToArray still works because that stream stays open until its
                        // using block ends.
                        doc.Close(true);
                        return output.ToArray();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any load, draw or save failure is logged and swallowed, so callers must handle
                // null as "no stamped copy".
                Log.Warning(ex, "PDF job code stamping selhalo - stamped kopie se nevytvori");
                return null;
            }
        }
    }
}
