using System.Windows;
using System.Windows.Controls;
using Seltevan.Common.Utils;

namespace welvolor.dalnetix.Client.Win.App.Controls
{
    /// <summary>
    /// WPF line shown by <see cref="SfGridCounterCTRL"/>: row, filtered, group and selection counts of a grid.
    /// </summary>
    public class GridCounterView : UserControl
    {
        private readonly TextBlock _text;

        public GridCounterView()
        {
            _text = new TextBlock
            {
                VerticalAlignment = VerticalAlignment.Center,
                Margin = new Thickness(4, 0, 4, 0)
            };
            Content = _text;
        }

        /// <summary>
        /// Shows the counts; without data the line is empty. The filtered count is shown only when a filter
        /// hides rows, groups and selection only when there are any.
        /// </summary>
        public void Show(bool hasData, int rowCount, int filteredRowCount, int groupCount, int selectedRowCount)
        {
            if (!hasData)
            {
                _text.Text = string.Empty;
                return;
            }

            var text = SharedStringsHelper.Text("lblGridCounterRows", "Rows") + ": " + rowCount;
            if (filteredRowCount != rowCount)
            {
                text += "   " + SharedStringsHelper.Text("lblGridCounterFiltered", "Filtered") + ": " + filteredRowCount;
            }
            if (groupCount > 0)
            {
                text += "   " + SharedStringsHelper.Text("lblGridCounterGroups", "Groups") + ": " + groupCount;
            }
            if (selectedRowCount > 0)
            {
                text += "   " + SharedStringsHelper.Text("lblGridCounterSelected", "Selected") + ": " + selectedRowCount;
            }
            _text.Text = text;
        }
    }
}
