// Stand-in for Syncfusion.DocIO.DLS.MailMerge and MailMergeDataTable (Syncfusion Essential DocIO): a group between
// the merge fields TableStart:Name (or BeginGroup:Name) and TableEnd:Name (EndGroup:Name) is repeated for each
// record, table rows when the group sits in a table, paragraphs otherwise, and its MERGEFIELDs get the values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;

namespace Syncfusion.DocIO.DLS
{
    public class MailMergeDataTable
    {
        public MailMergeDataTable(string groupName, IEnumerable sourceData)
        {
            GroupName = groupName;
            SourceData = sourceData;
        }

        public string GroupName { get; }

        internal IEnumerable SourceData { get; }
    }

    public class MailMerge
    {
        private readonly WordDocument _document;

        internal MailMerge(WordDocument document)
        {
            _document = document;
        }

        /// <summary>The group named as the table is repeated for each of its rows.</summary>
        public void ExecuteGroup(DataTable table)
        {
            var records = table.Rows.Cast<DataRow>()
                .Select(row => table.Columns.Cast<DataColumn>().ToDictionary(c => c.ColumnName, c => row[c], StringComparer.OrdinalIgnoreCase))
                .ToList();
            Execute(table.TableName, records);
        }

        /// <summary>Records are dictionaries, data rows or objects whose public properties give the values.</summary>
        public void ExecuteGroup(MailMergeDataTable dataTable)
        {
            var records = new List<Dictionary<string, object>>();
            foreach (var item in dataTable.SourceData)
            {
                var record = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                switch (item)
                {
                    case IDictionary dictionary:
                        foreach (DictionaryEntry entry in dictionary)
                        {
                            record[Convert.ToString(entry.Key, CultureInfo.InvariantCulture)] = entry.Value;
                        }
                        break;
                    case DataRow row:
                        foreach (DataColumn column in row.Table.Columns)
                        {
                            record[column.ColumnName] = row[column];
                        }
                        break;
                    case null:
                        break;
                    default:
                        foreach (var property in item.GetType().GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0))
                        {
                            record[property.Name] = property.GetValue(item);
                        }
                        break;
                }
                records.Add(record);
            }
            Execute(dataTable.GroupName, records);
        }

        private void Execute(string group, List<Dictionary<string, object>> records)
        {
            var done = new HashSet<OpenXmlElement>();
            while (true)
            {
                var fields = Field.All(_document.AllParagraphs()).ToList();
                var start = fields.FirstOrDefault(f => !done.Contains(f.First) && IsGroupMark(f.Name, group, "TableStart:", "BeginGroup:"));
                if (start == null)
                {
                    return;
                }
                var end = fields.SkipWhile(f => f != start).FirstOrDefault(f => IsGroupMark(f.Name, group, "TableEnd:", "EndGroup:"));
                if (end == null)
                {
                    done.Add(start.First);
                    continue;
                }
                var region = Region(start.Paragraph, end.Paragraph);
                foreach (var record in records)
                {
                    foreach (var block in region)
                    {
                        var copy = block.CloneNode(true);
                        region[0].InsertBeforeSelf(copy);
                        Fill(copy, group, record);
                    }
                }
                foreach (var block in region)
                {
                    block.Remove();
                }
            }
        }

        private static bool IsGroupMark(string name, string group, params string[] prefixes) =>
            prefixes.Any(p => string.Equals(name, p + group, StringComparison.OrdinalIgnoreCase));

        /// <summary>The rows from start to end when both are in one table, else the blocks of their common parent.</summary>
        private static List<OpenXmlElement> Region(Paragraph start, Paragraph end)
        {
            var startRow = start.Ancestors<TableRow>().FirstOrDefault();
            var endRow = end.Ancestors<TableRow>().FirstOrDefault();
            if (startRow != null && endRow != null && startRow.Parent == endRow.Parent)
            {
                return Between(startRow, endRow);
            }
            var parent = start.Ancestors().First(a => a.Descendants().Contains(end) || a == end.Parent);
            var first = start.Ancestors().Prepend(start).First(a => a.Parent == parent);
            var last = end.Ancestors().Prepend(end).First(a => a.Parent == parent);
            return Between(first, last);
        }

