// Stand-in for Syncfusion.Data (Syncfusion.Data.WPF): summary kinds and the aggregates that compute
// them over the records of a view or a group.
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace Syncfusion.Data;

public enum SummaryType
{
    CountAggregate,
    DoubleAggregate,
    CustomAggregate
}

/// <summary>An aggregate computes its values over items; the summary format names its properties.</summary>
public interface ISummaryAggregate
{
    Action<IEnumerable, string, PropertyDescriptor> CalculateAggregateFunc();
}

public class CountAggregate : ISummaryAggregate
{
    public int Count { get; private set; }

    public Action<IEnumerable, string, PropertyDescriptor> CalculateAggregateFunc()
    {
        return (items, propertyName, descriptor) => Count = items.Cast<object>().Count();
    }
}

/// <summary>Sum, average, minimum and maximum of the values that convert to numbers; blanks are left out.</summary>
public class DoubleAggregate : ISummaryAggregate
{
    public double Sum { get; private set; }

    public double Average { get; private set; }

    public double Min { get; private set; }

    public double Max { get; private set; }

    public int Count { get; private set; }

    public Action<IEnumerable, string, PropertyDescriptor> CalculateAggregateFunc()
    {
        return (items, propertyName, descriptor) =>
        {
            var values = items.Cast<object>()
                .Select(item => descriptor != null ? descriptor.GetValue(item) : PropertyAccessProvider.Default.GetValue(item, propertyName))
                .Where(v => v != null && v is not DBNull)
                .Select(ToDouble)
                .Where(v => !double.IsNaN(v))
                .ToList();
            Count = values.Count;
            Sum = values.Sum();
            Average = values.Count > 0 ? Sum / values.Count : 0;
            Min = values.Count > 0 ? values.Min() : 0;
            Max = values.Count > 0 ? values.Max() : 0;
        };
    }

    private static double ToDouble(object value)
    {
        try
        {
            return Convert.ToDouble(value, CultureInfo.CurrentCulture);
        }
        catch (Exception)
        {
            return double.NaN;
        }
    }
}
