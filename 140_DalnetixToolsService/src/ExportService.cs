/*
 * Fills Word templates through Syncfusion DocIO and returns Word or PDF bytes, and lists the
 * bracketed placeholders a template contains. FillTemplate may first resolve "[DF_<guid>]"
 * placeholders through DFService and add them to mergeFields. It then applies each field as a
 * group merge, a QR code image, a checklist or plain text replacement. Afterwards it updates the
 * document's fields and either saves Word output or renders PDF. The optional seed stamps export
 * metadata into the output.
 */
using Dalnetix.Common.Service.Contract;
using Dalnetix.Tools.Service.Contract;
using Serilog;
using Syncfusion.DocIO;
using Syncfusion.DocIO.DLS;
using Syncfusion.DocIORenderer;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Barcode;
using Syncfusion.Pdf.Graphics;
using System.Collections;
using System.Data;
using System.Text.RegularExpressions;

namespace Dalnetix.Tools.Service;

public partial class ExportService : IExportService
{
    public IMaintainDynamicValuesService DFService { get;set; }

    private static readonly ILogger Log = Serilog.Log.ForContext<ExportService>();

    public byte[] FillTemplate(byte[] content, bool pdf, Dictionary<string, object> mergeFields,
        bool includeSeed, string createUserLogin, byte[] seedImage, bool useDocX, bool loadProfiles = false, Guid? referencedObjectId = null)
    {
        var doc = new WordDocument(new MemoryStream(content), FormatType.Automatic);

        if (loadProfiles && referencedObjectId != null)
        {
            // Matches "[DF_" followed by a GUID whose hyphens are optional, with the closing
            // bracket also optional; matching ignores case.
            var regexp = @"[[]DF_[0-9A-F]{8}[-]?([0-9A-F]{4}[-]?){3}[0-9A-F]{12}[]]?";
            var placeholders = doc.FindAll(new Regex(regexp, RegexOptions.IgnoreCase));

            if (placeholders != null)
            {
                foreach (var ts in placeholders)
                {
                    var id = new Guid(ts.SelectedText.Replace("[DF_","").TrimEnd(']'));
                    var value = "";
                    try
                    {
                        // Only the first returned value is used. Any exception is swallowed and
                        // leaves an empty string.
                        var values = DFService.GetValue(id, referencedObjectId, null);
                        value = values?.Count > 0 ? values[0].Value : "";
                    }
                    catch { }
                    finally
                    {
                        // This runs in finally, so a failed lookup still adds an empty value. Keys
                        // already in mergeFields keep the caller's value, and the caller's
                        // dictionary is changed.
                        if(!mergeFields.ContainsKey(ts.SelectedText))
                            mergeFields.Add(ts.SelectedText, value);
                    }

                }
            }
        }

        if (mergeFields != null)
        {
            foreach (var field in mergeFields)
            {
                // Strings are excluded even though they are enumerable; other sequences fill a
                // mail-merge group named after the key.
                if (field.Value is IEnumerable ie && field.Value is not string)
                {
                    doc.MailMerge.ExecuteGroup(new MailMergeDataTable(field.Key, ie));
                }
                else
                {
                    if (field.Value is DataSet ds)
                    {
                        foreach (DataTable dt in ds.Tables)
                        {
                            doc.MailMerge.ExecuteGroup(dt);
                        }

                        continue;
                    }

                    if (field.Value is DataTable table)
                    {
                        doc.MailMerge.ExecuteGroup(table);
                    }

                    var option = field.Value as IMultivalueRenderable;
                    var res = "";
                    if (option != null)
                    {
                        // Renders one line per option. With items A and B where only B is
                        // selected, the result is "[  ] A" and "[x] B", each followed by a
                        // newline.
                        foreach (var o in option.AllItems)
                        {
                            var isSelected = option.SelectedItems.Any(o1 => o1 == o);
                            res += (isSelected?"[x]":"[  ]") + " " + o;
                            res += Environment.NewLine;
                        }
                    }

                    // Keys starting with "[QR_" are replaced by a QR code image of the value's
                    // text rather than by text.
                    if (field.Key.StartsWith("[QR_"))
                    {
                        var placeholders = doc.FindAll(field.Key, false, false);
                        if (placeholders != null)
                        {
                            PdfBidimensionalBarcode barCode = new PdfQRBarcode();
                            barCode.Text = field.Value.ToString();
                            barCode.XDimension = 2;

                            using (var imageStream = barCode.ToImage())
                            {
                                foreach (var ts in placeholders)
                                {
                                    var range = ts.GetAsOneRange();
                                    // The image stream is rewound before each use so every match
                                    // gets the full image. The picture is appended to the end of
                                    // the paragraph, and the matched text is removed.
                                    imageStream.Seek(0, SeekOrigin.Begin);
                                    range.OwnerParagraph.AppendPicture(imageStream);
                                    range.OwnerParagraph.ChildEntities.Remove(range);
                                }
                            }
                        }
                    }
                    else
                    {
                        // The replace is case-sensitive and whole-word. A null value, or a
                        // checklist value, is replaced by res, which stays empty for null.
                        doc.Replace(field.Key,
                            (field.Value == null || field.Value is IMultivalueRenderable)
                                ? res
                                : field.Value.ToString(), true, true);
                    }


                }
            }
        }

        doc.UpdateDocumentFields();
        ProcessValuesValuesInTables(doc);

        var result = new MemoryStream();
        if (pdf)
        {
            // GetTempFileName creates the file, which is then renamed so its extension matches the
            // chosen format.
            var tmpFileDoc = System.IO.Path.GetTempFileName();
            var tmpFileDocX = System.IO.Path.ChangeExtension(tmpFileDoc, (useDocX ? ".docx" : ".doc"));

            File.Move(tmpFileDoc,tmpFileDocX);

            using (var fs = new FileStream(tmpFileDocX, FileMode.Create))
            {
                doc.Save(fs, useDocX ? FormatType.Docx : FormatType.Doc);
            }
                
            using (var fs = new FileStream(tmpFileDocX, FileMode.Open, FileAccess.Read))
            {
                // The document is reloaded from the saved file, and that copy is the one converted
                // to PDF.
                doc = new WordDocument(fs, useDocX ? FormatType.Docx : FormatType.Doc);
            }

            try
            {
                File.Delete(tmpFileDocX);
            }
            catch (Exception ex)
            {
                // A failed delete is only logged and does not stop the export.
                Log.Warning(ex, "Unable to delete file");
            }
                

            DocIORenderer renderer = new DocIORenderer();

            var pdf1 = renderer.ConvertToPDF(doc);

            // For PDF, the seed sets Producer to the login and CreationDate to the current time;
            // seedImage is not used here.
            if (includeSeed) AddSeed(pdf1, createUserLogin);
            pdf1.Save(result);
            pdf1.Close();

        }
        else
        {
            if (includeSeed) AddSeed(doc, createUserLogin, seedImage);
            doc.Save(result, useDocX ? FormatType.Docx : FormatType.Doc);
        }

        return result.ToArray();
    }

