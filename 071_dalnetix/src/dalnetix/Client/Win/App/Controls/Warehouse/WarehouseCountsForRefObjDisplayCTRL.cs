/*
 * Builds a two-row grid with one column per month over a twelve-month window around the current
 * month, and fills it from WarehouseTransactionBO.GetCountsForRefObj. Setting ReferencedObject
 * triggers refreshData. That method sums the returned rows per month with readCounts, builds a
 * DataSet with a month-number row and a count row, binds it, then styles the cells and resizes the
 * control to fit its columns. Each column is named MON_ plus the two-digit month and two-digit
 * year, and the row filling, the highlighting and readCounts' month keys all meet on that naming.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using dalnetix.Core.Objects.Warehouse;

namespace dalnetix.Client.Win.App.Controls.Warehouse
{
    /// <summary>
    /// Month strip of the warehouse transactions booked to one person or institution, the
    /// warehouse counterpart of ActivityCountsForRefObjDisplayCTRL: the first row holds the month
    /// numbers, the second the number of transactions in that month.
    /// </summary>
    public class WarehouseCountsForRefObjDisplayCTRL : AppBaseUserControl
    {
        private System.ComponentModel.Container components = null;
        private UltraGrid grdMain;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IValueObject ReferencedObject {
            get { return _refObj; }
            set {
                // Setting null stores the value but refreshData then returns at once, so the grid
                // keeps whatever it showed before.
                _refObj = value;
                refreshData();
            }
        }

        #region #### internals ####

        private IValueObject _refObj;
        /// <summary>
        /// The window is fixed when the control is created, from the first day of the month nine
        /// months back to the last day of the month two months ahead. If today falls in month M,
        /// the columns run from M-9 to M+2, twelve in all.
        /// </summary>
        private DateTime _dateFrom = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-9);
        private DateTime _dateTo = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(3).AddDays(-1);

        #endregion

        public WarehouseCountsForRefObjDisplayCTRL()
        {
            InitializeComponent();
            InitializeComponents();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public void refreshData()
        {
            if (_refObj == null || IsDesignMode) return;

            var counts = readCounts(WarehouseTransactionBO.GetCountsForRefObj(_refObj.Id, _dateFrom, _dateTo));

            var ds = new DataSet();
            var dt = ds.Tables.Add("Counts");
            // Each month yields one int column; month 7 of year 25 becomes MON_0725.
            for (DateTime month = _dateFrom; month <= _dateTo; month = month.AddMonths(1)) {
                dt.Columns.Add("MON_" + month.ToString("MMyy"), typeof(int));
            }
            var monthRow = dt.NewRow();
            var countRow = dt.NewRow();
            for (DateTime month = _dateFrom; month <= _dateTo; month = month.AddMonths(1)) {
                monthRow["MON_" + month.ToString("MMyy")] = month.Month;
                // Months without transactions, or with a count of zero, leave their cell empty
                // rather than showing 0.
                if (counts.TryGetValue(month, out int count) && count > 0)
                    countRow["MON_" + month.ToString("MMyy")] = count;
            }
            dt.Rows.Add(monthRow);
            dt.Rows.Add(countRow);

            grdMain.DataSource = ds;
            grdMain.DataBind();
            grdMain.DisplayLayout.Override.RowSizing = RowSizing.Free;
            // Rows[0] and Rows[1] follow the order in which monthRow and countRow were added just
            // above.
            var monNumsRow = grdMain.Rows[0];
            monNumsRow.Appearance.BackColor = Color.Silver;
            monNumsRow.Appearance.FontData.SizeInPoints = 8;
            monNumsRow.Height = 15;
            var monCountsRow = grdMain.Rows[1];
            monCountsRow.Appearance.BackColor = Color.WhiteSmoke;
            monCountsRow.Appearance.FontData.Bold = DefaultableBoolean.True;

            // The range check skips months that readCounts returned from outside the window, which
            // have no column to highlight.
            foreach (var pair in counts.Where(p => p.Value > 0 && p.Key >= _dateFrom && p.Key <= _dateTo)) {
                monCountsRow.Cells["MON_" + pair.Key.ToString("MMyy")].Appearance.BackColor = Color.FromArgb(255, 240, 159);
            }

            for (var cellIndex = 0; cellIndex < monNumsRow.Cells.Count; cellIndex++) {
                var cell = monNumsRow.Cells[cellIndex];
                // Column parity alternates two blue gradients, so neighbouring months are easy to
                // tell apart.
                cell.Appearance.BackColor = cell.Column.Index % 2 == 0 ? Color.FromArgb(223, 238, 255) : Color.FromArgb(223, 223, 255);
                cell.Appearance.BackColor2 = cell.Column.Index % 2 == 0 ? Color.FromArgb(60, 148, 255) : Color.FromArgb(60, 60, 255);
                cell.Appearance.BackGradientStyle = GradientStyle.ForwardDiagonal;
                cell.Column.Width = 17;
            }
            // Twelve columns 17 pixels wide give a width of 12 * 17 + 5 = 209; the height fits two
            // rows of about 16 pixels plus a margin.
            Width = grdMain.DisplayLayout.Bands[0].Columns.Count * 17 + 5;
            Height = 16 * 2 + 8;
        }

        /// <summary>
        /// Sums the rows of the counts procedure per month: the first date column of a row gives
        /// its month and the first whole-number column its count (a row without a count column
        /// counts as one transaction).
        /// </summary>
        private static Dictionary<DateTime, int> readCounts(DataSet pData)
        {
            var result = new Dictionary<DateTime, int>();
            // A null DataSet, one with no tables, or a table without a date column gives an empty
            // dictionary, and the strip then shows no counts.
            if (pData == null || pData.Tables.Count == 0) return result;
            var table = pData.Tables[0];
            var dateColumn = table.Columns.Cast<DataColumn>().FirstOrDefault(c => c.DataType == typeof(DateTime));
            if (dateColumn == null) return result;
            var countColumn = table.Columns.Cast<DataColumn>().FirstOrDefault(c =>
                c.DataType == typeof(int) || c.DataType == typeof(long) || c.DataType == typeof(short) || c.DataType == typeof(decimal));
            foreach (DataRow row in table.Rows) {
                if (row[dateColumn] == DBNull.Value) continue;
                var date = (DateTime)row[dateColumn];
                var month = new DateTime(date.Year, date.Month, 1);
                // A null count counts as 0. Two rows in the same month with counts 3 and 4 add up
                // to 7 under that month's first day.
                int count = countColumn == null ? 1 : (row[countColumn] == DBNull.Value ? 0 : Convert.ToInt32(row[countColumn]));
                result[month] = (result.TryGetValue(month, out int sum) ? sum : 0) + count;
            }
            return result;
        }

        private void InitializeComponent()
        {
            grdMain = new Infragistics.Win.UltraWinGrid.UltraGrid();

            ((System.ComponentModel.ISupportInitialize) grdMain).BeginInit();
            SuspendLayout();

            // grdMain
            grdMain.FlatMode = true;
            grdMain.Location = new System.Drawing.Point(8, 8);
            grdMain.Name = "grdMain";
            grdMain.Size = new System.Drawing.Size(208, 72);
            grdMain.TabIndex = 19;
            grdMain.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grdMain_InitializeLayout);

            // WarehouseCountsForRefObjDisplayCTRL
            Controls.Add(grdMain);
            Name = "WarehouseCountsForRefObjDisplayCTRL";
            Size = new System.Drawing.Size(232, 88);
            ((System.ComponentModel.ISupportInitialize) grdMain).EndInit();
            ResumeLayout(false);
        }

        private void InitializeComponents()
        {
            // Docking, hidden scrollbars and the narrow font are applied only at run time; the
            // designer keeps the fixed layout set above.
            if (IsDesignMode) return;

            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
            localizeUserControlControls(this);

            grdMain.Dock = DockStyle.Fill;
            grdMain.DisplayLayout.BorderStyle = UIElementBorderStyle.None;
            grdMain.DisplayLayout.Scrollbars = Scrollbars.None;
            grdMain.DisplayLayout.Appearance.FontData.Name = "Arial Narrow";
        }

        /// <summary>
        /// Read-only, no headers or row selectors, no column resizing.
        /// </summary>
        private void grdMain_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            var gridLayout = e.Layout;
            gridLayout.Override.RowSelectors = DefaultableBoolean.False;
            gridLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.None;
            gridLayout.Override.BorderStyleCell = UIElementBorderStyle.Raised;
            gridLayout.Override.BorderStyleRow = UIElementBorderStyle.Raised;
            gridLayout.Override.AllowUpdate = DefaultableBoolean.False;
            e.Layout.Bands[0].ColHeadersVisible = false;
            gridLayout.Override.CellClickAction = CellClickAction.CellSelect;
        }
    }
}
