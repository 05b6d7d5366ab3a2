/*
 * Replaces a grid column's filter dropdown with a checklist dialog. Show collects the distinct
 * display values from the supplied value list, skipping "(All)" and "(Blanks)", and pre-checks
 * each one that is checked in the value list or already present among the column's condition
 * values. When the dialog leaves a selection, Show stores it in NewFilter and calls Close(true),
 * which rewrites the column filter from it. Close relies on OriginalFilter and NewFilter, which
 * Show assigns.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using welvolor.dalnetix.Client.Win.Base.Forms.ViewModel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace welvolor.dalnetix.Client.Win.Base.Forms
{
    public class EnhancedFilterUIProvider : IFilterUIProvider
    {
        internal Infragistics.Win.UltraWinGrid.ColumnFilter OriginalFilter { get; set; }

        internal List<string> NewFilter { get; set; }

        public void Close(bool applyChanges)
        {
            if (applyChanges)
            {
                // Old conditions are cleared first, so an empty selection leaves the column with
                // no conditions at all.
                OriginalFilter.FilterConditions.Clear();
                // OR means a row passes when its value equals any one of the chosen values.
                OriginalFilter.LogicalOperator = FilterLogicalOperator.Or;
                foreach (string Filter in NewFilter)
                {
                    FilterCondition cond = new FilterCondition(FilterComparisionOperator.Equals, Filter);
                    this.OriginalFilter.FilterConditions.Add(cond);
                }

            }
        }

        public EmbeddableEditorBase GetFilterCellEditor(UltraGridColumn column)
        {
            return null;
        }

        public void Show(ColumnFilter columnFilter, RowsCollection rows, Rectangle exclusionRect, ValueList values)
        {
            OriginalFilter = columnFilter;

            // Current compare values as strings, used below to pre-check values that are already
            // filtered on.
            List<string> Filters = columnFilter.FilterConditions.All.Cast<FilterCondition>().Select(x => x.CompareValue.ToString()).ToList();
            List<ListSelectorItem> ListerItems = new List<ListSelectorItem>();
            foreach (ValueListItem item in values.ValueListItems)
            {
                // Duplicates are matched case-insensitively through ToUpper, so "Open" and "OPEN"
                // give one entry and the first one seen is kept.
                if (!ListerItems.Any(x => x.DisplayName.ToUpper() == item.DisplayText.ToUpper())
                    && (item.DisplayText != "(All)")
                    && (item.DisplayText != "(Blanks)")
                   )
                {
                    ListSelectorItem newItem = new ListSelectorItem(item.CheckState == CheckState.Checked || Filters.Contains(item.DisplayText), item.DisplayText, item.DisplayText);
                    ListerItems.Add(newItem);
                }
            }


            ListSelectorViewModel ListCustomizer = new ListSelectorViewModel();
            // The dialog's left edge sits 250 pixels left of the rectangle's right edge, clamped
            // at 0. For example, Right=400 gives x=150 and Right=100 gives x=0; the top sits at
            // the rectangle's bottom.
            ListCustomizer.DisplayDialog(ListerItems, new Point(exclusionRect.Right - 250 > 0 ? exclusionRect.Right - 250 : 0, exclusionRect.Bottom));

            if (ListCustomizer.ReturnObject != null)
            {
                NewFilter = ((List<object>)ListCustomizer.ReturnObject).Select(x => x.ToString()).ToList();
                Close(true);

            }

        }
    }
}
