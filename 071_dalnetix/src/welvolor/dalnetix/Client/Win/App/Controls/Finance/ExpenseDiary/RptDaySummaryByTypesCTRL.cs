/*
 * Shows a diary's day-by-day totals per entry type in a read-only grid, with a toolbar to refresh,
 * preview, print and export it. Setting ExpenseDiary calls refreshData, which builds a DataSet
 * from the diary's Values, binds it to the grid, resets the layout and then applies
 * ApplyGridFormating. The toolbar is built once in the constructor, outside design mode. Print and
 * Export are added only when the session user holds those roles. One ToolClick handler routes
 * every tool by its key and shows any exception in a message box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.CalcEngine;

using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using TelsaVio.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values;

using TelsaVio.Client.Win.Base.Services;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using dalnetix.Client.Win.SharedResources;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.ActivityCR.Service.Contract;

namespace welvolor.dalnetix.Client.Win.App.Controls.Finance.ExpenseDiary
{
    public partial class RptDaySummaryByTypesCTRL : AppBaseUserControl
    {
        /// <summary>
        /// Null means nothing is loaded, and refreshData then returns without touching the grid.
        /// </summary>
        private DiaryBO _diary = null;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DiaryBO ExpenseDiary
        {
            get { return _diary; }
            set
            {
                // Assigned before refreshData because refreshData reads the diary back through the
                // property. Setting null leaves the previous grid contents in place.
                _diary = value;
                refreshData();
            }
        }

        public RptDaySummaryByTypesCTRL()
        {
            // InitializeComponent runs first so tbmMain and its "tbMain" toolbar exist before
            // tools are added to them.
            InitializeComponent();
            InitializeComponents();
        }

        private void InitializeComponents()
        {
            // In the designer the toolbar stays empty and no ToolClick handler is attached.
            if (IsDesignMode) return;

            InitializeToolbarsManagers();
        }
        private void InitializeToolbarsManagers()
        {
            try
            {
                // Assigned before any tools are added, because the image indices passed to
                // addMenuItem are looked up in this shared list.
                tbmMain.ImageListSmall = global::dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.CommonImageListSmall;
                UltraToolbar tbMain = tbmMain.Toolbars["tbMain"];
                addMenuItem(tbmMain, tbMain, "tbMain_Refresh", "Refresh", ImageListFRM.Instance.ilstGetIndexFromName("Refresh.png"));
                addMenuItem(tbmMain, tbMain, "tbMain_Preview", "Preview", ImageListFRM.Instance.ilstGetIndexFromName("Preview.png"));
                // Print and Export are added only for users with that action on section ITGSS, so
                // their cases in tbmMain_ToolClick can be reached only by those users.
                if (AppSession.Instance.IsUserInRole(SectionType.ITGSS, ActionType.Print))
                    addMenuItem(tbmMain, tbMain, "tbMain_Print", "Print", ImageListFRM.Instance.ilstGetIndexFromName("Print.png"));
                if (AppSession.Instance.IsUserInRole(SectionType.ITGSS, ActionType.Export))
                    addMenuItem(tbmMain, tbMain, "tbMain_Export", "Export", ImageListFRM.Instance.ilstGetIndexFromName("Export.png"));

                tbmMain.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(tbmMain_ToolClick);
            }
            catch (Exception ex)
            {
                // If a step fails, the toolbar keeps only the tools added before the failure, and
                // no ToolClick handler is attached.
                AppMessageBox.Show(ex.Message);
            }
        }

        public void refreshData()
        {
            try
            {
                if (this.ExpenseDiary == null) return;
                // Every refresh builds a new DataSet from the diary's current Values rather than
                // updating the old one.
                DataSet dsDayOverview = DiaryBO.repDayOverviewByTypes(this.ExpenseDiary.Values);
                grdMain.DataSource = dsDayOverview;
                // Resetting the layout discards the columns, captions and summaries from the last
                // refresh, so the summaries added in ApplyGridFormating do not pile up across
                // refreshes.
                grdMain.ResetDisplayLayout();
                this.ApplyGridFormating();
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }
        private void ApplyGridFormating()
        {
            // With no bands, for example a DataSet with no tables, nothing is formatted.
            if (grdMain.DisplayLayout.Bands.Count < 1) return;
            grdMain.DisplayLayout.Bands[0].HeaderVisible = false;

            if (!grdMain.DisplayLayout.Bands[0].Columns.Exists("DayOfTheWeek"))
            {
                // An unbound column is appended at the end, then shown at position 1, right after
                // DATE at position 0.
                grdMain.DisplayLayout.Bands[0].Columns.Insert(grdMain.DisplayLayout.Bands[0].Columns.Count, "DayOfTheWeek");
                grdMain.DisplayLayout.Bands[0].Columns["DayOfTheWeek"].DataType = typeof(System.String);
                grdMain.DisplayLayout.Bands[0].Columns["DayOfTheWeek"].Header.Caption = LocalizeKey("DayOfTheWeek", "Day of the week");
                grdMain.DisplayLayout.Bands[0].Columns["DayOfTheWeek"].Header.VisiblePosition = 1;

                grdMain.DisplayLayout.Bands[0].Columns["DayOfTheWeek"].Header.Caption = LocalizeKey("DayOfTheWeek", "Day of the week");
            }
            if (grdMain.DisplayLayout.Bands[0].Columns.Exists("DATE"))
            {
                grdMain.DisplayLayout.Bands[0].Columns["DATE"].Header.VisiblePosition = 0;
                grdMain.DisplayLayout.Bands[0].Columns["DATE"].Header.Caption = LocalizeKey("date", "Date");
            }

            foreach (var col in grdMain.DisplayLayout.Bands[0].Columns)
            {
                // Columns whose raw caption starts with INC_ or EXP_ hold amounts and get a sum
                // footer. For example, 1234567.5 is shown as "1 234 567.50".
                if (col.Header.Caption.StartsWith("INC_") || col.Header.Caption.StartsWith("EXP_"))
                {
                    col.Width = 70;
                    col.Format = "### ### ##0.00";
                    SummarySettings FooterSum1 = grdMain.DisplayLayout.Bands[0].Summaries.Add(SummaryType.Sum, col);
                    FooterSum1.DisplayFormat = "{0:### ### ##0.00}";
                    FooterSum1.Appearance.BackColor = System.Drawing.Color.Yellow;
                }
                // Header colours are picked from the raw caption before it is renamed below: green
                // for income, blue for expense, grey for the rest.
                if (col.Header.Caption.StartsWith("INC_"))
                {
                    col.Header.Appearance.BackColor = System.Drawing.Color.FromArgb(213, 252, 188);
                }
                else if (col.Header.Caption.StartsWith("EXP_"))
                {
                    col.Header.Appearance.BackColor = System.Drawing.Color.FromArgb(188, 213, 252);
                }
                else
                {
                    col.Header.Appearance.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
                }

                // The first entry type whose TypeKey equals the caption supplies the display name.
                // Captions that match no key are left as they are.
                foreach (EntryTypeVO entryType in ExpenseDiaryEntryTypeSL.Instance.List)
                {
                    if (col.Header.Caption == entryType.TypeKey)
                    {
                        col.Header.Caption = entryType.TypeName;
                        break;
                    }
                }
            }

            foreach (var row in grdMain.DisplayLayout.Rows)
            {
                // Rows for days that CalendarService reports as non-working are greyed. DATE must
                // hold a DateTime, or the cast throws and refreshData reports the error.
                if (!Locator.Get<ICalendarService>("CalendarService").IsWorkingDay((DateTime)row.Cells["DATE"].Value))
                {
                    row.Appearance.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
                }
                // The key is "day" plus the first two letters of the English DayOfWeek name,
                // falling back to the full name. For example, Monday gives "dayMo" with fallback
                // "Monday".
                row.Cells["DayOfTheWeek"].Value = LocalizeKey("day"+ ((DateTime)row.Cells["DATE"].Value).DayOfWeek.ToString().Substring(0,2)
                    , ((DateTime)row.Cells["DATE"].Value).DayOfWeek.ToString());
            }
            grdMain.DisplayLayout.Bands[0].SummaryFooterCaption = LocalizeKey("summary", "Summaries");
            // Sums are shown at the bottom of the band as well as in group-by row footers.
            grdMain.DisplayLayout.Override.SummaryDisplayArea = SummaryDisplayAreas.Bottom | SummaryDisplayAreas.GroupByRowsFooter;
            grdMain.DisplayLayout.Override.SummaryFooterCaptionVisible = DefaultableBoolean.False;
            grdMain.DisplayLayout.Override.AllowUpdate = DefaultableBoolean.False;
            grdMain.DisplayLayout.Override.CellClickAction = CellClickAction.RowSelect;

            // DATE and DayOfTheWeek stay pinned while the amount columns scroll horizontally.
            // Pinning applies only because UseFixedHeaders is set below.
            grdMain.DisplayLayout.Bands[0].Columns["DATE"].Header.Fixed = true;
            grdMain.DisplayLayout.Bands[0].Columns["DayOfTheWeek"].Header.Fixed = true;
            grdMain.DisplayLayout.UseFixedHeaders = true;
        }

        private void tbmMain_ToolClick(object sender, ToolClickEventArgs e)
        {
            try
            {
                // These keys match the ones given to addMenuItem in InitializeToolbarsManagers.
                switch (e.Tool.Key)
                {
                    case "tbMain_Refresh":
                        this.refreshData();
                        break;
                    case "tbMain_Preview":
                        grdMain.PrintPreview();
                        break;
                    case "tbMain_Print":
                        grdMain.Print();
                        break;
                    case "tbMain_Export":
                        this.exportToExcel();
                        break;
                    default:
                        AppMessageBox.Show("Action is not available at this time!");
                        break;
                }
            }
            catch (Exception ex)
            {
                AppMessageBox.Show(ex.Message);
            }
        }

        private void exportToExcel()
        {
            // The workbook is written to a filename from CommonGuiServices with an xls extension,
            // then opened.
            string fileName = CommonGuiServices.GetFilename("xls");
            excelExporter.Export(grdMain, fileName);
            CommonGuiServices.OpenFile(fileName);
        }

    }
}