    private static void AddSeed(PdfDocument pdf, string login)
    {
        if (login != null) pdf.DocumentInformation.Producer = login;
        pdf.DocumentInformation.CreationDate = DateTime.Now;
    }

    internal static void AddSeed(WordDocument doc, string login, byte[] seedImage)
    {
        if(seedImage!=null)
            doc.Background.Picture = seedImage;
        // The "u" format writes the local time in sortable form followed by a 'Z'.
        doc.CustomDocumentProperties.Add("Dalnetix_ExportDate", DateTime.Now.ToString("u"));
        if (login!=null)
            doc.CustomDocumentProperties.Add("Dalnetix_ExportUser", login);
    }

    public IEnumerable<string> GetPlaceholdersFromTemplate(byte[] content)
    {
        var doc = new WordDocument(new MemoryStream(content), FormatType.Automatic);

        IList<string> result = new List<string>();

        // Matches brackets holding only letters, digits, '-', '_' or '.'. Every occurrence is
        // returned, repeats included, and the result is empty when there is none.
        var regexp = @"\[[a-zA-Z0-9-_\.]*[]]";
        var placeholders = doc.FindAll(new Regex(regexp, RegexOptions.IgnoreCase));

        if (placeholders != null)
            result = placeholders.Select(x => x.SelectedText).ToList();

        return result;
    }
}
