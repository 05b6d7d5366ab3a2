/*
 * Shows the owner's budget assignments in a two-level grid, each with the expense entries booked
 * against it, and offers refresh, print preview, print and Excel export from a toolbar.
 * RefreshData fetches the assignments for the owner, the start of the diary period and the
 * territory. translateRepDS turns them into a DataSet of budget rows linked by grpId to entry
 * rows, which is bound to the grid before updateGridLayout styles its two bands. Owner and
 * ExpenseDiary must be set before a refresh. Across reloads, each budget row's expanded state is
 * kept by budget name.
 */
namespace welvolor.dalnetix.Client.Win.App.Controls.Finance.ExpenseDiary;

using global::dalnetix.Core.Objects.Budget;
using global::dalnetix.Core.Values.Budget;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects.Finance;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinToolbars;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SharedResources = global::dalnetix.Client.Win.SharedResources;
using Forms = welvolor.dalnetix.Client.Win.Base.Forms;

/// <summary>
/// Expenses diary, report tab, budget
/// </summary>
public partial class RptEdBudgetCTRL : AppBaseUserControl
{
    #region Variables & Properties

    /// <summary>
    /// Backing field for Territory. translateRepDS also reads it directly when asking each entry
    /// for its budgeted amount.
    /// </summary>
    private SystemInfoVO.Teritories _territory;

    /// <summary>
    /// Expense Diary
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public DiaryBO ExpenseDiary { get; set; }

    /// <summary>
    /// Owner
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public UserVO Owner { get; set; }

    /// <summary>
    /// Territory
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public SystemInfoVO.Teritories Territory { get => _territory; set => _territory = value; }

    /// <summary>
    /// Data from dataset
    /// </summary>
    private DataSet _dataDS = new("Data");

    /// <summary>
    /// Secondary currency valid today, looked up again on each refresh. When it is null,
    /// updateGridLayout hides all three secondary-amount columns.
    /// </summary>
    private CurrencyVO _secCur;

    /// <summary>
    /// Export grid to Excel
    /// </summary>
    private readonly UltraGridExcelExporter excelExporter = new();

    #endregion

    /// <summary>
    /// Conversion date for every amount in translateRepDS. It is set once when the control is
    /// created, so later refreshes keep using it, while _secCur is looked up for the current day
    /// each time.
    /// </summary>
    private DateTime _date = DateTime.Today;

    /// <summary>
    /// InitializeComponent must run first, because InitializeComponents works on tbmMain and its
    /// tbMain toolbar, which the designer code creates.
    /// </summary>
    public RptEdBudgetCTRL()
    {
        InitializeComponent();
        InitializeComponents();
    }

    #region Report data loading

    #region public bool RefreshData()

    /// <summary>
    /// Refresh user control data
    /// </summary>
    /// <returns>Refresh status (true/false)</returns>
    public bool RefreshData()
    {
        // Refresh User Control content
        try {
            // Check for Owner
            if (Owner is null) {
                // Without an owner nothing is queried, and the grid keeps whatever it showed
                // before.
                return false;
            }

            // List available budgets
            var budgetList = ListAvailableBudgets();
            // An empty budget list also leaves the grid and its record label unchanged and reports
            // false.
            if (!budgetList.Any()) {
                return false;
            }

            _secCur = CurrencyBO.getSecondaryCurrencyForDate(DateTime.Today);
            // The initial _dataDS has no tables, so only the first refresh that gets this far
            // counts as a first load. After translateRepDS it always holds two tables.
            var firstLoad = _dataDS is null || _dataDS.Tables.Count == 0;
            // Expansion state is read before the grid is rebound, because the rows are rebuilt
            // from the new DataSet.
            var expandedRows = GetExpandedRows(firstLoad);

            // Translate data to dataset
            _dataDS = translateRepDS(budgetList);

            grdMain.DataSource = _dataDS;
            // Only on the first load can the module setting expand every budget row and its
            // entries. Later loads reapply the user's own expansion instead.
            if (firstLoad &&
                AppSession.Instance.GetModuleSetting<ExpenseDiaryModuleSetting>().ExpandBudgetTabWin) {
                grdMain.Rows.ExpandAll(true);
            }

            // The count is taken from Tables[0], the budget rows only: two budgets with five
            // entries between them show as two records.
            lblGridInfoFound.Text = string.Format(LocalizeKey("lblGridInfo", "({0} records found)"),
                _dataDS.Tables[0].Rows.Count);

            // Layout is applied after binding, because the bands and columns it configures come
            // from the bound tables and their relation.
            updateGridLayout();

            RestoreExpandedRows(firstLoad, expandedRows);

        } catch (Exception ee) {
            // A failure while loading or laying out is shown to the user instead of being passed
            // to the caller.
            AppSession.showErrorMessage(ee);
        }

        return true;
    }

