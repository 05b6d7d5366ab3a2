/*
 * Fills a Word template from a data adapter and writes the result to the given stream as PDF, DOC
 * or DOCX. First it records which [DATA_...] placeholders the template contains into the adapter's
 * processing info. Then it asks the adapter to prepare its data and reads back that data as XML.
 * Each /source/entry is replaced by name in the document text, and the /source/list items become a
 * DataTable that is mail-merged as a group. A picture tagged "signature" can be swapped for the
 * adapter's image before saving. For PDF output, the producer and creation date can be stamped.
 */
using System;
using Welvolor.Templates;
using Dalnetix.Templates;
using Spring.Util;
using Syncfusion.DocIO.DLS;
using Syncfusion.DocIORenderer;
using Syncfusion.Pdf;
using Syncfusion.DocIO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.XPath;
using System.IO;
using System.Data;
using IDataAdapter = Welvolor.Templates.IDataAdapter;

namespace Dalnetix.Warehouse.Service.Templates {
    public class SyncfusionRenderer : IRender {
        public void Render(ITemplate template, IDataAdapter data, Stream stream) {
            var adapter = data as BaseDalnetixDataAdapter;
            // Any adapter that is not a BaseDalnetixDataAdapter fails here, since the later steps
            // need its flags and image.
            AssertUtils.ArgumentNotNull(adapter, "Data adapter");

            var document = new WordDocument(new MemoryStream((byte[])template.Data), FormatType.Automatic);

            // Matches bracketed tokens such as "[DATA_TRANSACTION_ID]", letters, digits and
            // underscores only, in either case.
            const string regex = @"[[]DATA_[0-9a-zA-Z_]*[]]";
            var textSelections = document.FindAll(new Regex(regex, RegexOptions.IgnoreCase));

            if (textSelections != null) {
                ((IProcessingInfoDataContext)adapter.GetContext()).ProcessingInfo["DATA_Replacement_Hits"] = textSelections.Select(x => x.SelectedText).ToList();
            }

            // Must come before GetXmlData, because that call only serializes what PrepareData
            // built.
            adapter.PrepareData();

            var source = adapter.GetXmlData().CreateNavigator();

            foreach (XPathNavigator item in source.Select("/source/entry")) {
                // Matches case and whole words. The entry's name attribute, for example
                // "[DATA_CURRENT_USER]", is the literal search text.
                document.Replace(item.GetAttribute("name", ""), item.Value == null ? string.Empty : item.Value.ToString(), true, true);
            }

            DataSet set = null;
            DataTable tab = null;

            // Only the first list node is turned into a table.
            var nodeList = source.SelectSingleNode("/source/list");
            if (nodeList != null) {
                set = new DataSet();
                tab = new DataTable(nodeList.GetAttribute("name", null));
                // The table name is forced to "Items", so the template's merge group must carry
                // that name.
                tab.TableName = "Items";
            }

            if (set != null) {

                bool firstTime = true;
                foreach (XPathNavigator item in source.Select("/source/list/item")) {

                    // Columns are created from the first item only. A later item with an entry
                    // name not among them would make row[key] throw.
                    if (firstTime) {
                        foreach (var pstNav in item.Select("entry")) {
                            var colName = ((XPathNavigator)pstNav).GetAttribute("name", "");
                            tab.Columns.Add(colName);
                        }
                        tab.AcceptChanges();
                        firstTime = false;
                    }

                    var row = tab.NewRow();

                    foreach (XPathNavigator pst in item.Select("entry")) {
                        var key = pst.GetAttribute("name", "");
                        // The navigator's string value is the entry's text content.
                        var val = pst.ToString();
                        row[key] = val;
                        tab.AcceptChanges();
                    }
                    tab.Rows.Add(row);
                    tab.AcceptChanges();
                }

                set.Tables.Add(tab);

                foreach (DataTable tb in set.Tables)
                {
                    // Merges each row into the template region named after the table.
                    document.MailMerge.ExecuteGroup(tb);
                }
            }

            if (adapter.SeedImage != null) {
                AddSignature(document, adapter.SeedImage);
            }

            // Get document to pdf stream
            if (adapter.IsPdf) {
                var toPDF = new DocIORenderer().ConvertToPDF(document);
                if (adapter.IncludeSeed) {
                    AddSeed(toPDF, adapter.CreateUserLogin);
                }
                toPDF.Save(stream);
                toPDF.Close();
            } else {
                document.Save(stream, adapter.UseDocX ? FormatType.Docx : FormatType.Doc);
            }
        }

        private void AddSignature(WordDocument document, byte[] seedImage) {
            // Only body paragraphs of the first section are scanned, so pictures in tables or in
            // later sections are not reached.
            foreach (WParagraph item in document.Sections[0].Body.Paragraphs) {
                foreach (var it in item.ChildEntities) {
                    if (it is WPicture) {
                        var toPictuer = it as WPicture;
                        using (var ms = new MemoryStream(seedImage)) {
                            // Only pictures whose alternative text is exactly "signature" receive
                            // the image. Every match loads from its own fresh stream over the same
                            // bytes.
                            if (toPictuer.AlternativeText == "signature") {
                                toPictuer.LoadImage(ms);
                            }
                        }
                    }
                }
            }
        }
        
        private static void AddSeed(PdfDocument pdf, string login) {
            if (login != null) {
                // The producer field is overwritten only when a login is given, while the creation
                // date is always set to the current time.
                pdf.DocumentInformation.Producer = login;
            }
            pdf.DocumentInformation.CreationDate = DateTime.Now;
        }
    }
}
