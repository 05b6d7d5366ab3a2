/*
 * Fills a Word template from a data adapter and writes it as PDF, DOC or DOCX. The document is
 * loaded with DocIOFontSubstitution hooked in, and the DF_ GUID and CR_DATA_ placeholders found in
 * the template are recorded into the context's ProcessingInfo before any replacement. The XML
 * entries, mail-merge groups, multivalue checkbox lists and scalar values are then merged in that
 * order. Fields are updated next, then ProcessValuesValuesInTables runs, and the output is saved
 * with optional seed metadata.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Welvolor.Templates;
using Dalnetix.Templates;
using Dalnetix.Tools.Service.Contract;
using Serilog;
using Spring.Expressions;
using Spring.Util;
using Syncfusion.DocIO;
using Syncfusion.DocIO.DLS;
using Syncfusion.DocIORenderer;
using System.IO;
using System.Xml.XPath;
using IDataAdapter = Welvolor.Templates.IDataAdapter;

namespace Dalnetix.Tools.Service.Templates
{
    /// <summary>
    /// Syncfusion renderer
    /// </summary>
    public partial class SyncfusionRenderer : IRender
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<SyncfusionRenderer>();
        /// <summary>
        /// Rendered
        /// </summary>
        /// <param name="template">Template object</param>
        /// <param name="data">Data</param>
        /// <param name="stream">Stream to put output</param>
        public void Render(ITemplate template, IDataAdapter data, Stream stream)
        {
            var adapter = data as BaseDalnetixDataAdapter;
            AssertUtils.ArgumentNotNull(adapter, "Data adapter");
            WordDocument document = new WordDocument(new MemoryStream((byte[])template.Data), FormatType.Automatic);
            document.FontSettings.SubstituteFont += DocIOFontSubstitution.OnSubstituteFont;

            // dfpatt matches "[DF_" followed by a GUID with optional hyphens and an optional
            // closing bracket; crpatt matches "[CR_DATA_", alphanumerics, an underscore, one digit
            // and any number of closing brackets.
            var dfpatt = "[[]DF_[0-9A-F]{8}[-]?([0-9A-F]{4}[-]?){3}[0-9A-F]{12}[]]?";
            var crpatt = "[[]CR_DATA_[0-9a-zA-Z]+[_]\\d[]]*";
            var results = document.FindAll(new Regex(dfpatt, RegexOptions.IgnoreCase));
            var results2 = document.FindAll(new Regex(crpatt, RegexOptions.IgnoreCase));

            // FindAll returns null when nothing matches, and then no key is written; the context's
            // ProcessingInfo must be a Dictionary<string, object>, or the cast throws.
            if (results != null)
                ((Dictionary<string, object>)((IProcessingInfoDataContext)adapter.GetContext()).ProcessingInfo)["DF_Replacement_Hits"] = results.Select(x => x.SelectedText).ToList();
            if (results2 != null)
                ((Dictionary<string, object>)((IProcessingInfoDataContext)adapter.GetContext()).ProcessingInfo)["CR_DATA_Replacement_Hits"] = results2.Select(x => x.SelectedText).ToList();

            // PrepareData must run before the XML is read; the adapter must also be an
            // XmlSerializerDataAdapter. Each entry's name attribute is replaced by its value,
            // matching case and whole words only.
            adapter.PrepareData();
            foreach (XPathNavigator elementNode in ((Dalnetix.Templates.XmlSerializerDataAdapter)adapter).GetXmlData().CreateNavigator().Select("/source/entry"))
                document.Replace(elementNode.GetAttribute("name", ""),
                    elementNode.Value == null ? string.Empty : elementNode.Value.ToString(), true, true);

            foreach (KeyValuePair<string, object> keyValuePair in (Dictionary<string, object>)adapter.DataContext.OutputData)
            {
                // Strings are IEnumerable of char, so they are excluded here and reach the plain
                // replacement at the end; other collections merge as a group named after the key.
                if (keyValuePair.Value is System.Collections.IEnumerable collection &&
                    !(keyValuePair.Value is string))
                {
                    document.MailMerge.ExecuteGroup(new MailMergeDataTable(keyValuePair.Key, collection));
                    continue;
                }
                if (keyValuePair.Value is DataSet dataSet)
                {
                    foreach (DataTable table in dataSet.Tables)
                        document.MailMerge.ExecuteGroup(table);
                    continue;
                }
                // There is no continue after a DataTable, so the key text is also replaced with
                // the value's string form below.
                if (keyValuePair.Value is DataTable dataTable)
                    document.MailMerge.ExecuteGroup(dataTable);
                if (keyValuePair.Value is IMultivalueRenderable mr)
                {
                    // Every occurrence of the key gets one line per option appended at the end of
                    // its paragraph, such as "[x] A" for a selected option or "[  ] B" otherwise;
                    // the key text itself is cleared by the Replace below.
                    TextSelection[] mrRanges = document.FindAll(keyValuePair.Key,false,false);
                    if (mrRanges != null && mrRanges.Length != 0)
                    {
                        foreach (TextSelection mergeRegion in mrRanges)
                        {
                            WTextRange range = (WTextRange)mergeRegion.GetRanges().FirstOrDefault();
                            if (range != null)
                            {
                                foreach (var option in mr.AllItems)
                                {
                                    var chosen = mr.SelectedItems.Any(o => o == option);
                                    range.OwnerParagraph.AppendText((chosen ? "[x]" : "[  ]") + " " + option);
                                    range.OwnerParagraph.AppendBreak(BreakType.LineBreak);
                                }
                            }
                        }
                    }
                }

                document.Replace(keyValuePair.Key, keyValuePair.Value == null || keyValuePair.Value is IMultivalueRenderable ? string.Empty : keyValuePair.Value.ToString(), true, true);
            }

            // Fields are updated only after all text is in place, so they reflect the merged
            // content.
            document.UpdateDocumentFields();

            ProcessValuesValuesInTables(document);

            // PDF output gets its seed as document metadata, while Word output uses
            // ExportService.AddSeed with the seed image.
            if (adapter.IsPdf)
            {
                var pdfDocument = new DocIORenderer().ConvertToPDF(document);

                if (adapter.IncludeSeed)
                {
                    AddSeed(pdfDocument, adapter.CreateUserLogin);
                }
                pdfDocument.Save(stream);
                pdfDocument.Close();
            }
            else
            {
                if (adapter.IncludeSeed)
                {
                    ExportService.AddSeed(document, adapter.CreateUserLogin, adapter.SeedImage);
                }
                document.Save(stream, adapter.UseDocX ? FormatType.Docx : FormatType.Doc);
            }
        }

        /// <summary>
        /// The producer is overwritten only when a login is given; the creation date is always set
        /// to the current local time.
        /// </summary>
        private static void AddSeed(Syncfusion.Pdf.PdfDocument pdf, string login)
        {
            if (login != null)
                pdf.DocumentInformation.Producer = login;
            pdf.DocumentInformation.CreationDate = DateTime.Now;
        }
    }
}