    /// <summary>
    /// List available budgets for displaying
    /// </summary>
    /// <returns></returns>
    public List<BudgetAssignmentWithRemainderVO> ListAvailableBudgets()
    {
        // ExpenseDiary must be set before this is called. Only the start date of its period is
        // passed, together with the territory converted by DataTerritoryFromTeritories.
        return BudgetAssignmentBO.listBudgetAssignmentWithRemainder(Owner, ExpenseDiary.Values.Period.DateStart, SystemInfoVO.DataTerritoryFromTeritories(Territory), true);
    }

    /// <summary>
    /// Reapplies the saved state by budget name. Names missing from the new data are ignored, and
    /// when two rows share a name only the first one found is changed.
    /// </summary>
    private void RestoreExpandedRows(bool firstLoad, Dictionary<string, bool> expandedRows)
    {
        if (!firstLoad) {
            foreach (var kvp in expandedRows) {
                UltraGridRow rowToSelect =
                    grdMain.Rows.FirstOrDefault(r => r.Cells["cBudgetName"].Value.ToString() == kvp.Key);
                if (rowToSelect != null) {
                    rowToSelect.Expanded = kvp.Value;
                }
            }
        }
    }

    /// <summary>
    /// Records each top-level row's expanded flag under its cBudgetName text. For duplicate names
    /// only the first row's flag is kept, and on a first load nothing is read.
    /// </summary>
    private Dictionary<string, bool> GetExpandedRows(bool firstLoad)
    {
        var data = new Dictionary<string, bool>();
        if (!firstLoad) {
            foreach (UltraGridRow row in grdMain.Rows) {
                var nameValue = row.Cells["cBudgetName"].Value.ToString();
                if (!data.ContainsKey(nameValue)) {
                    data.Add(nameValue, row.Expanded);
                }
            }
        }

        return data;
    }

    #endregion

