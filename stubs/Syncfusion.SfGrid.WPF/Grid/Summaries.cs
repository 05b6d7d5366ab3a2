// Stand-in for Syncfusion's WPF grid (Syncfusion.UI.Xaml.Grid): summary rows and columns, and the text
// a summary column shows for a set of records (its Format names properties of the aggregate, e.g. "{Sum:N2}").
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Syncfusion.Data;

namespace Syncfusion.UI.Xaml.Grid;

public class GridSummaryColumn
{
    private static readonly Regex Placeholder = new(@"\{(?<name>\w+)(?::(?<format>[^}]*))?\}", RegexOptions.Compiled);

    public string Name { get; set; }

    public string MappingName { get; set; }

    public SummaryType SummaryType { get; set; }

    /// <summary>The aggregate of a CustomAggregate summary.</summary>
    public ISummaryAggregate CustomAggregate { get; set; }

    public string Format { get; set; }

    /// <summary>Computes the summary over the items and formats it.</summary>
    internal string Compute(IList<object> items)
    {
        ISummaryAggregate aggregate = SummaryType switch
        {
            SummaryType.CountAggregate => new CountAggregate(),
            SummaryType.DoubleAggregate => new DoubleAggregate(),
            _ => CustomAggregate
        };
        if (aggregate == null)
        {
            return string.Empty;
        }
        aggregate.CalculateAggregateFunc()?.Invoke((IEnumerable)items, MappingName, PropertyAccessProvider.Descriptor(items.FirstOrDefault(), MappingName));
        var format = !string.IsNullOrEmpty(Format)
            ? Format
            : SummaryType switch
            {
                SummaryType.CountAggregate => "{Count}",
                SummaryType.DoubleAggregate => "{Sum}",
                _ => "{Value}"
            };
        return Placeholder.Replace(format, m =>
        {
            var property = aggregate.GetType().GetProperty(m.Groups["name"].Value);
            if (property == null)
            {
                return m.Value;
            }
            var value = property.GetValue(aggregate);
            return m.Groups["format"].Success
                ? string.Format(CultureInfo.CurrentCulture, "{0:" + m.Groups["format"].Value + "}", value)
                : Convert.ToString(value, CultureInfo.CurrentCulture);
        });
    }
}

public class GridSummaryRow
{
    /// <summary>True shows the row's summaries as one line of text; false shows each under its column.</summary>
    public bool ShowSummaryInRow { get; set; }

    public string Title { get; set; }

    public ObservableCollection<GridSummaryColumn> SummaryColumns { get; } = new();
}

public class GridTableSummaryRow : GridSummaryRow
{
    public TableSummaryRowPosition Position { get; set; } = TableSummaryRowPosition.Bottom;
}

public class TableSummaryRows : ObservableCollection<GridSummaryRow>
{
}

public class GroupSummaryRows : ObservableCollection<GridSummaryRow>
{
}
