// Stand-in for the grid's rows and cells (Infragistics.Win.UltraWinGrid: UltraGridRow,
// UltraGridGroupByRow, UltraGridCell, RowsCollection, RowUIElement).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGridRow
    {
    }

    public class UltraGridGroupByRow : UltraGridRow
    {
    }

    public class UltraGridCell
    {
    }

    public class RowsCollection : IEnumerable<UltraGridRow>
    {
        private readonly List<UltraGridRow> _items = new List<UltraGridRow>();
        public IEnumerator<UltraGridRow> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class RowUIElement : UIElement
    {
    }
}
