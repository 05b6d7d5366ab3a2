// Stand-in for the grid's layout objects (Infragistics.Win.UltraWinGrid: UltraGridLayout,
// UltraGridBand, UltraGridColumn, summaries, filters): plain holders of the settings a screen makes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGridLayout
    {
    }

    public class UltraGridBand
    {
    }

    public class UltraGridChildBand
    {
    }

    public class UltraGridColumn
    {
    }

    public class ColumnsCollection : IEnumerable<UltraGridColumn>
    {
        private readonly List<UltraGridColumn> _items = new List<UltraGridColumn>();
        public IEnumerator<UltraGridColumn> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ColumnEnumerator
    {
    }

    public class SummarySettings
    {
    }

    public interface ICustomSummaryCalculator
    {
    }

    public class ColumnFilter
    {
    }

    public class ColumnFiltersCollection
    {
    }

    public class FilterCondition
    {
    }

    public static class Resources
    {
        public static Infragistics.Shared.ResourceCustomizer Customizer { get; } = new Infragistics.Shared.ResourceCustomizer();
    }
}
