// Stand-in for Infragistics for WPF (Infragistics.Olap): a slicer that filters a pivot by the
// members of one hierarchy, and its items.
using System.Collections.Generic;
using Infragistics.Olap.Data;

namespace Infragistics.Olap;

public interface IPivotDataSlicer
{
    IEnumerable<IPivotDataSlicerItem> Items { get; }

    IHierarchy GetTargetHierarchy();
}

public interface IPivotDataSlicerItem
{
    IFilterMember FilterSource { get; }
}
