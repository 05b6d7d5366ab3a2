// Stand-in for Infragistics for WPF (Infragistics.Olap.Data): the data provider a data source reads
// through, the measure view model, the filters a data source supports, and the view-model types
// an OLAP composition names.
using System.Collections.Generic;

namespace Infragistics.Olap.Data;

public interface IDataProvider
{
}

/// <summary>A measure placed in an area.</summary>
public interface IMeasureViewModel : IAreaItemViewModel
{
    IMeasure Measure { get; }
}

public class FilterViewModelBase
{
}

public class BaseMeasureViewModel
{
}

/// <summary>A data source that filters members by value, top value and label conditions.</summary>
public interface ISupportFilters
{
    /// <summary>The filters applied; null when the source keeps none.</summary>
    IList<IFilterExpression>? FilterExpressions { get; }

    IEnumerable<TopValueCondition> SupportedTopValueConditions { get; }
    IEnumerable<ValueCondition> SupportedValueConditions { get; }
    IEnumerable<LabelCondition> SupportedLabelConditions { get; }
}
