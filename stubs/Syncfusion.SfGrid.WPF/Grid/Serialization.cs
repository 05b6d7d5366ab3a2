// Stand-in for Syncfusion's WPF grid layout serialization (SfDataGrid.Serialize/Deserialize): writes the
// columns (kind, order, caption, width, visibility, filter conditions), sort and group columns, frozen
// columns and summaries as XML, and restores them onto the grid.
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Syncfusion.Data;

namespace Syncfusion.UI.Xaml.Grid;

/// <summary>
/// Empty in this stub, unlike Syncfusion's SerializationOptions, whose switches (such as
/// SerializeColumns, SerializeSorting and SerializeFiltering) pick which parts of the layout are
/// written.
/// </summary>
public class SerializationOptions
{
}

/// <summary>
/// Empty in this stub, unlike Syncfusion's DeserializationOptions, whose switches pick which parts
/// of a saved layout are restored.
/// </summary>
public class DeserializationOptions
{
}

public partial class SfDataGrid
{
    /// <summary>
    /// The options argument is ignored in this stub, so columns, filters, sorting, grouping, the
    /// frozen column count and summaries are written on every call, whereas Syncfusion's grid
    /// leaves out the parts its options switch off.
    /// </summary>
    public void Serialize(Stream stream, SerializationOptions options)
    {
        var layout = new XElement("SfDataGrid",
            new XAttribute("FrozenColumnCount", FrozenColumnCount),
            new XElement("Columns", Columns.Select(c => new XElement("Column",
                new XAttribute("Type", c.GetType().Name),
                new XAttribute("MappingName", c.MappingName ?? string.Empty),
                c.HeaderText == null ? null : new XAttribute("HeaderText", c.HeaderText),
                new XAttribute("Width", c.Width.ToString(CultureInfo.InvariantCulture)),
                new XAttribute("IsHidden", c.IsHidden),
                c.FilterPredicates.Select(p => new XElement("Filter",
                    new XAttribute("FilterType", p.FilterType),
                    new XAttribute("PredicateType", p.PredicateType),
                    new XAttribute("FilterBehavior", p.FilterBehavior),
                    p.FilterValue == null || p.FilterValue is DBNull ? null : new XAttribute("ValueType", p.FilterValue.GetType().FullName),
                    p.FilterValue == null || p.FilterValue is DBNull ? null : new XAttribute("Value", Convert.ToString(p.FilterValue, CultureInfo.InvariantCulture))))))),
            new XElement("Sort", SortColumnDescriptions.Select(s => new XElement("Column", new XAttribute("Name", s.ColumnName), new XAttribute("Direction", s.SortDirection)))),
            new XElement("Group", GroupColumnDescriptions.Select(g => new XElement("Column", new XAttribute("Name", g.ColumnName)))),
            new XElement("TableSummaryRows", TableSummaryRows.Select(r => SummaryRow(r))),
            new XElement("GroupSummaryRows", GroupSummaryRows.Select(r => SummaryRow(r))));
        layout.Save(stream);
    }

    private static XElement SummaryRow(GridSummaryRow row)
    {
        // computed summaries only: a custom aggregate is code and is not written
        return new XElement("Row",
            new XAttribute("ShowSummaryInRow", row.ShowSummaryInRow),
            row.Title == null ? null : new XAttribute("Title", row.Title),
            row is GridTableSummaryRow table ? new XAttribute("Position", table.Position) : null,
            row.SummaryColumns.Where(c => c.SummaryType != SummaryType.CustomAggregate).Select(c => new XElement("Summary",
                new XAttribute("Name", c.Name ?? string.Empty),
                new XAttribute("MappingName", c.MappingName ?? string.Empty),
                new XAttribute("SummaryType", c.SummaryType),
                c.Format == null ? null : new XAttribute("Format", c.Format))));
    }

