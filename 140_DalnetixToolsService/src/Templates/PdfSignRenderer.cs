/*
 * Digitally signs a PDF template with a certificate from the export context's secure storage,
 * placing signatures where the text "[PODPIS]" appears. GetSignatureBounds scans every page's text
 * lines for that marker and uses findMyWordsBounds to merge the marker's words into one rectangle.
 * Render creates a CAdES SHA-512 signature on the first marker's page, or on page 0 when no marker
 * exists, with an optional timestamp server. When visible signatures are enabled, each marker
 * rectangle gets a white background, an optional image, the subject name and a dated description.
 * Between markers the document is saved into the output stream and reloaded from it before the
 * next signature is created.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Welvolor.Templates;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Tools.Service.Contract;
using Dalnetix.Templates;
using Serilog;
using Spring.Util;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Parsing;
using Syncfusion.Pdf.Security;

namespace Dalnetix.Tools.Service.Templates
{
    public class PdfSignRenderer : IRender
    {
        public ISecureStorage SecureStorage { get; set; }

        public void Render(ITemplate template, IDataAdapter data, Stream stream)
        {
            // The adapter must be a BaseDalnetixDataAdapter; a null or other adapter type fails
            // here, before the IsPdf check.
            AssertUtils.ArgumentNotNull(data as BaseDalnetixDataAdapter, "Data adapter");

            if ((data as BaseDalnetixDataAdapter).IsPdf && data?.Data is PdfSignExportContext)
            {
                // template.Data must hold the raw PDF bytes; the cast throws for any other type.
                var doc = new PdfLoadedDocument(new MemoryStream((byte[])template.Data));
                var signData = (PdfSignExportContext) (data?.Data);

                var secureStorage = signData.SecureStorage;
                var options = signData.Options;
                PdfCertificate cert = new PdfCertificate(secureStorage.GetCertificate());

                List<Tuple<PdfPageBase, RectangleF>> signBounds = new List<Tuple<PdfPageBase, RectangleF>>();

                // found is true when at least one marker rectangle exists, and signBounds then
                // lists them in page order, then line order.
                bool found = GetSignatureBounds(doc, out signBounds);
                PdfPageBase pageToSign = found ? signBounds[0].Item1 : doc.Pages[0];

                var signature = new PdfSignature(doc, pageToSign, cert, "DigitalSignature");
                signature.Settings.CryptographicStandard = CryptographicStandard.CADES;
                signature.Settings.DigestAlgorithm = DigestAlgorithm.SHA512;

                // A timestamp server is attached only when a URL is configured, and the timeout is
                // overridden only when one is given.
                if (options.TimeStampServerURL != null)
                {
                    signature.TimeStampServer = new TimeStampServer(new Uri(options.TimeStampServerURL),
                        options.TimeStampServerUserName, options.TimeStampServerPassword);
                    if (options.TimeStampServerTimeOut.HasValue)
                    {
                        signature.TimeStampServer.TimeOut = options.TimeStampServerTimeOut.Value;
                    }
                }

                // Without any marker no appearance is drawn, so the signature stays invisible on
                // page 0 even if DrawVisibleSignature is set.
                if (options.DrawVisibleSignature & found)
                {
                    for (int i = 0; i < signBounds.Count; i++)
                    {
                        var boundsTuple = signBounds[i];
                        var page = boundsTuple.Item1;
                        RectangleF bounds = boundsTuple.Item2;
                        signature.Location = bounds.Location;
                        signature.Bounds = bounds;
                        // Appearance graphics use coordinates relative to the signature box, so
                        // every drawing below spans (0, 0, width, height) instead of the page
                        // location.
                        signature.Appearance.Normal.Graphics.DrawRectangle(PdfPens.White, PdfBrushes.White,
                            new RectangleF(0, 0, signature.Bounds.Width,
                                signature.Bounds.Height)); //set background color white
                        //Draw the image into signature appearance.
                        bool drawSubjectOverlay = options.DrawSignatureImage &&
                                                  File.Exists(options.VisibleSignatureImageFilePath) &&
                                                  (options.DrawSubjectName ||
                                                   options.DrawDescriptionWithSubjectNameAndDate);
                        bool drawImage = options.DrawSignatureImage &&
                                         File.Exists(options.VisibleSignatureImageFilePath);
                        if (drawImage)
                        {
                            PdfBitmap image = new PdfBitmap(new FileStream(options.VisibleSignatureImageFilePath,
                                FileMode.Open, FileAccess.Read));

                            //Enable the transparency for signature image if subject name and description with subject name and date is enabled.
                            if (drawSubjectOverlay)
                            {
                                // Transparency is set before the image is drawn; the text blocks
                                // below reset it to 1 so their text is fully opaque.
                                signature.Appearance.Normal.Graphics.SetTransparency(0.2f);
                            }

                            signature.Appearance.Normal.Graphics.DrawImage(image,
                                new RectangleF(0, 0, signature.Bounds.Width,
                                    signature.Bounds.Height)); //Draw image into bounds
                        }

                        if (options.DrawSubjectName)
                        {
                            // The font height is one third of the box height, so a 60-point-tall
                            // marker gives a 20-point font; Encoding.GetEncoding throws if
                            // CodePage is unknown.
                            PdfStandardFont signatureFont = new PdfStandardFont(PdfFontFamily.Helvetica, bounds.Height / 3);
                            signatureFont.SetTextEncoding(Encoding.GetEncoding(options.CodePage));

                            PdfStringFormat stringFormat = new PdfStringFormat();
                            stringFormat.Alignment = PdfTextAlignment.Center;
                            stringFormat.LineAlignment = PdfVerticalAlignment.Middle;

                            stringFormat.WordWrap = PdfWordWrapType.Word;

                            //Disable the transparency for subject name display.
                            if (drawSubjectOverlay)
                            {
                                signature.Appearance.Normal.Graphics.SetTransparency(1f);
                            }

                            //Draw the subject name into signature appearance.
                            RectangleF rect = new RectangleF(0, 0,
                                options.DrawDescriptionWithSubjectNameAndDate ? bounds.Width / 2 : bounds.Width,
                                bounds.Height);
                            signature.Appearance.Normal.Graphics.DrawString(signature.Certificate.SubjectName ?? "",
                                signatureFont, PdfBrushes.Black, rect, stringFormat);
                        }

                        if (options.DrawDescriptionWithSubjectNameAndDate)
                        {
                            // The description uses a smaller font, one fifth of the box height, so
                            // a 60-point box gives 12 points.
                            PdfStandardFont signatureFont = new PdfStandardFont(PdfFontFamily.Helvetica, bounds.Height / 5);
                            signatureFont.SetTextEncoding(Encoding.GetEncoding(options.CodePage));

                            PdfStringFormat stringFormat = new PdfStringFormat();
                            stringFormat.Alignment = PdfTextAlignment.Center;
                            stringFormat.LineAlignment = PdfVerticalAlignment.Middle;

                            stringFormat.WordWrap = PdfWordWrapType.Word;

                            //Disable the transparency for subject name display.
                            if (drawSubjectOverlay)
                            {
                                signature.Appearance.Normal.Graphics.SetTransparency(1f);
                            }

                            // The description moves to the right half when a subject name or image
                            // is also present: for a 200-wide box, x = 100 and width = 100;
                            // otherwise it fills the whole box. With an image but no subject name,
                            // the image still covers the full width beneath it.
                            RectangleF rect = new RectangleF(
                                (options.DrawSubjectName | drawImage) ? bounds.Width / 2 : 0, 0,
                                options.DrawSubjectName || drawImage ? bounds.Width / 2 : bounds.Width, bounds.Height);
                            // The template receives the subject name as {0} and the current local
                            // time, formatted with DateTimeFormat, as {1}.
                            signature.Appearance.Normal.Graphics.DrawString(
                                string.Format(options.VisibleSignatureDescriptionTemplate, signature.Certificate.SubjectName,
                                    DateTime.Now.ToString(options.DateTimeFormat)),
                                signatureFont, PdfBrushes.Black, rect, stringFormat);
                        }

                        // For every marker except the last, the current signature is written by
                        // saving into the output stream, and the result is reloaded so the next
                        // signature is added to a document that already carries the earlier ones.
                        if (i < signBounds.Count - 1)
                        {
                            doc.Save(stream);
                            doc = new PdfLoadedDocument(stream);
                            // signBounds is replaced by this rescan, so the loop bound and the
                            // next iteration's rectangle come from the reloaded document.
                            found = GetSignatureBounds(doc, out signBounds);
                            if (found && signBounds.Count>i)
                            {
                                pageToSign = signBounds[i+1].Item1;
                                signature = new PdfSignature(doc, pageToSign, cert, "DigitalSignature");
                                signature.Settings.CryptographicStandard = CryptographicStandard.CADES;
                                signature.Settings.DigestAlgorithm = DigestAlgorithm.SHA512;
                                if (options.TimeStampServerURL != null)
                                {
                                    signature.TimeStampServer = new TimeStampServer(new Uri(options.TimeStampServerURL),
                                        options.TimeStampServerUserName, options.TimeStampServerPassword);
                                    if (options.TimeStampServerTimeOut.HasValue)
                                    {
                                        signature.TimeStampServer.TimeOut = options.TimeStampServerTimeOut.Value;
                                    }
                                }
                            }

                        }
                    }
                }

                // This final save writes the last signature, or the only one when there are no
                // markers or visible drawing is off.
                doc.Save(stream);
                doc.Close(false);
                return;
            }

            // Reached for non-PDF adapters and for any context Data that is not a
            // PdfSignExportContext.
            throw new NotSupportedException();
        }
        /// <summary>
        /// Each text line containing "[PODPIS]" adds at most one rectangle, paired with its page;
        /// the out list is always a new list, and the result is true only when it is non-empty.
        /// </summary>
        private bool GetSignatureBounds(PdfLoadedDocument document, out List<Tuple<PdfPageBase, RectangleF>> signatureBounds)
        {
            TextLineCollection textLines = new TextLineCollection();
            signatureBounds = new List<Tuple<PdfPageBase, RectangleF>>();
            List<Tuple<PdfPageBase, RectangleF>> localSignatureBounds = new List<Tuple<PdfPageBase, RectangleF>>();
            foreach (PdfPageBase page in document.Pages)
            {
                page.ExtractText(out textLines);

                var boundslist = textLines.TextLine.Where(l => l.Text.Contains("[PODPIS]"))
                    .Select(l => l.WordCollection).Select(findMyWordsBounds);
                foreach (var rectangleF in boundslist)
                {
                    if (rectangleF.HasValue)
                        localSignatureBounds.Add(new Tuple<PdfPageBase, RectangleF>(page, rectangleF.Value));
                }
            }
            signatureBounds.AddRange(localSignatureBounds);
            return signatureBounds.Count>0;
        }
        /// <summary>
        /// Greedily collects words whose text is a prefix of the part of the marker not yet
        /// matched, removing the matched text each time. For words "[POD" and "PIS]", the first
        /// leaves "PIS]" and the second empties it. The rectangle starts at the first word's
        /// location, uses the first word's height, and sums the word widths, so gaps between words
        /// are not counted.
        /// </summary>
        private RectangleF? findMyWordsBounds(List<TextWord> wordcollection)
        {
            string text = "[PODPIS]";
            List<TextWord> words = new List<TextWord>();
            for (int i = 0; i < wordcollection.Count; i++)
            {
                TextWord wordColl = wordcollection[i];
                if (text.StartsWith(wordColl.Text))
                {
                    words.Add(wordColl);
                    text = text.Replace(wordColl.Text, "");
                }

                if (string.IsNullOrEmpty(text)) break;
            }

            // Null means no word matched; GetSignatureBounds skips such lines.
            if (words.Count == 0) return null;
            return new RectangleF(words[0].Bounds.Location,
                new SizeF(words.Sum(r => r.Bounds.Width), words[0].Bounds.Height));
        }


    }
}
