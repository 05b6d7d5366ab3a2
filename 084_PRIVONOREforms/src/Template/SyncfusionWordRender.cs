/*
 * Fills a Word template from a Dalnetix data adapter and, when asked to, writes it to the stream
 * as PDF. Render loads the template bytes and records the [DATA_...] placeholders it finds. It
 * then prepares the adapter data, replaces each /source/entry name with its value, and mail-merges
 * the first /source/list into a table named Items. Next it applies OutputData as checkbox lists,
 * group merges or text replacements. Signature images are swapped into pictures by their
 * alternative text. PDF metadata is set when IncludeSeed is on. When IsPdf is false, nothing is
 * written to the stream.
 */
using Welvolor.Templates;
using Dalnetix.Templates;
using Dalnetix.Tools.Service;
using Dalnetix.Tools.Service.Contract;
using Dalnetix.Tools.Service.Templates;
using Serilog;
using Spring.Util;
using Syncfusion.DocIO.DLS;
using Syncfusion.DocIORenderer;
using Syncfusion.Pdf;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.XPath;
using Dalnetix.Common.Service.Contract.Dto;

namespace PRIVONOR.Eforms.Template
{
    public class SyncfusionWordRender : IRender
    {
        public void Render(ITemplate template, Welvolor.Templates.IDataAdapter data, Stream stream)
        {
            BaseDalnetixDataAdapter adapter = data as BaseDalnetixDataAdapter;
            // Only BaseDalnetixDataAdapter is supported; any other adapter type fails here before
            // the template is loaded.
            AssertUtils.ArgumentNotNull(adapter, "Data adapter");
            WordDocument document = new WordDocument(new MemoryStream((byte[])template.Data), Syncfusion.DocIO.FormatType.Automatic);
            document.FontSettings.SubstituteFont += Dalnetix.Tools.Service.Templates.DocIOFontSubstitution.OnSubstituteFont;

            // This matches tokens such as [DATA_CLIENT_NAME] in any letter case. The matched texts
            // are stored under DATA_Replacement_Hits in the adapter context before PrepareData
            // runs.
            var template_data_regex = @"[[]DATA_[0-9a-zA-Z_]*[]]";
            var concreteDataHits = document.FindAll(new Regex(template_data_regex, RegexOptions.IgnoreCase));
            if (concreteDataHits != null)
            {
                ((IProcessingInfoDataContext)adapter.GetContext()).ProcessingInfo["DATA_Replacement_Hits"] = concreteDataHits.Select(x => x.SelectedText).ToList();
            }

            adapter.PrepareData();

            var doc = adapter.GetXmlData();
            var root = doc.CreateNavigator();
            var sects = root.Select("/source/entry");
            foreach (System.Xml.XPath.XPathNavigator s in sects)
            {
                string name = s.GetAttribute("name", s.BaseURI);
                if (!string.IsNullOrEmpty(name))
                {
                    // Replacement is case-sensitive and whole-word. Entries with an empty name
                    // attribute are skipped.
                    document.Replace(name, s.Value == null ? string.Empty : s.Value.ToString(), true, true);
                }
            }
            Log.Information("/source/entry rendering finished");

            DataSet ds = null;
            DataTable dt = null;
            var list_sec = root.SelectSingleNode("/source/list");
            if (list_sec != null)
            {
                string name = list_sec.GetAttribute("name", list_sec.BaseURI);
                // Only the first /source/list node is looked at, and a list named SIGNATURE or
                // SIGNATURES is not merged as rows.
                if (name != null && !(name.Equals("SIGNATURE") || name.Equals("SIGNATURES")))
                {
                    ds = new DataSet();
                    dt = new DataTable(name);
                    // The table is renamed Items, so the template's merge group must be called
                    // Items whatever the list's name attribute says.
                    dt.TableName = "Items";
                }
            }
            if (ds != null)
            {
                bool first = true;
                var items = root.Select("/source/list/item");
                foreach (System.Xml.XPath.XPathNavigator item in items)
                {
                    if (first)
                    {
                        // Columns are taken from the first item's entry names only. A later item
                        // whose entry name is not among them throws when its cell is set.
                        foreach (System.Xml.XPath.XPathNavigator e in item.Select("entry"))
                        {
                            string colName = e.GetAttribute("name", e.BaseURI);
                            dt.Columns.Add(colName);
                        }
                        dt.AcceptChanges();
                        first = false;
                    }
                    DataRow newRow = dt.NewRow();
                    foreach (System.Xml.XPath.XPathNavigator e in item.Select("entry"))
                    {
                        string colName = e.GetAttribute("name", e.BaseURI);
                        // The entry's text content becomes the cell value.
                        string value = e.ToString();
                        newRow[colName] = value;
                        dt.AcceptChanges();
                    }
                    dt.Rows.Add(newRow);
                    dt.AcceptChanges();
                }
                ds.Tables.Add(dt);
                // The DataSet holds only this one table, so this loop runs a single group merge.
                foreach (DataTable table in ds.Tables)
                {
                    document.MailMerge.ExecuteGroup(table);
                }
            }
            Log.Information("/source/list rendering finished");

            foreach (KeyValuePair<string, object> entry in adapter.DataContext.OutputData)
            {
                // SWITCH MULTIVALUE k VALUE BOX
                IMultivalueRenderable mr = entry.Value as IMultivalueRenderable;
                // For every occurrence of the key, found ignoring case, each option in AllItems is
                // appended to the paragraph that holds the match. It is added as a checkbox,
                // ticked when it is among SelectedItems, followed by its text and two line breaks.
                // The key text itself is then blanked by the Replace below.
                if (mr != null)
                {
                    TextSelection[] ranges_mr = document.FindAll(entry.Key, false, false);
                    if (ranges_mr != null && ranges_mr.Length > 0)
                    {
                        foreach (TextSelection rangemr in ranges_mr)
                        {
                            var rangeitemmr = rangemr.GetRanges().FirstOrDefault();
                            if (rangeitemmr != null)
                            {
                                // GENERATE MULTIVALUE 
                                foreach (string option in mr.AllItems)
                                {
                                    bool exist = mr.SelectedItems.Any(o => o == option);
                                    WCheckBox o_cb = rangeitemmr.OwnerParagraph.AppendCheckBox();
                                    o_cb.Checked = exist;
                                    rangeitemmr.OwnerParagraph.AppendText(" " + option);
                                    rangeitemmr.OwnerParagraph.AppendBreak(BreakType.LineBreak);
                                    rangeitemmr.OwnerParagraph.AppendBreak(BreakType.LineBreak);
                                }
                            }
                        }
                    }
                    document.Replace(entry.Key, entry.Value == null || entry.Value is IMultivalueRenderable ? string.Empty : entry.Value.ToString(), true, false);
                }
                else
                {
                    // VALUE REPLACE
                    DataTable table = entry.Value as DataTable;
                    // A DataTable value is merged as a group named after the table, and its key
                    // gets no text replacement.
                    if (table != null)
                    {
                        document.MailMerge.ExecuteGroup(table);
                    }
                    else
                    {
                        document.Replace(entry.Key, entry.Value == null || entry.Value is IMultivalueRenderable ? string.Empty : entry.Value.ToString(), true, false);
                    }

                }
            }

            // A single SIGNATURE image takes precedence; SIGNATURES is used only when SIGNATURE is
            // absent from OutputData.
            if (adapter.DataContext.OutputData.ContainsKey("SIGNATURE"))
            {
                AddSignature(document, (byte[])adapter.DataContext.OutputData["SIGNATURE"],"SIGNATURE");
            } else if (adapter.DataContext.OutputData.ContainsKey("SIGNATURES")) {
                AddSignatures(document, (IList<AttachmentDto>)adapter.DataContext.OutputData["SIGNATURES"]);
            }

            Log.Information("Signature(s) rendering finished");

            // Without IsPdf the filled document is never saved, so the caller's stream is left
            // untouched.
            if (adapter.IsPdf)
            {
                DocIORenderer renderer = new DocIORenderer();
                //Converts Word document to PDF
                PdfDocument pdfDocument = renderer.ConvertToPDF(document);
                if (adapter.IncludeSeed)
                {
                    AddSeed(pdfDocument, adapter.CreateUserLogin);
                }
                pdfDocument.Save(stream);
                pdfDocument.Close();
            }

            Log.Information("Pdf rendering finished");
        }

