/*
 * Shows a two-level summary of one expense diary: group rows (expenses, income, the out-of-balance
 * part of each, opening and closing balance) with the diary's entries nested under them. Setting
 * ExpenseDiary or clicking Refresh calls refreshData, which fixes the period start date and the
 * primary and secondary currencies. translateRepDS then builds a DataSet of a Header table and a
 * Data table joined on grpId, and refreshData binds it to grdMain. The grid's InitializeLayout and
 * InitializeRow handlers format, hide and colour the columns and rows. Toolbar tools, added
 * according to the user's roles, preview, print or export to Excel, and admins can export one
 * worksheet per user.
 */
namespace TelsaVio.Client.Win.App.Controls.Finance.ExpenseDiary
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Windows.Forms;

    using Infragistics.Win;
    using Infragistics.Win.Misc;
    using Infragistics.Win.UltraWinToolbars;
    using Infragistics.Win.UltraWinGrid;
    using Infragistics.Win.UltraWinGrid.ExcelExport;
    using Infragistics.Documents.Excel;

    using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
    using welvolor.dalnetix.Core.Values;

    using dalnetix.Client.Win.SharedResources;
    using TelsaVio.Client.Win.Base.Services;
    using TelsaVio.Core.Objects.Finance;
    using TelsaVio.Core.Objects.Finance.ExpenseDiary;
    using TelsaVio.Core.Values.Finance;
    using TelsaVio.Core.Values.Finance.ExpenseDiary;


    public partial class RptEdSummaryCTRL : AppBaseUserControl
    {
        /// <summary>
        /// Controls created by InitializeComponent in the designer part; tbmMain places its toolbar
        /// in the four dock areas around the control, and grdMain fills the space above panBottom.
        /// </summary>
        private ImageList ilstToolbar;
        private UltraToolbarsManager tbmMain;
        private UltraToolbarsDockArea _PersonDetail1FRM_Toolbars_Dock_Area_Top;
        private UltraToolbarsDockArea _PersonDetail1FRM_Toolbars_Dock_Area_Bottom;
        private UltraToolbarsDockArea _PersonDetail1FRM_Toolbars_Dock_Area_Left;
        private UltraToolbarsDockArea _PersonDetail1FRM_Toolbars_Dock_Area_Right;
        private UltraLabel lblGridInfo;
        private UltraGrid grdMain;

        /// <summary>
        /// Diary being shown; translateRepDS reads entries, totals and balances from this field,
        /// which exportAllToExcel temporarily replaces with other users' diaries.
        /// </summary>
        private DiaryBO _diary;
        /// <summary>
        /// Set once in the constructor, before InitializeComponents, because the toolbar reads it
        /// to decide whether Export All is added, and exportAllToExcel checks it again.
        /// </summary>
        private bool _isCurrUserEdAdmin;
        /// <summary>
        /// Primary currency for _date; its abbreviation labels the primary amount columns and its
        /// code is used when converting group totals.
        /// </summary>
        private CurrencyVO _priCur;
        /// <summary>
        /// Secondary currency for _date; it may be null, and then every secondary amount and total
        /// is left empty and its column is hidden.
        /// </summary>
        private CurrencyVO _secCur;
        /// <summary>
        /// Start date of the diary period, set by refreshData and used as the rate date for every
        /// currency conversion in translateRepDS.
        /// </summary>
        private DateTime _date;

        #region Public properties
        /// <summary>
        /// Hidden from designer serialization so no diary is written into generated code; assigning
        /// a diary rebuilds the grid at once through refreshData.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DiaryBO ExpenseDiary
        {
            get { return _diary; }
            set { _diary = value; refreshData(); }
        }
        #endregion

        /// <summary>
        /// Replaced on every refresh and export by the DataSet from translateRepDS; the grid is
        /// bound to whichever instance is current.
        /// </summary>
        DataSet _dataDS = new DataSet("Data");
        /// <summary>
        /// Shared exporter; its BeginExport and RowExporting handlers are attached once in
        /// InitializeComponents, so they apply to both single and all-user exports.
        /// </summary>
        UltraGridExcelExporter excelExporter = new UltraGridExcelExporter();

        /// <summary>
        /// Becomes true after the first header localization, so band 1 captions are localized only
        /// once for the life of the control.
        /// </summary>
        private bool gridLocalized = false;


        #region Constructors
        public RptEdSummaryCTRL()
        {
            // A failure during construction is shown to the user instead of propagating, so the
            // control may come up without toolbar tools or grid handlers.
            try
            {
                InitializeComponent();

                // The role lookup goes through AppSession, which is not used at design time.
                if (!IsDesignMode)
                {
                    _isCurrUserEdAdmin = AppSession.Instance.IsUserInRole(SectionType.ExpenseDiary, ActionType.Admin);
                }

                // Must follow the role check, because InitializeToolbarsManagers reads
                // _isCurrUserEdAdmin.
                InitializeComponents();
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }
        #endregion

        #region Overrides
        protected override void Dispose(bool disposing)
        {
            // Disposes the container that owns the components created with it in
            // InitializeComponent, such as the image list, the toolbar manager and the bottom
            // panel.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion


        #region Refresh data
        /// <summary>
        /// Rebuilds the whole grid from the current diary; it is called by the ExpenseDiary setter,
        /// by the Refresh tool and after Export All to restore the view.
        /// </summary>
        public void refreshData()
        {
            try
            {
                // With no diary the grid keeps whatever it showed before.
                if (_diary == null)
                    return;

                // All conversions in translateRepDS use rates for the first day of the period,
                // including those for entries dated later in that period.
                _date = _diary.Values.Period.DateStart;

                // The currencies are looked up before translateRepDS runs, because it reads
                // _priCur and _secCur.
                _priCur = CurrencyBO.getPrimaryCurrencyForDate(_date);
                _secCur = CurrencyBO.getSecondaryCurrencyForDate(_date);

                // The report filter is built from the diary owner and the year of the period
                // start.
                _dataDS = translateRepDS(DiaryBO.repMonthlyExpenseOverview(
                    new DiaryVO.RepMonthExpenseOverviewFLTR(_diary.Values.Owner, _diary.Values.Period.DateStart.Year),
                    AppSession.Instance.SystemInfo.Values.DataTeritory));

                 // Binding the two tables and their relation gives the grid two bands, Header as
                 // band 0 and Data as band 1, and fires InitializeLayout and InitializeRow.
                 grdMain.DataSource = _dataDS;
                 // Expanding every level makes the entries visible under their group rows.
                 grdMain.Rows.ExpandAll(true);
                 // Runs after binding because it needs band 1 to exist; it rewrites the amount
                 // captions on each refresh, so a different currency for a new period shows up.
                 LocalizeCurrencyNamesOnGrid();

                 // Tables[0] is the Header table, so the number shown is the count of its group
                 // rows.
                 lblGridInfo.Text = string.Format(LocalizeKey("lblGridInfo", "({0} records found)"), _dataDS.Tables[0].Rows.Count.ToString());
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }
        
        /// <summary>
        /// Builds the grid's DataSet from _diary and the currency fields set by refreshData: a
        /// Header table with one row per group and a Data table with one row per expense or income
        /// entry, linked by the GroupItem relation on grpId. Group ids are 1 expenses, 2 income, 5
        /// expenses out of balance, 6 income out of balance, 3 opening and 4 closing balance;
        /// InitializeRow colours rows by these ids.
        /// </summary>
        private DataSet translateRepDS(DataSet pReportDS)
        {
            DataSet _ds = new DataSet("Report");

            DataTable _dt = new DataTable("Header");
            _dt.Columns.Add("grpId", typeof(Int32));
            _dt.Columns.Add("grpName", typeof(String));
            _dt.Columns.Add("grpTotalPri", typeof(Double));
            _dt.Columns.Add("grpTotalSec", typeof(Double));

            DataTable _dt2 = new DataTable("Data");
            _dt2.Columns.Add("grpId", typeof(Int32));                               // ID group
            _dt2.Columns.Add("itemSeq", typeof(Int32));                             // Serial number
            _dt2.Columns.Add("itemDate", typeof(DateTime));                         // Date
            _dt2.Columns.Add("itemName", typeof(String));                           // Description
            _dt2.Columns.Add("itemType", typeof(String));                           // Type name
            _dt2.Columns.Add("itemTypeKey", typeof(String));                        // Type key
            _dt2.Columns.Add("itemAmountNetPri", typeof(Double));                   // Amount net in primary currency
            _dt2.Columns.Add("itemAmountNetSec", typeof(Double));                   // Amount net in secondary currency
            _dt2.Columns.Add("itemAmountGrossPri", typeof(Double));                 // Amount gross in primary currency
            _dt2.Columns.Add("itemAmountGrossSec", typeof(Double));                 // Amount gross in secondary currency
            _dt2.Columns.Add("itemCC", typeof(String));                             // Person cost centers list
            _dt2.Columns.Add("itemBrand", typeof(String));                          // Brand cost centers list
            _dt2.Columns.Add("itemTargetName", typeof(String));
            _dt2.Columns.Add("itemTargetNo", typeof(String));
            _dt2.Columns.Add("itemTargetIco", typeof(String));
            _dt2.Columns.Add("itemDescr", typeof(String));
            _dt2.Columns.Add("actCol1", typeof(String));
            _dt2.Columns.Add("actCol2", typeof(String));
            _dt2.Columns.Add("actCol3", typeof(String));
            _dt2.Columns.Add("actCol4", typeof(String));
            _dt2.Columns.Add("actCol5", typeof(String));
            _dt2.Columns.Add("itemStatus", typeof(String));
            _dt2.Columns.Add("itemStatusLocalized", typeof(String));


            _ds.Tables.Add(_dt);
            _ds.Tables.Add(_dt2);

            // All Header rows are added before any Data row, so every entry's grpId (1, 2, 5 or 6)
            // already has a parent row when the entry is added.
            DataRelation rel = new DataRelation("GroupItem", _dt.Columns["grpId"], _dt2.Columns["grpId"]);
            _ds.Relations.Add(rel);

            DataRow dr = _dt.NewRow();
            dr["grpId"] = 1;
            dr["grpName"] = LocalizeKey("data_Expenses", "Expenses");
            // This total is computed with the system values passed; the out-of-balance row below
            // is the difference between the total without them and this one.
            double _total = _diary.CalculateExpensesTotal(AppSession.Instance.SystemInfo.Values.ED_PL_Customisation, AppSession.Instance.SystemInfo.Values);
            dr["grpTotalPri"] = _total;
            // Without a secondary currency grpTotalSec stays DBNull, and InitializeLayout hides
            // the column.
            if (_secCur != null) {
                // The total is treated as an amount in the primary currency when converted.
                dr["grpTotalSec"] = CurrencyBO.getAmountInSecondaryCurrencyForDate(_total, _priCur.Code, _date);
            }
            _dt.Rows.Add(dr);

            dr = _dt.NewRow();
            dr["grpId"] = 2;
            dr["grpName"] = LocalizeKey("data_Incomes", "Income");
            _total = _diary.CalculateIncomeTotal(AppSession.Instance.SystemInfo.Values);
            dr["grpTotalPri"] = _total;
            if (_secCur != null) {
                dr["grpTotalSec"] = CurrencyBO.getAmountInSecondaryCurrencyForDate(_total, _priCur.Code, _date);
            }
            _dt.Rows.Add(dr);

            dr = _dt.NewRow();
            dr["grpId"] = 5;
            dr["grpName"] = LocalizeKey("data_ExpensesOutOfBalance", "Expenses out of balancing");
            // Difference of the two totals: if the call without system values returns 1000 and the
            // one with them returns 800, this row shows 200.
            _total = _diary.CalculateExpensesTotal(AppSession.Instance.SystemInfo.Values.ED_PL_Customisation) - _diary.CalculateExpensesTotal(AppSession.Instance.SystemInfo.Values.ED_PL_Customisation, AppSession.Instance.SystemInfo.Values);
            dr["grpTotalPri"] = _total;
            if (_secCur != null) {
                dr["grpTotalSec"] = CurrencyBO.getAmountInSecondaryCurrencyForDate(_total, _priCur.Code, _date);
            }
            _dt.Rows.Add(dr);

            dr = _dt.NewRow();
            dr["grpId"] = 6;
            dr["grpName"] = LocalizeKey("data_IncomesOutOfBalance", "Incomes out of balancing");
            // Same difference for income, with null in place of the system values: totals of 500
            // and 450 give 50.
            _total = _diary.CalculateIncomeTotal(null) - _diary.CalculateIncomeTotal(AppSession.Instance.SystemInfo.Values);
            dr["grpTotalPri"] = _total;
            if (_secCur != null) {
                dr["grpTotalSec"] = CurrencyBO.getAmountInSecondaryCurrencyForDate(_total, _priCur.Code, _date);
            }
            _dt.Rows.Add(dr);

            // Opening and closing rows are added after the out-of-balance rows, so they appear in
            // that order in band 0; they have no child rows.
            dr = _dt.NewRow();
            dr["grpId"] = 3;
            dr["grpName"] = LocalizeKey("data_OpenBalance","Opening Balance");
            dr["grpTotalPri"] = _diary.Values.OpeningBalance;
            if (_secCur != null) {
                // Balances are converted from the diary's own currency, not from the primary one.
                dr["grpTotalSec"] = CurrencyBO.getAmountInSecondaryCurrencyForDate(_diary.Values.OpeningBalance, _diary.Values.Currency, _date);
            }
            _dt.Rows.Add(dr);

            dr = _dt.NewRow();
            dr["grpId"] = 4;
            dr["grpName"] = LocalizeKey("data_CloseBalance", "Closing Balance");
            dr["grpTotalPri"] = _diary.Values.ClosingBalance;
            if (_secCur != null) {
                dr["grpTotalSec"] = CurrencyBO.getAmountInSecondaryCurrencyForDate(_diary.Values.ClosingBalance, _diary.Values.Currency, _date);
            }
            _dt.Rows.Add(dr);

            // Each expense goes to group 5 if its type key is in the system's exclude-from-balance
            // list, otherwise to group 1; an entry without a type always goes to group 1.
            foreach (EntryVO _e in _diary.Expenses)
            {
                EntryBO _b = new EntryBO(_e);
                // Loads the business object so the target lookups further down have their data.
                _b.ensureLoaded(true);
                dr = _dt2.NewRow();
                if (_e.Type != null && AppSession.Instance.SystemInfo.Values.ED_ExpInc_ExcludeFromBalanceList.Contains(_e.Type.TypeKey))
                {
                    dr["grpId"] = 5;
                }
                else
                {
                    dr["grpId"] = 1;
                }

                dr["itemSeq"] = _e.No;
                dr["itemDate"] = _e.Date;
                dr["itemName"] = _e.Description;
                if (_e.Type != null)
                {
                    dr["itemType"] = _e.Type.DisplayName;
                    dr["itemTypeKey"] = _e.Type.TypeKey;
                }

                // In this mode both gross and net amounts are filled; otherwise only gross gets a
                // value, taken from Amount, and the net columns stay empty.
                if (AppSession.Instance.SystemInfo.Values.ED_PL_Customisation)
                {
                    // Expense primary amounts are stored as they are on the entry, without
                    // conversion from the entry currency.
                    dr["itemAmountGrossPri"] = _e.AmountGross;
                    dr["itemAmountGrossSec"] = CurrencyBO.getAmountInSecondaryCurrencyForDate(_e.AmountGross, _e.Currency, _date);
                    dr["itemAmountNetPri"] = _e.AmountNet;
                    dr["itemAmountNetSec"] = CurrencyBO.getAmountInSecondaryCurrencyForDate(_e.AmountNet, _e.Currency, _date);
                }
                else
                {
                    dr["itemAmountGrossPri"] = _e.Amount;
                    if (_secCur != null) {
                        dr["itemAmountGrossSec"] = CurrencyBO.getAmountInSecondaryCurrencyForDate(_e.Amount, _e.Currency, _date);
                    }
                }

                // A single cost center takes precedence over the list; a person cost center fills
                // itemCC, a product one fills itemBrand, and one cost center can fill both.
                if (_e.CostCenter != null)
                {
                    if (new CostCenterBO(_e.CostCenter).IsPersonCC)
                        dr["itemCC"] = _e.CostCenter.DisplayName;

                    if (new CostCenterBO(_e.CostCenter).IsProductCC)
                        dr["itemBrand"] = _e.CostCenter.DisplayName;
                }
                else if (_e.CostCentersList != null)
                {
                    foreach (welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.EntryCostCenterVO _ccVO in _e.CostCentersList)
                    {
                        if (new CostCenterBO(_ccVO.CostCenter).IsPersonCC)
                            dr["itemCC"] = dr["itemCC"].ToString() + (dr["itemCC"] != DBNull.Value ? ", " : "") + _ccVO.CostCenter.DisplayName;

                        if (new CostCenterBO(_ccVO.CostCenter).IsProductCC)
                            dr["itemBrand"] = dr["itemBrand"].ToString() + (dr["itemBrand"] != DBNull.Value ? ", " : "") + _ccVO.CostCenter.DisplayName;
                    }
                }


                // itemStatus holds the raw value that InitializeRow matches against "Ok",
                // "Modified" and the other states; itemStatusLocalized falls back to that value
                // when there is no translation for lblEntryStatus_ plus the status.
                dr["itemStatus"] = _e.Status;
                dr["itemStatusLocalized"] = LocalizeKey(string.Format("lblEntryStatus_{0}", _e.Status.ToString()), _e.Status.ToString());

                // Target columns are filled only for expenses; income rows leave them empty.
                dr["itemTargetName"] = _b.getTargetNames();
                dr["itemTargetNo"] = _b.getTargetIdNo1s();
                dr["itemTargetIco"] = _b.getTargetIcos();

                _dt2.Rows.Add(dr);
            }

            // Income entries follow the expense rules but go to group 6 or 2, get no cost centers
            // or targets, and fill only the gross amounts.
            foreach (EntryVO _e in _diary.Icomes)
            {
                dr = _dt2.NewRow();
                if (_e.Type != null && AppSession.Instance.SystemInfo.Values.ED_ExpInc_ExcludeFromBalanceList.Contains(_e.Type.TypeKey))
                {
                    dr["grpId"] = 6;
                }
                else
                { 
                    dr["grpId"] = 2;
                }

                dr["itemSeq"] = _e.No;
                dr["itemDate"] = _e.Date;
                dr["itemName"] = _e.Description;
                if (_e.Type != null)
                {
                    dr["itemType"] = _e.Type.DisplayName;
                    dr["itemTypeKey"] = _e.Type.TypeKey;
                }

                // Unlike expenses, the income primary amount is converted from the entry currency
                // at _date.
                dr["itemAmountGrossPri"] = CurrencyBO.getAmountInPrimaryCurrencyForDate(_e.Amount, _e.Currency, _date);
                if (_secCur != null) {
                    dr["itemAmountGrossSec"] = CurrencyBO.getAmountInSecondaryCurrencyForDate(_e.Amount, _e.Currency, _date);
                }
                dr["itemStatus"] = _e.Status;
                dr["itemStatusLocalized"] = LocalizeKey(string.Format("lblEntryStatus_{0}", _e.Status.ToString()), _e.Status.ToString());

                _dt2.Rows.Add(dr);
            }

            return _ds;
        }

        /// <summary>
        /// Appends the currency abbreviation to the band 1 amount captions, as the localized
        /// caption plus a space plus the abbreviation. Because each caption is rebuilt from the
        /// column key, repeated refreshes don't stack abbreviations. The secondary captions stay as
        /// they are when there is no secondary currency.
        /// </summary>
        private void LocalizeCurrencyNamesOnGrid()
        {
            string[] columnsPri = new string[]{"itemAmountGrossPri","itemAmountNetPri"};
            string[] columnsSec = new string[] { "itemAmountGrossSec", "itemAmountNetSec" };

            foreach (string _s in columnsPri)
            {
                grdMain.DisplayLayout.Bands[1].Columns[_s].Header.Caption = LocalizeKey(_s, _s) + " " + _priCur.Abbreviation;
            }

            if (_secCur != null)
            {
                foreach (string _s in columnsSec)
                {
                    grdMain.DisplayLayout.Bands[1].Columns[_s].Header.Caption = LocalizeKey(_s, _s) + " " + _secCur.Abbreviation;
                }
            }
        }

        /// <summary>
        /// Localizes every column caption of a band, using the column key as the lookup key and the
        /// current caption as the fallback, then sets gridLocalized.
        /// </summary>
        private void LocalizeHeaderOnGrid(UltraGridBand band)
        {
            foreach (UltraGridColumn col in band.Columns)
            {
                col.Header.Caption = LocalizeKey(col.Key, col.Header.Caption);
            }
            gridLocalized = true;
        }

        /// <summary>
        /// Exports the grid as currently bound to a file named by CommonGuiServices and opens it;
        /// the exporter handlers show the act columns and expand all rows in the export.
        /// </summary>
        private void exportToExcel()
        {
            string _path = CommonGuiServices.GetFilename("xls");

            excelExporter.Export(grdMain, _path);

            CommonGuiServices.OpenFile(_path);
        }

        /// <summary>
        /// Writes one worksheet per user listed for the admin, each holding that user's diary for
        /// the period of the diary now shown, then restores the shown diary. Non-admins return
        /// before any file is named.
        /// </summary>
        private void exportAllToExcel()
        {
            if (!_isCurrUserEdAdmin)
                return;

            string _path = CommonGuiServices.GetFilename("xls");

            // Backup of currently used diary
            DiaryBO _currUserDiary = _diary;
            try
            {

            // Find all relevant users
            List<TelsaVio.Core.Values.UserVO> _users = DiaryBO.listUsersForAdmin(AppSession.Instance.DataOwnerUser.Values);
            // Create new empty workbook
            Workbook wb = new Workbook();
            // Generate rows and columns
            foreach (TelsaVio.Core.Values.UserVO _user in _users)
            {
                // This local hides the field of the same name; the field is reached through
                // this._diary.
                DiaryBO _diary = new DiaryBO();
                // Find the user's diary for the period of the currently shown diary
                if (_diary.find(_user, this._diary.Values.Period))
                {
                    // The field must hold this user's diary because translateRepDS reads the
                    // field; the next find call takes its period from this diary, which has the
                    // same period, so every user is looked up for one period.
                    this._diary = _diary;
                    _dataDS = translateRepDS(DiaryBO.repMonthlyExpenseOverview(
                        new DiaryVO.RepMonthExpenseOverviewFLTR(_diary.Values.Owner, _diary.Values.Period.DateStart.Year),
                        AppSession.Instance.SystemInfo.Values.DataTeritory));

                    // Rebinding the grid is what makes the exporter write this user's data; a user
                    // without a diary for the period gets no worksheet.
                    grdMain.DataSource = _dataDS;

                    // The sheet is named by the user's login name; rows 0 to 3 hold header text
                    // and the grid export starts at row 5, leaving row 4 blank.
                    Worksheet _sheet = wb.Worksheets.Add(_user.LoginName);
                    _sheet.Rows[0].Cells[0].Value = "Name:";
                    _sheet.Rows[0].Cells[1].Value = _user.UserName;
                    _sheet.Rows[1].Cells[0].Value = "Number:";
                    _sheet.Rows[1].Cells[1].Value = _user.LoginName;
                    _sheet.Rows[2].Cells[0].Value = "Period:";
                    _sheet.Rows[2].Cells[1].Value = _diary.Values.Period.DateStart.ToString("MM/yyyy");
                    _sheet.Rows[3].Cells[0].Value = "Currency:";
                    _sheet.Rows[3].Cells[1].Value = "CZK";

                    // Fill cells starting on row 5 - upper rows are left for header text
                    excelExporter.Export(grdMain, _sheet, 5, 0);
                }
            }

            // Write newly created worksheets to file.
            BIFF8Writer.WriteWorkbookToFile(wb, _path);
            }
            finally
            {
            // Runs even when an export fails; setting the property calls refreshData, which
            // rebuilds _dataDS, the currencies and the grid for the original diary.
            this.ExpenseDiary = _currUserDiary;
            }
            // Reached only when the workbook was written, because an exception skips this call and
            // is shown by the ToolClick handler.
            CommonGuiServices.OpenFile(_path);
        }

        
        #endregion

        #region InitializeToolbarsManagers
        /// <summary>
        /// Adds Refresh and Preview for every user, Print and Export only for users with those
        /// roles, and Export All only for admins, then routes all clicks to tbmMain_ToolClick. An
        /// error is shown in a message box, and the tools added before it stay on the toolbar.
        /// </summary>
        private void InitializeToolbarsManagers()
        {
            try
            {
                tbmMain.ImageListSmall = dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.CommonImageListSmall;
                UltraToolbar tMain = tbmMain.Toolbars["tbMain"];

                addMenuItem(tbmMain, tMain, "tbMain_Refresh", "Refresh", ImageListFRM.Instance.ilstGetIndexFromName("Refresh.png"));
                addMenuItem(tbmMain, tMain, "tbMain_Preview", "Preview", ImageListFRM.Instance.ilstGetIndexFromName("Preview.png"));

                if (AppSession.Instance.IsUserInRole(SectionType.ExpenseDiary, ActionType.Print))
                {
                    addMenuItem(tbmMain, tMain, "tbMain_Print", "Print", ImageListFRM.Instance.ilstGetIndexFromName("Print.png"));
                }

                if (AppSession.Instance.IsUserInRole(SectionType.ExpenseDiary, ActionType.Export))
                {
                    addMenuItem(tbmMain, tMain, "tbMain_Export", "Export", ImageListFRM.Instance.ilstGetIndexFromName("Export.png"));
                }

                if (_isCurrUserEdAdmin)
                {
                    addMenuItem(tbmMain, tMain, "tbMain_ExportAll", "Export All", ImageListFRM.Instance.ilstGetIndexFromName("export_all.png"));
                }

                tbmMain.ToolClick += new ToolClickEventHandler(tbmMain_ToolClick);
            }
            catch (Exception ex)
            {
                AppMessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region InitializeComponents
        /// <summary>
        /// Does nothing at design time; otherwise it sets up the toolbar, localizes the control,
        /// makes the grid read-only and attaches the grid and exporter handlers, which each further
        /// call would attach again.
        /// </summary>
        private void InitializeComponents()
        {
            if (IsDesignMode)
                return;

            InitializeToolbarsManagers();

            localizeUserControlControls(this);

            grdMain.DisplayLayout.Override.AllowUpdate = DefaultableBoolean.False;

            grdMain.InitializeLayout += new InitializeLayoutEventHandler(grdMain_InitializeLayout);
            grdMain.InitializeRow += new InitializeRowEventHandler(grdMain_InitializeRow);
            grdMain.InitializePrintPreview += new InitializePrintPreviewEventHandler(grdMain_InitializePrintPreview);
            grdMain.InitializePrint += new InitializePrintEventHandler(grdMain_InitializePrint);

            excelExporter.BeginExport += new BeginExportEventHandler(excelExporter_BeginExport);
            excelExporter.RowExporting += new RowExportingEventHandler(excelExporter_RowExporting);
        }
        #endregion

        #region Toolbar events
        /// <summary>
        /// Dispatches by tool key; any exception from a tool, including an export, is shown in a
        /// message box.
        /// </summary>
        private void tbmMain_ToolClick(object sender, ToolClickEventArgs e)
        {
            try
            {
                switch (e.Tool.Key)
                {
                    case "tbMain_Refresh":
                        refreshData();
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

                    case "tbMain_ExportAll":
                        exportAllToExcel();
                        break;

                    // Reached for a tool key that has no case here.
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
        #endregion


        #region Events - grid
        /// <summary>
        /// Runs when the grid gets a data source. Band 0 shows group rows without column headers,
        /// and band 1 shows entries. Amounts use the localizable "#,##0.00" format, so 1234.5 shows
        /// as 1,234.50 under a culture with comma grouping. Net amounts, status, type key and grpId
        /// are always hidden, and secondary columns are hidden without a secondary currency.
        /// </summary>
        private void grdMain_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            grdMain.DisplayLayout.Override.RowSelectors = DefaultableBoolean.False;
            grdMain.DisplayLayout.Override.AllowColSizing = AllowColSizing.Free;

            UltraGridBand _band0 = grdMain.DisplayLayout.Bands[0];
            _band0.ColHeadersVisible = false;
            _band0.Columns["grpId"].Hidden = true;
            _band0.Columns["grpTotalPri"].Format = LocalizeKey("format_Total", "#,##0.00");
            _band0.Columns["grpTotalPri"].CellAppearance.TextHAlign = HAlign.Right;
            _band0.Columns["grpTotalSec"].Format = LocalizeKey("format_Total", "#,##0.00");
            _band0.Columns["grpTotalSec"].CellAppearance.TextHAlign = HAlign.Right;
            if (_secCur == null) {
                _band0.Columns["grpTotalSec"].Hidden = true;
            }
            _band0.Columns["grpName"].Width = 200;

            UltraGridBand _bands1 = grdMain.DisplayLayout.Bands[1];
            _bands1.Columns["grpId"].Hidden = true;
            _bands1.Columns["itemSeq"].CellAppearance.TextHAlign = HAlign.Right;
            _bands1.Columns["itemDate"].Format = LocalizeKey("format_Date", "yyyy-MM-dd");
            _bands1.Columns["itemAmountGrossPri"].Format = LocalizeKey("format_Total", "#,##0.00");
            _bands1.Columns["itemAmountGrossPri"].CellAppearance.TextHAlign = HAlign.Right;
            _bands1.Columns["itemAmountGrossSec"].Format = LocalizeKey("format_Total", "#,##0.00");
            _bands1.Columns["itemAmountGrossSec"].CellAppearance.TextHAlign = HAlign.Right;
            _bands1.Columns["itemAmountNetPri"].Format = LocalizeKey("format_Total", "#,##0.00");
            _bands1.Columns["itemAmountNetPri"].CellAppearance.TextHAlign = HAlign.Right;
            _bands1.Columns["itemAmountNetSec"].Format = LocalizeKey("format_Total", "#,##0.00");
            _bands1.Columns["itemAmountNetSec"].CellAppearance.TextHAlign = HAlign.Right;
            _bands1.Columns["itemAmountNetPri"].Hidden = true;
            _bands1.Columns["itemAmountNetSec"].Hidden = true;
            _bands1.Columns["itemStatus"].Hidden = true;
            _bands1.Columns["itemTypeKey"].Hidden = true;

            if (_secCur == null)
            {
                _bands1.Columns["itemAmountGrossSec"].Hidden = true;
            }

            if (!gridLocalized)
                LocalizeHeaderOnGrid(_bands1);

            // Columns whose key starts with "act" get a dark orange style but stay hidden on
            // screen; only the Excel export shows them.
            Infragistics.Win.Appearance _app = new Infragistics.Win.Appearance();
            _app.BackColor = System.Drawing.Color.DarkOrange;
            foreach (UltraGridColumn col in _bands1.Columns)
            {
                if (col.Key.StartsWith("act"))
                {
                    col.CellAppearance = _app;
                    col.Hidden = true;
                }
            }
        }

        /// <summary>
        /// Colours each row by grpId: groups 1 and 5 share one entry-row colour set and groups 2
        /// and 6 another, while band 0 rows get a darker gradient with white text and a bold name;
        /// rows of groups 3 and 4 keep the default look. Entry rows then get the status colour used
        /// by the legend labels.
        /// </summary>
        private void grdMain_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            if (  (int)e.Row.Cells["grpId"].Value == 1)
            {
                Infragistics.Win.Appearance _app = new Infragistics.Win.Appearance();
                if (e.Row.Band.Index == 0)
                {
                    _app.BackColor = System.Drawing.Color.FromArgb(61, 149, 255);
                    _app.BackColor2 = System.Drawing.Color.FromArgb(1, 68, 208);
                    _app.BackGradientStyle = GradientStyle.Vertical;
                    _app.ForeColor = System.Drawing.Color.White;
                }
                else
                {
                    _app.BackColor = System.Drawing.Color.FromArgb(183, 216, 255);
                    _app.BackColor2 = System.Drawing.Color.White;
                    _app.BackGradientStyle = GradientStyle.Vertical;
                }
                _app.ThemedElementAlpha = Alpha.Opaque;
                e.Row.CellAppearance = _app;
                if (e.Row.Band.Index == 0)
                { e.Row.Cells["grpName"].Appearance.FontData.Bold = DefaultableBoolean.True; }
            }
            if (  (int)e.Row.Cells["grpId"].Value == 2)
            {
                Infragistics.Win.Appearance _app = new Infragistics.Win.Appearance();
                if (e.Row.Band.Index == 0)
                {
                    _app.BackColor = System.Drawing.Color.FromArgb(22, 163, 22);
                    _app.BackColor2 = System.Drawing.Color.FromArgb(5, 132, 5);
                    _app.BackGradientStyle = GradientStyle.Vertical;
                    _app.ForeColor = System.Drawing.Color.White;
                }
                else
                {
                    _app.BackColor = System.Drawing.Color.FromArgb(194, 249, 194);
                    _app.BackColor2 = System.Drawing.Color.White;
                    _app.BackGradientStyle = GradientStyle.Vertical;
                    _app.ForeColor = System.Drawing.Color.Black;
                }
                _app.ThemedElementAlpha = Alpha.Opaque;
                e.Row.CellAppearance = _app;
                if (e.Row.Band.Index == 0)
                { e.Row.Cells["grpName"].Appearance.FontData.Bold = DefaultableBoolean.True; }
            }
            if (  (int)e.Row.Cells["grpId"].Value == 5)
            {
                Infragistics.Win.Appearance _app = new Infragistics.Win.Appearance();
                if (e.Row.Band.Index == 0)
                {
                    _app.BackColor = System.Drawing.Color.FromArgb(61, 149, 150);
                    _app.BackColor2 = System.Drawing.Color.FromArgb(1, 68, 100);
                    _app.BackGradientStyle = GradientStyle.Vertical;
                    _app.ForeColor = System.Drawing.Color.White;
                    e.Row.Cells["grpName"].Appearance.FontData.Bold = DefaultableBoolean.True; 
                }
                else
                {
                    _app.BackColor = System.Drawing.Color.FromArgb(183, 216, 255);
                    _app.BackColor2 = System.Drawing.Color.White;
                    _app.BackGradientStyle = GradientStyle.Vertical;
                }
                _app.ThemedElementAlpha = Alpha.Opaque;
                e.Row.CellAppearance = _app;
            }
            if (  (int)e.Row.Cells["grpId"].Value == 6)
            {
                Infragistics.Win.Appearance _app = new Infragistics.Win.Appearance();
                if (e.Row.Band.Index == 0)
                {
                    _app.BackColor = System.Drawing.Color.FromArgb(22, 100, 22);
                    _app.BackColor2 = System.Drawing.Color.FromArgb(5, 50, 5);
                    _app.BackGradientStyle = GradientStyle.Vertical;
                    _app.ForeColor = System.Drawing.Color.White;
                    e.Row.Cells["grpName"].Appearance.FontData.Bold = DefaultableBoolean.True; 
                }
                else
                {
                    _app.BackColor = System.Drawing.Color.FromArgb(194, 249, 194);
                    _app.BackColor2 = System.Drawing.Color.White;
                    _app.BackGradientStyle = GradientStyle.Vertical;
                    _app.ForeColor = System.Drawing.Color.Black;
                }
                _app.ThemedElementAlpha = Alpha.Opaque;
                e.Row.CellAppearance = _app;
            }

            // The Data band's key is "Data", so only entry rows get a status colour.
            if (e.Row.Band.Key != "Header")
            {
                try
                {
                    // The colour starts as the group colour set above, and a status not in the
                    // list keeps it.
                    string _status = e.Row.Cells["itemStatus"].Value.ToString();
                    System.Drawing.Color _color = e.Row.CellAppearance.BackColor;
                    switch (_status)
                    {
                        case "Ok":
                            _color = System.Drawing.Color.LightGreen;
                            break;

                        case "Modified":
                            _color = System.Drawing.Color.LightSalmon;
                            break;

                        case "Moved":
                            _color = System.Drawing.Color.LightPink;
                            break;

                        case "Deleted":
                            _color = System.Drawing.Color.LightGray;
                            break;

                        case "Added":
                            _color = System.Drawing.Color.LightYellow;
                            break;
                    }

                    // Checked after the status, so exclusion wins: an excluded entry with status
                    // Ok is shown orange, not light green.
                    if (AppSession.Instance.SystemInfo.Values.ED_ExpInc_ExcludeFromBalanceList.Contains(e.Row.Cells["itemTypeKey"].Value.ToString()))
                    {
                        _color = System.Drawing.Color.Orange;
                        e.Row.CellAppearance.ForeColor = System.Drawing.Color.Gray;
                    }

                    e.Row.CellAppearance.BackColor = _color;

                }
                catch (Exception ex)
                {
                    // On a failure the row keeps its group colour.
                    AppSession.showErrorMessage(ex);
                }
            }
        }

        /// <summary>
        /// Makes the act columns visible in the layout being exported and expands all rows so the
        /// nested entries are written.
        /// </summary>
        private void excelExporter_BeginExport(object sender, BeginExportEventArgs e)
        {
            foreach (UltraGridColumn col in e.Layout.Bands[1].Columns)
            {
                if (col.Key.StartsWith("act"))
                {
                    col.Hidden = false;
                }
            }
            e.Rows.ExpandAll(true);
        }

        /// <summary>
        /// Gives each act cell of an exported row the same dark orange used for those columns in
        /// the grid layout.
        /// </summary>
        private void excelExporter_RowExporting(object sender, RowExportingEventArgs e)
        {
            Infragistics.Win.Appearance _app = new Infragistics.Win.Appearance();
            _app.BackColor = System.Drawing.Color.DarkOrange;
            for (int i = 0; i < e.GridRow.Cells.Count; i++)
            {
                UltraGridCell _cell = e.GridRow.Cells[i];
                if (_cell.Column.Key.StartsWith("act"))
                {
                    _cell.Appearance = _app;
                }
            }
        }

        /// <summary>
        /// Preview and print both use landscape pages and scale the grid to one page wide, so the
        /// preview matches the printout only while the two handlers stay the same.
        /// </summary>
        private void grdMain_InitializePrintPreview(object sender, CancelablePrintPreviewEventArgs e)
        {
            e.PrintDocument.DefaultPageSettings.Landscape = true;
            e.DefaultLogicalPageLayoutInfo.FitWidthToPages = 1;
        }

        private void grdMain_InitializePrint(object sender, CancelablePrintEventArgs e)
        {
            e.PrintDocument.DefaultPageSettings.Landscape = true;
            e.DefaultLogicalPageLayoutInfo.FitWidthToPages = 1;
        }
        #endregion
    }
}
