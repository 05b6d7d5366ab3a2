using System.ComponentModel;
using Infragistics.Win.UltraWinGrid;

namespace welvolor.dalnetix.Client.Win.App.Controls
{
    /// <summary>
    /// Grid whose header clicks sort by several columns (shift adds a column to the sorting); each
    /// column header shows <see cref="HeaderTooltipMessage"/> as its tooltip unless it has its own.
    /// </summary>
    [ToolboxItem(true)]
    public class MultiSortGrid : UltraGrid
    {
        private string _headerTooltipMessage;

        public MultiSortGrid()
        {
            DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
            InitializeLayout += MultiSortGrid_InitializeLayout;
        }

        /// <summary>Tooltip of the column headers; null or empty leaves the headers without one.</summary>
        [DefaultValue(null)]
        public string HeaderTooltipMessage
        {
            get => _headerTooltipMessage;
            set
            {
                var previous = _headerTooltipMessage;
                _headerTooltipMessage = value;
                ApplyHeaderTooltips(previous);
            }
        }

        private void MultiSortGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            ApplyHeaderTooltips(null);
        }

        /// <summary>Sets the message on every header that has no tooltip of its own (or still has the previous message).</summary>
        private void ApplyHeaderTooltips(string previous)
        {
            foreach (UltraGridBand band in DisplayLayout.Bands)
            {
                foreach (UltraGridColumn column in band.Columns)
                {
                    var current = column.Header.ToolTipText;
                    if (string.IsNullOrEmpty(current) || current == previous)
                    {
                        column.Header.ToolTipText = string.IsNullOrEmpty(_headerTooltipMessage) ? null : _headerTooltipMessage;
                    }
                }
            }
        }
    }
}
