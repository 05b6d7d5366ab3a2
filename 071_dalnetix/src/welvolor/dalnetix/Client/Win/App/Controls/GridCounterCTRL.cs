using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Seltevan.Common.Utils;

namespace welvolor.dalnetix.Client.Win.App.Controls
{
    /// <summary>
    /// Line under a grid that shows how many rows the associated grid holds, how many of them are
    /// shown (not filtered out) and how many are selected.
    /// </summary>
    [ToolboxItem(true)]
    public class GridCounterCTRL : UserControl
    {
        private readonly Label _lblCounts;
        private UltraGrid _grid;

        public GridCounterCTRL()
        {
            _lblCounts = new Label
            {
                Dock = DockStyle.Fill,
                AutoSize = false,
                TextAlign = System.Drawing.ContentAlignment.MiddleLeft,
                BackColor = System.Drawing.Color.Transparent
            };
            Controls.Add(_lblCounts);
            Height = 20;
        }

        /// <summary>Name of the Infragistics style set the screens give their controls; kept for the look of the line.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string IGStyleSetName { get; set; } = "";

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UltraGrid AsociatedGrid
        {
            get => _grid;
            set
            {
                // The previous grid no longer updates this line nor is kept alive by it.
                if (_grid != null)
                {
                    _grid.InitializeLayout -= Grid_InitializeLayout;
                    _grid.AfterSelectChange -= Grid_AfterSelectChange;
                }
                _grid = value;
                if (_grid != null)
                {
                    _grid.InitializeLayout += Grid_InitializeLayout;
                    _grid.AfterSelectChange += Grid_AfterSelectChange;
                }
                RefreshLabels();
            }
        }

        public void RefreshLabels()
        {
            if (_grid == null || _grid.DataSource == null)
            {
                _lblCounts.Text = string.Empty;
                return;
            }

            var rows = _grid.Rows.Where(r => r.IsDataRow).ToList();
            var shown = rows.Count(r => !r.Hidden);
            var selected = _grid.Selected.Rows.Count;

            var text = SharedStringsHelper.Text("lblGridCounterRows", "Rows") + ": " + rows.Count;
            if (shown != rows.Count)
            {
                text += "   " + SharedStringsHelper.Text("lblGridCounterFiltered", "Filtered") + ": " + shown;
            }
            if (selected > 0)
            {
                text += "   " + SharedStringsHelper.Text("lblGridCounterSelected", "Selected") + ": " + selected;
            }
            _lblCounts.Text = text;
        }

        private void Grid_InitializeLayout(object sender, InitializeLayoutEventArgs e) => RefreshLabels();

        private void Grid_AfterSelectChange(object sender, AfterSelectChangeEventArgs e) => RefreshLabels();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                AsociatedGrid = null;
            }
            base.Dispose(disposing);
        }
    }
}
