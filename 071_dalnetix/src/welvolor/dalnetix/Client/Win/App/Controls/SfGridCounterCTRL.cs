/*
 * Windows Forms control that hosts a WPF GridCounterView through an ElementHost and shows the row,
 * filtered, group and selected counts of one linked SfMultiSortGrid. Setting AsociatedGrid unhooks
 * the previous grid, subscribes to five change events of the new one and refreshes at once; every
 * event then calls RefreshLabels.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace welvolor.dalnetix.Client.Win.App.Controls
{
    [ToolboxItem(true)]
    public class SfGridCounterCTRL : UserControl
    {
        private readonly GridCounterView _view;
        private SfMultiSortGrid _grid = null;

        public SfGridCounterCTRL()
        {
            ElementHost h = new ElementHost
            {
                Dock = DockStyle.Fill,
                BackColorTransparent = true
            };
            // In the designer no view is created, so _view stays null and every call on it uses ?.
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                _view = new GridCounterView();
                h.Child = _view;
            }
            Controls.Add(h);
            BackColor = System.Drawing.Color.Transparent;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SfMultiSortGrid AsociatedGrid
        {
            set
            {
                // Unhooking the old grid first means assigning the same grid again does not
                // subscribe twice.
                Detach();
                _grid = value;
                if (_grid != null)
                {
                    _grid.InitializeLayout += Grid_Changed;
                    _grid.AfterSortChange += Grid_Changed;
                    _grid.AfterSelectChange += Grid_Changed;
                    _grid.AfterRowFilterChanged += Grid_Changed;
                    _grid.AfterGroupByChange += Grid_Changed;
                }
                RefreshLabels();
            }
            get
            {
                return _grid;
            }
        }

        public void RefreshLabels()
        {
            if (_grid == null)
            {
                // Without a grid the view shows nothing loaded and all counts at zero.
                _view?.Show(false, 0, 0, 0, 0);
                return;
            }
            // DataSource != null tells the view whether data is loaded.
            _view?.Show(_grid.DataSource != null, _grid.RowCount, _grid.FilteredRowCount, _grid.GroupCount, _grid.SelectedRowCount);
        }

        private void Grid_Changed(object sender, System.EventArgs e)
        {
            RefreshLabels();
        }

        private void Detach()
        {
            if (_grid == null)
            {
                return;
            }
            _grid.InitializeLayout -= Grid_Changed;
            _grid.AfterSortChange -= Grid_Changed;
            _grid.AfterSelectChange -= Grid_Changed;
            _grid.AfterRowFilterChanged -= Grid_Changed;
            _grid.AfterGroupByChange -= Grid_Changed;
            _grid = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unhooking the events stops the grid from keeping this disposed control alive and
                // calling it.
                Detach();
            }
            base.Dispose(disposing);
        }
    }
}