        private static List<OpenXmlElement> Between(OpenXmlElement first, OpenXmlElement last)
        {
            var blocks = new List<OpenXmlElement> { first };
            if (first != last)
            {
                blocks.AddRange(first.ElementsAfter().TakeWhile(e => e != last));
                blocks.Add(last);
            }
            return blocks;
        }

        private static void Fill(OpenXmlElement block, string group, Dictionary<string, object> record)
        {
            var paragraphs = block is Paragraph p ? new[] { p } : block.Descendants<Paragraph>().ToArray();
            foreach (var field in Field.All(paragraphs).ToList())
            {
                if (IsGroupMark(field.Name, group, "TableStart:", "BeginGroup:", "TableEnd:", "EndGroup:"))
                {
                    field.ReplaceWith(null);
                }
                else if (record.TryGetValue(field.Name, out var value))
                {
                    // Values become text with the current culture, and no MergeField event is
                    // raised for a handler to change them as DocIO does.
                    field.ReplaceWith(value == null || value == DBNull.Value ? string.Empty : Convert.ToString(value, CultureInfo.CurrentCulture));
                }
            }
        }

        /// <summary>A MERGEFIELD, simple (w:fldSimple) or built of runs (begin, code, separate, result, end).</summary>
        private sealed class Field
        {
            private List<OpenXmlElement> _parts;

            internal string Name { get; private set; }

            internal Paragraph Paragraph { get; private set; }

            internal OpenXmlElement First => _parts[0];

            internal static IEnumerable<Field> All(IEnumerable<Paragraph> paragraphs)
            {
                foreach (var paragraph in paragraphs)
                {
                    foreach (var simple in paragraph.Descendants<SimpleField>())
                    {
                        var name = MergeName(simple.Instruction?.Value);
                        if (name != null)
                        {
                            yield return new Field { Name = name, Paragraph = paragraph, _parts = new List<OpenXmlElement> { simple } };
                        }
                    }
                    List<OpenXmlElement> parts = null;
                    var code = "";
                    var depth = 0;
                    foreach (var run in TextMap.Runs(paragraph).ToList())
                    {
                        var fieldChar = run.GetFirstChild<FieldChar>();
                        if (fieldChar?.FieldCharType?.Value == FieldCharValues.Begin)
                        {
                            depth++;
                            if (depth == 1)
                            {
                                parts = new List<OpenXmlElement>();
                                code = "";
                            }
                        }
                        if (parts == null)
                        {
                            continue;
                        }
                        parts.Add(run);
                        if (depth == 1)
                        {
                            code += string.Concat(run.Elements<FieldCode>().Select(c => c.Text));
                        }
                        if (fieldChar?.FieldCharType?.Value == FieldCharValues.End && --depth == 0)
                        {
                            var name = MergeName(code);
                            if (name != null)
                            {
                                yield return new Field { Name = name, Paragraph = paragraph, _parts = parts };
                            }
                            parts = null;
                        }
                    }
                }
            }

            /// <summary>Puts a run with the text (none for null) in the field's place.</summary>
            internal void ReplaceWith(string text)
            {
                if (text != null)
                {
                    var format = _parts.SelectMany(p => p is Run r ? new[] { r } : p.Descendants<Run>()).Select(r => r.RunProperties).FirstOrDefault(f => f != null);
                    var run = new Run();
                    if (format != null)
                    {
                        run.AppendChild(format.CloneNode(true));
                    }
                    run.AppendChild(new Text(text) { Space = SpaceProcessingModeValues.Preserve });
                    _parts[0].InsertBeforeSelf(run);
                }
                _parts.ForEach(p => p.Remove());
            }

            private static string MergeName(string instruction)
            {
                var words = (instruction ?? "").Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length < 2 || !words[0].Equals("MERGEFIELD", StringComparison.OrdinalIgnoreCase))
                {
                    return null;
                }
                return words[1].Trim('"');
            }
        }
    }
}