        private void AddSignatures(WordDocument document, IList<AttachmentDto> signatures)
        {
            // One signature goes to the picture tagged SIGNATURE. With several, the i-th goes to
            // SIGNATURE_i counting from 1, so three signatures fill SIGNATURE_1 to SIGNATURE_3. An
            // empty list loads nothing.
            if (signatures.Count == 1)
            {
                AddSignature(document, signatures.First().Data);
                return;
            }
            for (int i = 0; i < signatures.Count; i++)
            {
                AddSignature(document, signatures[i].Data, $"SIGNATURE_{i+1}");
            }
        }

        /// <summary>
        /// Walks only the paragraphs directly in each section body, so pictures inside tables,
        /// headers or footers are not reached. Every picture whose alternative text equals the key
        /// exactly gets the same image.
        /// </summary>
        private void AddSignature(WordDocument document, byte[] seedImage, string key = "SIGNATURE")
        {
            foreach (var section in document.Sections)
            {
                foreach (WParagraph paragraph in ((WSection)section).Body.Paragraphs)
                {
                    foreach (ParagraphItem entity in paragraph.ChildEntities)
                    {
                        if (entity is WPicture)
                        {
                            WPicture picture = (WPicture)entity as WPicture;
                            using (MemoryStream imageStream = new MemoryStream(seedImage))
                            {
                                if (picture.AlternativeText?.Equals(key) ?? false)
                                {
                                    picture.LoadImage(imageStream);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// A non-null login becomes the PDF Producer. The creation date is always set to the local
        /// current time.
        /// </summary>
        private static void AddSeed(PdfDocument pdf, string login)
        {
            if (login != null)
            {
                pdf.DocumentInformation.Producer = login;
            }
            pdf.DocumentInformation.CreationDate = System.DateTime.Now;
        }
    }
}