    /// <summary>
    /// Translate data to DataSet
    /// </summary>
    /// <param name="pList">List with data</param>
    /// <returns>DataSet with data</returns>
    private DataSet translateRepDS(List<BudgetAssignmentWithRemainderVO> pList)
    {
        // Builds a master table of budgets and a child table of their entries. The column keys
        // here are the ones that updateGridLayout, the row-state helpers and the detail header
        // localization keys rely on, so renaming one means changing those as well.
        var newDS = new DataSet("Report");

        var myBudgetTable = new DataTable("Budget");
        myBudgetTable.Columns.Add("grpId", typeof(int));
        myBudgetTable.Columns.Add("cBudgetName", typeof(string));
        myBudgetTable.Columns.Add("clblBudgetAmount", typeof(string));
        myBudgetTable.Columns.Add("cBudgetAmountPri", typeof(decimal));
        myBudgetTable.Columns.Add("cBudgetAmountSec", typeof(decimal));
        myBudgetTable.Columns.Add("clblBudgetRemainingAmount", typeof(string));
        myBudgetTable.Columns.Add("cBudgetRemainingAmountPri", typeof(decimal));
        myBudgetTable.Columns.Add("cBudgetRemainingAmountSec", typeof(decimal));

        var myEntryTable = new DataTable("Entry");
        myEntryTable.Columns.Add("grpId", typeof(int));
        myEntryTable.Columns.Add("cNo", typeof(int));
        myEntryTable.Columns.Add("cDate", typeof(DateTime));
        myEntryTable.Columns.Add("cTitle", typeof(string));
        myEntryTable.Columns.Add("cDescr", typeof(string));
        myEntryTable.Columns.Add("cType", typeof(string));
        myEntryTable.Columns.Add("cAmountPri", typeof(decimal));
        myEntryTable.Columns.Add("cAmountSec", typeof(decimal));
        myEntryTable.Columns.Add("cCostCenter", typeof(string));
        myEntryTable.Columns.Add("cStatus", typeof(string));

        // Both tables must be in the DataSet before a relation between their grpId columns can be
        // added.
        newDS.Tables.Add(myBudgetTable);
        newDS.Tables.Add(myEntryTable);

        // The relation makes the grid show budgets as band 0 and their entries as band 1, which is
        // how updateGridLayout indexes them.
        var newDR = new DataRelation("GroupItem", myBudgetTable.Columns["grpId"], myEntryTable.Columns["grpId"]);
        newDS.Relations.Add(newDR);
        DataRow DR;
        // grpId is a running number starting at 1, not a stored key. With two budgets, the first
        // gets 1 and the second 2, and every entry row of the first budget also gets 1.
        var grpId = 0;
        foreach (var item in pList) {
            grpId++;
            // create the master row
            DR = myBudgetTable.NewRow();

            DR["grpId"] = grpId;
            DR["cBudgetName"] = item.Budget.Name;
            // The label text is repeated in each master row so that it appears as a cell beside
            // its amount, since this band hides its column headers.
            DR["clblBudgetAmount"] = string.Format(LocalizeKey("clblBudgetAmount", "Budget amount:"));
            // Amounts are converted from the assignment's own currency into both primary and
            // secondary currency at _date.
            DR["cBudgetAmountPri"] =
                CurrencyBO.getAmountInPrimaryCurrencyForDate(Convert.ToDouble(item.Amount), item.Currency, _date);
            DR["cBudgetAmountSec"] =
                CurrencyBO.getAmountInSecondaryCurrencyForDate(Convert.ToDouble(item.Amount), item.Currency, _date);
            DR["clblBudgetRemainingAmount"] =
                string.Format(LocalizeKey("clblBudgetRemainingAmount", "Remaining amount:"));
            DR["cBudgetRemainingAmountPri"] =
                CurrencyBO.getAmountInPrimaryCurrencyForDate(Convert.ToDouble(item.RemainingAmount), item.Currency,
                    _date);
            DR["cBudgetRemainingAmountSec"] =
                CurrencyBO.getAmountInSecondaryCurrencyForDate(Convert.ToDouble(item.RemainingAmount), item.Currency,
                    _date);

            myBudgetTable.Rows.Add(DR);

            // List entries for budget in report period
            var entries = EntryBO.listBudgetedExpenses(Owner, item.Budget, item.Period.ValidFrom, item.Period.ValidTo);

            // create child rows
            foreach (var entry in entries) {
                // Each child row comes from entries fetched for this assignment's own ValidFrom to
                // ValidTo period, which can differ from the diary period start used to pick the
                // budgets.
                DR = myEntryTable.NewRow();

                DR["grpId"] = grpId;
                DR["cNo"] = entry.No;
                DR["cDate"] = entry.Date;
                DR["cTitle"] = entry.Diary.Period.Title;
                DR["cDescr"] = entry.Description;
                DR["cType"] = entry.Type.DisplayName;
                // The amount is what GetBudgetExpenseAmount returns for _territory, converted from
                // the entry's currency at _date.
                DR["cAmountPri"] = CurrencyBO.getAmountInPrimaryCurrencyForDate(
                    new EntryBO(entry).GetBudgetExpenseAmount(_territory), entry.Currency, _date);
                DR["cAmountSec"] = CurrencyBO.getAmountInSecondaryCurrencyForDate(
                    new EntryBO(entry).GetBudgetExpenseAmount(_territory), entry.Currency, _date);
                DR["cCostCenter"] = entry.CostCenter.Caption;
                // Status text is looked up under lblEntryStatus_ followed by the status name, with
                // the plain status name as the default text.
                DR["cStatus"] = LocalizeKey($"lblEntryStatus_{(entry.Status)}", (entry.Status).ToString());

                myEntryTable.Rows.Add(DR);
            }
        }

        return newDS;
    }