    /// <summary>
    /// Restores a layout written by <see cref="Serialize"/>: saved columns are updated (or created) and
    /// put in the saved order ahead of the columns the layout does not know.
    /// </summary>
    public void Deserialize(Stream stream, DeserializationOptions options)
    {
        // The options argument is ignored here as well, so no part is held back by the options
        // when restoring, unlike Syncfusion's grid, which restores only the parts its options
        // allow.
        var layout = XElement.Load(stream);
        using (View?.DeferRefresh())
        {
            var position = 0;
            foreach (var saved in layout.Element("Columns")?.Elements("Column") ?? Enumerable.Empty<XElement>())
            {
                var name = (string)saved.Attribute("MappingName");
                var column = Columns.FirstOrDefault(c => c.MappingName == name) ?? NewColumn((string)saved.Attribute("Type"), name);
                if (column == null)
                {
                    continue;
                }
                if (saved.Attribute("HeaderText") is XAttribute header)
                {
                    column.HeaderText = header.Value;
                }
                column.Width = double.Parse((string)saved.Attribute("Width") ?? "NaN", CultureInfo.InvariantCulture);
                column.IsHidden = (bool?)saved.Attribute("IsHidden") ?? false;
                column.FilterPredicates.Clear();
                foreach (var filter in saved.Elements("Filter"))
                {
                    column.FilterPredicates.Add(new FilterPredicate
                    {
                        FilterType = Enum.Parse<FilterType>((string)filter.Attribute("FilterType")),
                        PredicateType = Enum.Parse<PredicateType>((string)filter.Attribute("PredicateType")),
                        FilterBehavior = Enum.Parse<FilterBehavior>((string)filter.Attribute("FilterBehavior")),
                        FilterValue = FilterValue((string)filter.Attribute("ValueType"), (string)filter.Attribute("Value"))
                    });
                }
                var index = Columns.IndexOf(column);
                if (index < 0)
                {
                    Columns.Insert(Math.Min(position, Columns.Count), column);
                }
                else if (index != position && position < Columns.Count)
                {
                    Columns.Move(index, position);
                }
                position++;
            }
            FrozenColumnCount = (int?)layout.Attribute("FrozenColumnCount") ?? 0;

            SortColumnDescriptions.Clear();
            foreach (var sort in layout.Element("Sort")?.Elements("Column") ?? Enumerable.Empty<XElement>())
            {
                SortColumnDescriptions.Add(new SortColumnDescription { ColumnName = (string)sort.Attribute("Name"), SortDirection = Enum.Parse<ListSortDirection>((string)sort.Attribute("Direction")) });
            }
            GroupColumnDescriptions.Clear();
            foreach (var group in layout.Element("Group")?.Elements("Column") ?? Enumerable.Empty<XElement>())
            {
                GroupColumnDescriptions.Add(new GroupColumnDescription { ColumnName = (string)group.Attribute("Name") });
            }
            RestoreSummaries(layout.Element("TableSummaryRows"), TableSummaryRows, table: true);
            RestoreSummaries(layout.Element("GroupSummaryRows"), GroupSummaryRows, table: false);
        }
    }

    private static void RestoreSummaries(XElement saved, System.Collections.ObjectModel.Collection<GridSummaryRow> rows, bool table)
    {
        if (saved == null || !saved.Elements("Row").Any())
        {
            return;
        }
        rows.Clear();
        foreach (var element in saved.Elements("Row"))
        {
            GridSummaryRow row = table
                ? new GridTableSummaryRow { Position = Enum.TryParse<TableSummaryRowPosition>((string)element.Attribute("Position"), out var p) ? p : TableSummaryRowPosition.Bottom }
                : new GridSummaryRow();
            row.ShowSummaryInRow = (bool?)element.Attribute("ShowSummaryInRow") ?? false;
            row.Title = (string)element.Attribute("Title");
            foreach (var summary in element.Elements("Summary"))
            {
                row.SummaryColumns.Add(new GridSummaryColumn
                {
                    Name = (string)summary.Attribute("Name"),
                    MappingName = (string)summary.Attribute("MappingName"),
                    SummaryType = Enum.Parse<SummaryType>((string)summary.Attribute("SummaryType")),
                    Format = (string)summary.Attribute("Format")
                });
            }
            rows.Add(row);
        }
    }

    private static GridColumn NewColumn(string type, string mappingName)
    {
        GridColumn column = type switch
        {
            nameof(GridNumericColumn) => new GridNumericColumn(),
            nameof(GridCurrencyColumn) => new GridCurrencyColumn(),
            nameof(GridPercentColumn) => new GridPercentColumn(),
            nameof(GridDateTimeColumn) => new GridDateTimeColumn(),
            nameof(GridHyperlinkColumn) => new GridHyperlinkColumn(),
            nameof(GridTextColumn) => new GridTextColumn(),
            // template and list columns need what only code can give them
            _ => null
        };
        if (column != null)
        {
            column.MappingName = mappingName;
        }
        return column;
    }

    private static object FilterValue(string typeName, string text)
    {
        if (text == null)
        {
            return null;
        }
        var type = typeName == null ? null : Type.GetType(typeName);
        if (type == null || type == typeof(string))
        {
            return text;
        }
        try
        {
            return type == typeof(Guid) ? Guid.Parse(text)
                : type.IsEnum ? Enum.Parse(type, text)
                : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
        catch (Exception)
        {
            return text;
        }
    }
}
