/*
 * Shows a two-row strip of monthly activity counts for one referenced object, over a window from
 * nine months before to two months after the day the control was created. Setting ReferencedObject
 * calls refreshData, which fetches the counts through ActivityBO, builds a one-table DataSet with
 * an int column per month, binds it to grdMain and colours the cells. getCount reads from the list
 * that fetch filled. InitializeComponents and the InitializeLayout handler give the grid its
 * fixed, read-only look.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using TelsaVio.Core.Objects;

namespace TelsaVio.Client.Win.App.Controls.Activity
{
	public class ActivityCountsForRefObjDisplayCTRL : AppBaseUserControl
	{
		private System.ComponentModel.Container components = null;
		private UltraGrid grdMain;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IValueObject ReferencedObject {
			get { return _refObj; }
			// Each assignment reloads, even of the same object; null is stored, but refreshData
			// then leaves the grid as it was.
			set {
				_refObj = value;
				refreshData();
			}
		}
		 
		// internals
		#region #### internals ####
		
		private IValueObject _refObj;
		/// <summary>
		/// Fixed per instance from DateTime.Today: with Today in month M, the columns cover M-9
		/// through M+2, twelve months.
		/// </summary>
		private DateTime _dateFrom = DateTime.Today.AddMonths(-9);
		private DateTime _dateTo = DateTime.Today.AddMonths(2);
		private List<ActivityVO.Counts> _countsList;

		#endregion


        #region --- Initialize ------------------------------------------------------------

		public ActivityCountsForRefObjDisplayCTRL()
		{
			InitializeComponent();
			InitializeComponents();
		}

        #endregion

        #region --- Disposal --------------------------------------------------------------

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region --- Public Methods --------------------------------------------------------
		
		public void refreshData()
		{
			if (_refObj == null) return;
			_countsList = ActivityBO.getCountsForRefObj(_refObj.Id, Guid.Empty, _dateFrom, _dateTo);

			var ds = new DataSet();
			var dt = ds.Tables.Add("Counts");
			// Columns are named MON_ plus the two-digit month and year, so no two months in the
			// window collide.
			for (DateTime dateIndex = _dateFrom; dateIndex <= _dateTo; dateIndex = dateIndex.AddMonths(1)) {
				dt.Columns.Add("MON_" + dateIndex.ToString("MMyy"), typeof(int));
			}
			// Row 0 shows the month number (1 to 12) in place of the headers hidden in
			// grdMain_InitializeLayout.
			ds.Tables[0].Rows.Add(ds.Tables[0].NewRow());
			for (DateTime dateIndex = _dateFrom; dateIndex <= _dateTo; dateIndex = dateIndex.AddMonths(1)) {
				ds.Tables[0].Rows[0]["MON_" + dateIndex.ToString("MMyy")] = int.Parse(dateIndex.ToString("MM"));
			}
			// Row 1 adds COMPLETED and PLANNED per listed month, e.g. 3 plus 2 shows 5; months
			// with no entry stay empty.
			ds.Tables[0].Rows.Add(ds.Tables[0].NewRow());
			foreach (var counts in _countsList) {
				ds.Tables[0].Rows[1]["MON_" + counts.FirstDayOfMonth.ToString("MMyy")] = 
					getCount(counts.FirstDayOfMonth, "COMPLETED") + 
					getCount(counts.FirstDayOfMonth, "PLANNED");
			}

			grdMain.DataSource = ds;
			grdMain.DataBind();
			grdMain.DisplayLayout.Override.RowSizing = RowSizing.Free;
			var monINumsRow = grdMain.Rows[0];
			monINumsRow.Appearance.BackColor = Color.Silver;
			monINumsRow.Appearance.FontData.SizeInPoints = 8;
			monINumsRow.Height = 15;
			var monCountsRow = grdMain.Rows[1];
			monCountsRow.Appearance.BackColor = Color.WhiteSmoke;
			monCountsRow.Appearance.FontData.Bold = DefaultableBoolean.True;

			// Yellow marks completed activity and blue marks only planned activity; both give
			// yellow with red text, and neither keeps WhiteSmoke.
			foreach (var counts in _countsList) {
				if (getCount(counts.FirstDayOfMonth, "COMPLETED") > 0 && getCount(counts.FirstDayOfMonth, "PLANNED") > 0)
				{
					monCountsRow.Cells["MON_" + counts.FirstDayOfMonth.ToString("MMyy")].Appearance.BackColor = Color.FromArgb(255, 240, 159);
					monCountsRow.Cells["MON_" + counts.FirstDayOfMonth.ToString("MMyy")].Appearance.ForeColor = Color.Red;
				} else if (getCount(counts.FirstDayOfMonth, "COMPLETED") > 0) {
					monCountsRow.Cells["MON_" + counts.FirstDayOfMonth.ToString("MMyy")].Appearance.BackColor = Color.FromArgb(255, 240, 159);
				} else if (getCount(counts.FirstDayOfMonth, "PLANNED") > 0) {
					monCountsRow.Cells["MON_" + counts.FirstDayOfMonth.ToString("MMyy")].Appearance.BackColor = Color.FromArgb(178, 178, 252);
				}
			}

			for (var cellIndex = 0; cellIndex < monINumsRow.Cells.Count; cellIndex++) {
				var monInumCell = monINumsRow.Cells[cellIndex];
				if (monInumCell.Column.Header.Caption.StartsWith("MON_")) {
					// Month-number cells alternate between two blue gradients by even or odd
					// column index.
					monInumCell.Appearance.BackColor = Math.IEEERemainder(monInumCell.Column.Index, 2) == 0 ? 
						Color.FromArgb(223, 238, 255) : Color.FromArgb(223, 223, 255);
					monInumCell.Appearance.BackColor2 = Math.IEEERemainder((int) monInumCell.Column.Index, 2) == 0 ? 
						Color.FromArgb(60, 148, 255) : Color.FromArgb(60, 60, 255);
					monInumCell.Appearance.BackGradientStyle = GradientStyle.ForwardDiagonal;
					monInumCell.Column.Width = 17;
				}
			}
			// Twelve 17-pixel columns give 12 x 17 + 5 = 209 pixels wide; the height fits two
			// 16-pixel rows plus 8.
			Width = grdMain.DisplayLayout.Bands[0].Columns.Count * grdMain.DisplayLayout.Bands[0].Columns[0].Width + 5;
			Height = 16 * 2 + 8;
		}

		/// <summary>
		/// Returns the first entry matching both month start and status, or null; DateTime equality
		/// is exact to the tick.
		/// </summary>
		private ActivityVO.Counts getCountsObj(DateTime pPeriod, string pStatus)
		{
			foreach (var count in _countsList) {
				if (count.FirstDayOfMonth.Equals(pPeriod) && count.Status.Equals(pStatus))
					return count;
			}
			return null;
		}

		/// <summary>
		/// A missing month or status counts as 0, so sums and comparisons need no null checks.
		/// </summary>
		private int getCount(DateTime pPeriod, string pStatus)
		{
			var counts = getCountsObj(pPeriod, pStatus);
			if (counts != null) return counts.Count;
			return 0;
		}

        #endregion

        #region --- Private Methods -------------------------------------------------------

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

            // ActivityCountsForRefObjDisplayCTRL
            Controls.Add(grdMain);
			Name = "ActivityCountsForRefObjDisplayCTRL";
			Size = new System.Drawing.Size(232, 88);
            ((System.ComponentModel.ISupportInitialize) grdMain).EndInit();
			ResumeLayout(false);
		}

        #endregion

        #region --- Helper Methods --------------------------------------------------------

        /// <summary>
        /// With no border or scrollbars, the Width and Height set in refreshData decide what shows.
        /// </summary>
        private void InitializeComponents()
        {
            if (IsDesignMode)
            {
                return;
            }

            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;

            localizeUserControlControls(this);

            grdMain.Dock = DockStyle.Fill;
            grdMain.DisplayLayout.BorderStyle = UIElementBorderStyle.None;
			grdMain.DisplayLayout.Scrollbars = Scrollbars.None;
			grdMain.DisplayLayout.Appearance.FontData.Name = "Arial Narrow";
        }

        #endregion

		/// <summary>
		/// Runs on binding: no row selectors, column sizing, editing or headers, and untrimmed text
		/// in the narrow cells.
		/// </summary>
		private void grdMain_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			var gridLayout = e.Layout;

			gridLayout.Override.RowSelectors = DefaultableBoolean.False;
			gridLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.None;

			var gridBand = e.Layout.Bands[0];

			gridLayout.Override.BorderStyleCell = UIElementBorderStyle.Raised;
			gridLayout.Override.BorderStyleRow = UIElementBorderStyle.Raised;

			gridLayout.Override.AllowUpdate = DefaultableBoolean.False;
			gridBand.ColHeadersVisible = false;
			gridLayout.Override.CellClickAction = CellClickAction.CellSelect;
			gridLayout.Override.CellAppearance.TextTrimming = TextTrimming.None;
		}
	}
}