    #endregion

    #region Toolbar Managers

    #region InitializeToolbarsManagers

    /// <summary>
    /// Adds the buttons to the designer-created tbMain toolbar. Their keys must match the cases in
    /// tbmMain_ToolClick.
    /// </summary>
    private void InitializeToolbarsManagers()
    {
        try {
            // imageList
            tbmMain.ImageListSmall =
                SharedResources.ImageListFRM.Instance.CommonImageListSmall;

            // Get main toolbar
            UltraToolbar touMain = tbmMain.Toolbars["tbMain"];

            // --- Docked Toolbar
            //              Main Toolbar
            // ------------------------------------------

            addMenuItem(tbmMain, touMain, "tbMain_Refresh", "Refresh",
                SharedResources.ImageListFRM.Instance.ilstGetIndexFromName("Refresh.png"));
            addMenuItem(tbmMain, touMain, "tbMain_Preview", "Preview",
                SharedResources.ImageListFRM.Instance.ilstGetIndexFromName("Preview.png"));
            // Print and Export are added only for users with those report rights, so their click
            // cases can only be reached by such users.
            if (AppSession.Instance.IsUserInRole(SectionType.Reports, ActionType.Print)) {
                addMenuItem(tbmMain, touMain, "tbMain_Print", "Print",
                    SharedResources.ImageListFRM.Instance.ilstGetIndexFromName("Print.png"));
            }
            if (AppSession.Instance.IsUserInRole(SectionType.Reports, ActionType.Export)) {
                addMenuItem(tbmMain, touMain, "tbMain_Export", "Export",
                    SharedResources.ImageListFRM.Instance.ilstGetIndexFromName("Export.png"));
            }
        } catch (Exception ee) {
            // A failure is shown but does not stop construction; any buttons not yet added are
            // simply absent.
            Forms.Dialogs.AppMessageBox.Show(ee.Message);
        }
    }

    #endregion

    #endregion

    #region Initialize Components

    private void InitializeComponents()
    {
        // In design mode the runtime toolbar setup and localization are skipped, leaving the
        // control as the designer code built it.
        if (IsDesignMode) {
            return;
        }

        // Initialize toolbars managers
        InitializeToolbarsManagers();

        // Localization
        localizeUserControlControls(this);
    }

    #endregion

    /// <summary>
    /// Dispatches toolbar clicks by tool key. Errors from refreshing, printing or exporting are
    /// shown in a message box.
    /// </summary>
    private void tbmMain_ToolClick(object sender, ToolClickEventArgs e)
    {
        // Execute the action
        try {
            switch (e.Tool.Key) {
                // TOOLBARS MENU ---------------------------------
                // Main toolbar
                case "tbMain_Refresh":
                    // The returned false for a missing owner or no budgets is not acted on here,
                    // so the grid simply stays as it was.
                    RefreshData();
                    break;

                case "tbMain_Preview":
                    grdMain.PrintPreview();
                    break;

                case "tbMain_Print":
                    grdMain.Print();
                    break;

                case "tbMain_Export":
                    exportToExcel();
                    break;

                // Any key without a case here gets a generic notice.
                default:
                    Forms.Dialogs.AppMessageBox.Show("Action is not available at this time!");
                    break;
            }
        } catch (Exception ee) {
            Forms.Dialogs.AppMessageBox.Show(ee.Message);
        }
    }

    /// <summary>
    /// Exports the grid to a file name obtained from CommonGuiServices for the xls extension, then
    /// opens that file.
    /// </summary>
    private void exportToExcel()
    {
        var fileName = CommonGuiServices.GetFilename("xls");
        excelExporter.Export(grdMain, fileName);

        CommonGuiServices.OpenFile(fileName);
    }

    /// <summary>
    /// Runs after binding, because it indexes Bands[0] and Bands[1] and looks up columns by the
    /// keys created in translateRepDS.
    /// </summary>
    private void updateGridLayout()
    {
        var grpLayout = grdMain.DisplayLayout.Bands[0];
        var detLayout = grdMain.DisplayLayout.Bands[1];

        grpLayout.HeaderVisible = false;
        grpLayout.ColHeadersVisible = false;
        grpLayout.Override.AllowAddNew = AllowAddNew.No;
        grpLayout.Override.AllowUpdate = DefaultableBoolean.False;
        grpLayout.Override.AllowDelete = DefaultableBoolean.False;

        detLayout.Override.AllowAddNew = AllowAddNew.No;
        detLayout.Override.AllowUpdate = DefaultableBoolean.False;
        detLayout.Override.AllowDelete = DefaultableBoolean.False;

        grpLayout.Override.RowSelectors = DefaultableBoolean.False;
        detLayout.Override.RowSelectors = DefaultableBoolean.False;

        // grpId only links the two bands, so it is hidden in both.
        grpLayout.Columns["grpId"].Hidden = true;
        detLayout.Columns["grpId"].Hidden = true;

        // Secondary amounts are still computed and stored; only their columns are hidden when
        // there is no secondary currency for today.
        if (_secCur is null) {
            grpLayout.Columns["cBudgetAmountSec"].Hidden = true;
            grpLayout.Columns["cBudgetRemainingAmountSec"].Hidden = true;
            detLayout.Columns["cAmountSec"].Hidden = true;
        }

        // Formats are set here, before the column widths are calculated further down.
        grpLayout.Columns["cBudgetAmountPri"].Format = "# ##0.00";
        grpLayout.Columns["cBudgetRemainingAmountPri"].Format = "# ##0.00";
        grpLayout.Columns["cBudgetAmountSec"].Format = "# ##0.00";
        grpLayout.Columns["cBudgetRemainingAmountSec"].Format = "# ##0.00";
        detLayout.Columns["cDate"].Format = "yyyy-MM-dd";

        // Master rows get a vertical gradient and select the whole row on click. The two
        // remaining-amount columns get their own text colours and background.
        using (var columnsEnumerator = grpLayout.Columns.GetEnumerator()) {
            UltraGridColumn gridColumn;
            while (columnsEnumerator.MoveNext()) {
                gridColumn = columnsEnumerator.Current;
                gridColumn.CellClickAction = CellClickAction.RowSelect;
                gridColumn.CellAppearance.BackColor = SystemColors.InactiveCaption;
                gridColumn.CellAppearance.BackColor2 = SystemColors.ActiveCaption;
                gridColumn.CellAppearance.BackGradientStyle = GradientStyle.Vertical;
                if (gridColumn.Key.Equals("cBudgetRemainingAmountPri")) {
                    gridColumn.CellAppearance.ForeColor = Color.White;
                    gridColumn.CellAppearance.BackColor = SystemColors.GradientActiveCaption;
                }

                if (gridColumn.Key.Equals("cBudgetRemainingAmountSec")) {
                    gridColumn.CellAppearance.ForeColor = Color.Red;
                    gridColumn.CellAppearance.BackColor = SystemColors.GradientActiveCaption;
                }

                if (gridColumn.Key.Equals("clblBudgetRemainingAmountPri")) {
                    gridColumn.CellAppearance.BackColor = SystemColors.GradientActiveCaption;
                }

                if (gridColumn.Key.Equals("clblBudgetRemainingAmountSec")) {
                    gridColumn.CellAppearance.BackColor = SystemColors.GradientActiveCaption;
                }
            }
        }

        // Detail headers are localized under grdMain_ plus the column key, for example
        // grdMain_cAmountPri, with that same key as the default caption.
        using (var columnsEnumerator = detLayout.Columns.GetEnumerator()) {
            while (columnsEnumerator.MoveNext()) {
                UltraGridColumn gridColumn = columnsEnumerator.Current;
                gridColumn.CellClickAction = CellClickAction.RowSelect;

                gridColumn.Header.Caption = LocalizeKey(grdMain.Name + "_" + gridColumn.Key,
                    grdMain.Name + "_" + gridColumn.Key);
            }
        }

        // autofit columns
        grpLayout.Columns["cBudgetName"].Width =
            grpLayout.Columns["cBudgetName"].CalculateAutoResizeWidth(PerformAutoSizeType.VisibleRows, false);
        // Master columns are sized to the widest of their visible cells; the false argument leaves
        // the header out of the measurement.
        grpLayout.Columns["clblBudgetAmount"].Width =
            grpLayout.Columns["clblBudgetAmount"]
                .CalculateAutoResizeWidth(PerformAutoSizeType.VisibleRows, false);
        grpLayout.Columns["cBudgetAmountPri"].Width =
            grpLayout.Columns["cBudgetAmountPri"]
                .CalculateAutoResizeWidth(PerformAutoSizeType.VisibleRows, false);
        grpLayout.Columns["clblBudgetRemainingAmount"].Width =
            grpLayout.Columns["clblBudgetRemainingAmount"]
                .CalculateAutoResizeWidth(PerformAutoSizeType.VisibleRows, false);
        grpLayout.Columns["cBudgetRemainingAmountPri"].Width =
            grpLayout.Columns["cBudgetRemainingAmountPri"]
                .CalculateAutoResizeWidth(PerformAutoSizeType.VisibleRows, false);
        grpLayout.Columns["cBudgetAmountSec"].Width =
            grpLayout.Columns["cBudgetAmountSec"]
                .CalculateAutoResizeWidth(PerformAutoSizeType.VisibleRows, false);
        grpLayout.Columns["cBudgetRemainingAmountSec"].Width =
            grpLayout.Columns["cBudgetRemainingAmountSec"]
                .CalculateAutoResizeWidth(PerformAutoSizeType.VisibleRows, false);

        // Detail columns get 5 pixels over the measured width, so a 120-pixel date column becomes
        // 125. Columns not listed here, such as the number, amounts and status, keep their default
        // widths.
        detLayout.Columns["cDate"].Width =
            detLayout.Columns["cDate"].CalculateAutoResizeWidth(PerformAutoSizeType.VisibleRows, false) + 5;
        detLayout.Columns["cTitle"].Width =
            detLayout.Columns["cTitle"].CalculateAutoResizeWidth(PerformAutoSizeType.VisibleRows, false) + 5;
        detLayout.Columns["cDescr"].Width =
            detLayout.Columns["cDescr"].CalculateAutoResizeWidth(PerformAutoSizeType.VisibleRows, false) + 5;
        detLayout.Columns["cType"].Width =
            detLayout.Columns["cType"].CalculateAutoResizeWidth(PerformAutoSizeType.VisibleRows, false) + 5;
        detLayout.Columns["cCostCenter"].Width =
            detLayout.Columns["cCostCenter"].CalculateAutoResizeWidth(PerformAutoSizeType.VisibleRows, false) + 5;
    }
}
