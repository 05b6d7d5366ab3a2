/*
 * Runs the expense diary screen. An ExpenseDiaryHeader model holds the user list, the selected
 * user, the period list and the selected period. This form reacts to changes in that model by
 * reloading periods, finding the matching diary and passing it to the entry lists and report tabs.
 * The header appears either through WinForms controls bound by hand or through a hosted view,
 * chosen by LegacyFilters.IsOn. The constructor runs loadUsers, then loadPeriods under the
 * _dontLoadPeriod guard, then a single refreshData. Entry edits go through a GuiRequestor detail
 * dialog matched by token, and opening diaries, closing diaries and global events all end in
 * loadPeriods or refreshData.
 */
using welvolor.Common.Utils;
using Welvolor.Dalnetix.Common;
using welvolor.dalnetix.Client.Win.App;
using welvolor.dalnetix.Client.Win.App.Controls.Finance.ExpenseDiary;
using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.Base.Services;
using dalnetix.Client.Win.SharedResources;
using dalnetix.Client.Smart.Shared;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary;
using welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary.StaticLists;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.Finance.ExpenseDiary;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.App.Controls.Finance.ExpenseDiary;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTabControl;
using ReactiveUI;
using Serilog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Windows.Forms;
using PeriodVO = TelsaVio.Core.Values.Finance.ExpenseDiary.PeriodVO;
using PeriodBO = TelsaVio.Core.Objects.Finance.ExpenseDiary.PeriodBO;


namespace TelsaVio.Client.Win.App.Forms.Finance.ExpenseDiary
{
    public class EntryFRM : AppBaseForm
    {
        /// <summary>
        /// Logger scoped to this form; it is used only when the server call that generates diaries
        /// fails in OpenDiary.
        /// </summary>
        static readonly ILogger Log = Serilog.Log.ForContext<EntryFRM>();



        #region Designer code

        private ImprovedPanelCTRL panHeader;
        private UltraLabel Entry_lblCaption;
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panCommands;
        private Infragistics.Win.Misc.UltraButton cmdCancel;
        private UltraTabControl tabMain;
        private UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private UltraTabPageControl ultraTabPageControl1;
        private UltraTabPageControl ultraTabPageControl2;
        private UltraTabPageControl ultraTabPageControl3;
        private ExpenseEntryListCTRL entryListExpenses;
        private UltraComboEditor cboUser;
        private UltraComboEditor cboPeriod;
        private ImprovedPanelCTRL panBody;
        private Infragistics.Win.Misc.UltraLabel lblEmpty;
        private IncomeEntryListCTRL entryListIncomes;
        private Infragistics.Win.Misc.UltraLabel lblWarning;
        private UltraTabPageControl ultraTabPageControl4;
        private RptMonthExpenseSumaryCTRL rptMonthExpenseSumary;
        private UltraTabPageControl ultraTabPageControl5;
        private RptYearExpenseSummaryCTRL rptYearExpenseSummary;
        private RptEdSummaryCTRL rptEdSummary;
        private System.ComponentModel.IContainer components;
        private UltraCheckEditor chkShowAllPeriods;
        private Infragistics.Win.Misc.UltraButton cmdCloseDiary;
        private Infragistics.Win.Misc.UltraButton cmdOpenDiary;
        private UltraTabPageControl ultraTabPageControl6;
        private RptEdBudgetCTRL rptEdBudgetCTRL;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox1;
        private Infragistics.Win.Misc.UltraLabel lblCurrentPeriod;
        /// <summary>
        /// While true, PeriodChanged and UserChanged return at once, and loadPeriods skips its
        /// closing refreshData unless the period list is empty. The constructor sets it around
        /// loadData, and loadPeriods sets it while it assigns the header lists.
        /// </summary>
        private bool _dontLoadPeriod;
        private UltraTabPageControl ultraTabPageControl7;
        private RptDaySummaryByTypesCTRL rptDaySummaryByTypesCTRL1;
        private System.Windows.Forms.TableLayoutPanel tlpHeader;
        #endregion

        /// <summary>
        /// Cache behind SelectedDiary. User changes, period changes, content-changed events and
        /// period reloads set it to null so that the next read looks the diary up again.
        /// </summary>
        DiaryBO _selectedDiary;

        /// <summary>
        /// Finds the diary for the current user and period on first read and keeps it in
        /// _selectedDiary. It returns null when either selection is missing, when find fails, or
        /// when an exception occurs (after showing the error). A null result is not cached, so the
        /// next read searches again.
        /// </summary>
        DiaryBO SelectedDiary
        {
            get
            {
                try
                {
                    if (_selectedDiary == null)
                    {
                        if (SelectedPeriod == null)
                            return null;
                        if (SelectedUser == null)
                            return null;

                        DiaryBO diaryBO = new DiaryBO();
                        if (!diaryBO.find(SelectedUser, SelectedPeriod))
                            return null;
                        diaryBO.ensureLoaded(true);
                        _selectedDiary = diaryBO;
                    }

                    return _selectedDiary;
                }
                catch (Exception ex)
                {
                    AppSession.showErrorMessage(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// The period currently selected in the header, or null when nothing is selected.
        /// </summary>
        PeriodVO SelectedPeriod => _header.SelectedPeriod?.Period;

        /// <summary>
        /// The period that loadPeriods tries to select again after it rebuilds the list, matched by
        /// Id. While it is null, loadPeriods falls back to the first period whose diary is Open.
        /// </summary>
        TelsaVio.Core.Values.Finance.ExpenseDiary.PeriodVO _selectedPeriod;
        UserVO SelectedUser => _header.SelectedUser;
        ExpenseDiaryHeader _header;

        /// <summary>
        /// The server proxy is created on first use, which is the diary generation call in
        /// OpenDiary.
        /// </summary>
        readonly Lazy<MobileProxy> _proxy;

        /// <summary>
        /// InitializeComponent must run before InitializeComponents, which creates _header and its
        /// subscriptions. loadData writes users into _header, so it must come after both.
        /// </summary>
        public EntryFRM()
        {
            try
            {
                InitializeComponent();
                _proxy = new Lazy<MobileProxy>(() => BaseServerProxy.GetProxy());
                InitializeComponents();

                // With the guard on, selecting the data owner in loadUsers makes UserChanged
                // return early, and loadPeriods leaves the refresh out. The refreshData call below
                // then does the first fill exactly once.
                _dontLoadPeriod = true;
                loadData();
                _dontLoadPeriod = false;
                refreshData();
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }

            // These three hookups sit outside the try, so they happen even when loading failed.
            _entryDetailDL.EventHandler = new GuiRequestor.DialogCompletedEventHandler(entryDetail_DialogCompleted);
            ExpenseEvents.Instance.OnExpenseEntryActionHandler += OnExpenseEntryActionEventHandler;
            ExpenseDiaryAppStartupChecker.Instance.DiariesRechecked += OnDiariesRechecked;
            
        }

        /// <summary>
        /// Removes this form's handler from the shared startup checker before the designer
        /// components are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ExpenseDiaryAppStartupChecker.Instance.DiariesRechecked -= OnDiariesRechecked;
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Load all data that doesn't depend neither on selected user, nor period.
        /// </summary>
        private void loadData()
        {
            try
            {
                // Users are loaded first because the period check and loadPeriods both read
                // SelectedUser, which loadUsers sets on the header.
                loadUsers();
                ExpenseDiaryAppStartupChecker.Instance.CheckPeriodIfNeeded(SelectedUser, AppSession.Instance.CurrentUser.Values, AppSession.Instance.SystemInfo.Values.ED_PL_Customisation, false, AppSession.Instance.DataOwnerUser.Values);
                loadPeriods();
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        private void refreshData()
        {
            try
            {
                // Reading SelectedDiary may run the lookup and fill the cache.
                DiaryBO diaryBO = SelectedDiary;

                // Closing requires a diary that is Open and a user who is an administrator or
                // holds the CloseDiary role. The open button depends only on the administrator
                // check.
                var canClose = diaryBO != null && diaryBO.Values.Status == TelsaVio.Core.Values.Finance.ExpenseDiary.DiaryVO.DiaryStatus.Open
                    && (ExpenseDiaryHelper.IsAdministrator() || AppSession.Instance.IsUserInRole(SectionType.ExpenseDiary, ActionType.CloseDiary));
                _header.CanCloseDiary = canClose;
                _header.CanOpenDiary = ExpenseDiaryHelper.IsAdministrator();

                // With no diary, the tabs are hidden and the warning cleared, and the method
                // returns before any list or report is given a diary.
                if(diaryBO == null)
                {
                    tabMain.Visible = false;
                    _header.Warning = null;
                    return;
                }

                tabMain.Visible = true;

                // Totals are recomputed only for diaries that are still open.
                if (diaryBO.IsOpen)
                {
                    diaryBO.autoUpdateTotals(AppSession.Instance.DataOwnerUser.Values, AppSession.Instance.CurrentUser.Values, AppSession.Instance.SystemInfo.Values.ED_PL_Customisation, AppSession.Instance.IsImpersonating, AppSession.Instance.SystemInfo.Values);
                }
                entryListExpenses.ExpenseDiary = diaryBO;
                entryListIncomes.ExpenseDiary = diaryBO;
                // Calls the tab handler again with the current tab, so the report on the visible
                // tab gets the new diary. Report tabs are otherwise only fed when the user selects
                // them.
                tabMain_SelectedTabChanged(this, new SelectedTabChangedEventArgs(tabMain.SelectedTab, tabMain.SelectedTab));

                rptEdBudgetCTRL.ExpenseDiary = diaryBO;
                rptEdBudgetCTRL.Owner = SelectedUser;
                // The Budget tab is visible only when the budget control lists at least one budget
                // for this diary and owner.
                tabMain.Tabs["tabBudget"].Visible = rptEdBudgetCTRL.ListAvailableBudgets().Any();

                // When the diary is in its warning window today, the message shows whichever of
                // Period.DateClose and ReopenedTo is later, in yyyy-MM-dd form. A diary reopened
                // past its close date therefore shows the reopen date. Otherwise the warning is
                // null, which hides it.
                _header.Warning = !diaryBO.IsInWarning(DateTime.Today) ? null : string.Format(LocalizeKey("lblWarning", "This period will be closed on {0}"),
                                (diaryBO.Values.Period.DateClose < diaryBO.Values.ReopenedTo ? diaryBO.Values.ReopenedTo : diaryBO.Values.Period.DateClose).ToString("yyyy-MM-dd"));
                _header.CurrentPeriodText = GetCurrentPeriodText(SelectedPeriod);
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        List<OrgUnitVO> SelectedUserBUList
        {
            get
            {
                // Business units of the selected user, each cast to OrgUnitVO. The result is an
                // empty list when the user has none.
                var allBuUserListRaw = new OrgUnitBO().getBUbyUser(SelectedUser.Id);

                List<OrgUnitVO> allBuUserList = new List<OrgUnitVO>();

                if (allBuUserListRaw.Count == 0)
                {
                    return allBuUserList;
                }

                foreach (object o in allBuUserListRaw)
                {
                    allBuUserList.Add((OrgUnitVO)o);
                }

                return allBuUserList;
            }
        }

        private void OnDiariesRechecked(object sender, EventArgs e)
        {

            // BeginInvoke needs a live window handle, so the event is ignored before the handle
            // exists or after disposal. The lambda checks IsDisposed again because the form can be
            // disposed between posting and running.
            if (IsDisposed || !IsHandleCreated)
                return;
            BeginInvoke(new Action(() =>
            {
                if (!IsDisposed)
                    loadPeriods();
            }));
        }

        /// <summary>
        /// Load periods and select current period one (last open or last closed)
        /// Load diary as selected on those periods
        /// reload dependents
        /// </summary>
        private void loadPeriods()
        {
            try
            {
                // Without a selected user there is nothing to list, and the header periods stay as
                // they were.
                UserVO selectedUser = SelectedUser;
                if (selectedUser == null)
                    return;

                // Diaries of the user, keyed by period Id. The period query also receives this map
                // and the ShowAllPeriods flag.
                Dictionary<Guid, DiaryVO> diaryByPeriod = DiaryBO.mapForOwnerByPeriod(selectedUser);
                ArrayList periods = PeriodBO.listForUser(selectedUser, _header.ShowAllPeriods, diaryByPeriod);
                List<ExpenseDiaryPeriod> viewPeriods = new List<ExpenseDiaryPeriod>();
                ExpenseDiaryPeriod selectedPeriod = null;
                ExpenseDiaryPeriod lastOpenedPeriod = null;
                foreach (PeriodVO pr in periods)
                {
                    // Periods without a diary for this user are left out, so the combo lists only
                    // periods that have a diary.
                    if (diaryByPeriod.TryGetValue(pr.Id, out DiaryVO diary))
                    {
                        ExpenseDiaryPeriod viewPeriod = new ExpenseDiaryPeriod(pr, diary.Status);
                        viewPeriods.Add(viewPeriod);
                        // Picks the first period in list order whose diary is Open, and only when
                        // no period is remembered. For P1 Closed, P2 Open, P3 Open with nothing
                        // remembered, P2 is chosen.
                        if (diary.Status == DiaryVO.DiaryStatus.Open && _selectedPeriod == null && lastOpenedPeriod == null)
                            lastOpenedPeriod = viewPeriod;
                        // A remembered period is matched by Id, so it is found even though the
                        // list holds new PeriodVO instances.
                        if (_selectedPeriod != null)
                        {
                            if (pr.Id.Equals(_selectedPeriod.Id))
                                selectedPeriod = viewPeriod;
                        }
                    }
                }
                // Falls back to the first open period and remembers it. If a period was remembered
                // but is missing from the new list, nothing is selected.
                if (selectedPeriod == null && lastOpenedPeriod != null)
                {
                    selectedPeriod = lastOpenedPeriod;
                    _selectedPeriod = lastOpenedPeriod.Period;
                    _header.CurrentPeriodText = GetCurrentPeriodText(lastOpenedPeriod.Period);
                }
                // Forces the guard on while the header is assigned, so the SelectedPeriod change
                // this causes does not run PeriodChanged. The finally block restores the caller's
                // value even if an assignment throws.
                var wasLoadingPeriod = _dontLoadPeriod;
                _dontLoadPeriod = true;
                try
                {
                    _header.Periods = viewPeriods;
                    _header.SelectedPeriod = selectedPeriod;
                }
                finally
                {
                    _dontLoadPeriod = wasLoadingPeriod;
                }

                // Refreshes when not inside a guarded load, and also when the list is empty so
                // that the tabs are hidden. The cache is cleared first so that the new selection
                // is looked up.
                if (!_dontLoadPeriod || viewPeriods.Count == 0)
                {
                    _selectedDiary = null;
                    refreshData();
                }
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Load users amounf that which can have a diary
        /// </summary>
        private void loadUsers()
        {
            try
            {
                List<UserVO> list = new List<UserVO>();
                // Administrators and managers also get the users returned by listUsersForAdmin.
                // The data owner is appended last in every case and then selected, so the header
                // always has at least one user.
                if (ExpenseDiaryHelper.IsAdministrator() || ExpenseDiaryHelper.IsManager())
                {
                    var others = DiaryBO.listUsersForAdmin(AppSession.Instance.DataOwnerUser.Values);
                    foreach (UserVO o in others)
                    {
                        list.Add(o);
                    }
                }
                list.Add(AppSession.Instance.DataOwnerUser.Values);

                _header.Users = list;
                _header.SelectedUser = AppSession.Instance.DataOwnerUser.Values;
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }


        #region Designer code

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EntryFRM));
            Infragistics.Win.Appearance appearance37 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab5 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab6 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab7 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.entryListExpenses = new TelsaVio.Client.Win.App.Controls.Finance.ExpenseDiary.ExpenseEntryListCTRL();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.entryListIncomes = new TelsaVio.Client.Win.App.Controls.Finance.ExpenseDiary.IncomeEntryListCTRL();
            this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.rptEdSummary = new TelsaVio.Client.Win.App.Controls.Finance.ExpenseDiary.RptEdSummaryCTRL();
            this.ultraTabPageControl4 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.rptMonthExpenseSumary = new TelsaVio.Client.Win.App.Controls.Finance.ExpenseDiary.RptMonthExpenseSumaryCTRL();
            this.ultraTabPageControl7 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.rptDaySummaryByTypesCTRL1 = new welvolor.dalnetix.Client.Win.App.Controls.Finance.ExpenseDiary.RptDaySummaryByTypesCTRL();
            this.ultraTabPageControl5 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.rptYearExpenseSummary = new TelsaVio.Client.Win.App.Controls.Finance.ExpenseDiary.RptYearExpenseSummaryCTRL();
            this.ultraTabPageControl6 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.rptEdBudgetCTRL = new welvolor.dalnetix.Client.Win.App.Controls.Finance.ExpenseDiary.RptEdBudgetCTRL();
            this.lblWarning = new Infragistics.Win.Misc.UltraLabel();
            this.panHeader = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.tlpHeader = new System.Windows.Forms.TableLayoutPanel();
            this.cmdOpenDiary = new Infragistics.Win.Misc.UltraButton();
            this.cmdCloseDiary = new Infragistics.Win.Misc.UltraButton();
            this.lblCurrentPeriod = new Infragistics.Win.Misc.UltraLabel();
            this.chkShowAllPeriods = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraPictureBox1 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.cboPeriod = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.Entry_lblCaption = new Infragistics.Win.Misc.UltraLabel();
            this.cboUser = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.panCommands = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.cmdCancel = new Infragistics.Win.Misc.UltraButton();
            this.tabMain = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.panBody = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.lblEmpty = new Infragistics.Win.Misc.UltraLabel();
            this.ultraTabPageControl1.SuspendLayout();
            this.ultraTabPageControl2.SuspendLayout();
            this.ultraTabPageControl3.SuspendLayout();
            this.ultraTabPageControl4.SuspendLayout();
            this.ultraTabPageControl7.SuspendLayout();
            this.ultraTabPageControl5.SuspendLayout();
            this.ultraTabPageControl6.SuspendLayout();
            this.panHeader.SuspendLayout();
            this.tlpHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboPeriod)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboUser)).BeginInit();
            this.panCommands.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabMain)).BeginInit();
            this.tabMain.SuspendLayout();
            this.panBody.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.entryListExpenses);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(1, 23);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(918, 488);
            // 
            // entryListExpenses
            // 
            this.entryListExpenses.Dock = System.Windows.Forms.DockStyle.Fill;
            this.entryListExpenses.ExpenseDiary = null;
            this.entryListExpenses.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.entryListExpenses.IGStyleSetName = "";
            this.entryListExpenses.Location = new System.Drawing.Point(0, 257);
            this.entryListExpenses.Name = "entryListExpenses";
            this.entryListExpenses.SelectedEntry = null;
            this.entryListExpenses.Size = new System.Drawing.Size(918, 231);
            this.entryListExpenses.TabIndex = 42;
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.entryListIncomes);
            this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(918, 488);
            // 
            // entryListIncomes
            // 
            this.entryListIncomes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.entryListIncomes.ExpenseDiary = null;
            this.entryListIncomes.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.entryListIncomes.IGStyleSetName = "";
            this.entryListIncomes.Location = new System.Drawing.Point(0, 113);
            this.entryListIncomes.Name = "entryListIncomes";
            this.entryListIncomes.SelectedEntry = null;
            this.entryListIncomes.Size = new System.Drawing.Size(918, 375);
            this.entryListIncomes.TabIndex = 0;
            // 
            // ultraTabPageControl3
            // 
            this.ultraTabPageControl3.Controls.Add(this.rptEdSummary);
            this.ultraTabPageControl3.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";
            this.ultraTabPageControl3.Size = new System.Drawing.Size(918, 488);
            // 
            // rptEdSummary
            // 
            this.rptEdSummary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rptEdSummary.ExpenseDiary = null;
            this.rptEdSummary.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rptEdSummary.IGStyleSetName = "";
            this.rptEdSummary.Location = new System.Drawing.Point(0, 0);
            this.rptEdSummary.Name = "rptEdSummary";
            this.rptEdSummary.Size = new System.Drawing.Size(918, 488);
            this.rptEdSummary.TabIndex = 0;
            // 
            // ultraTabPageControl4
            // 
            this.ultraTabPageControl4.Controls.Add(this.rptMonthExpenseSumary);
            this.ultraTabPageControl4.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl4.Name = "ultraTabPageControl4";
            this.ultraTabPageControl4.Size = new System.Drawing.Size(918, 488);
            // 
            // rptMonthExpenseSumary
            // 
            this.rptMonthExpenseSumary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rptMonthExpenseSumary.ExpenseDiary = null;
            this.rptMonthExpenseSumary.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rptMonthExpenseSumary.IGStyleSetName = "";
            this.rptMonthExpenseSumary.Location = new System.Drawing.Point(0, 0);
            this.rptMonthExpenseSumary.Name = "rptMonthExpenseSumary";
            this.rptMonthExpenseSumary.Size = new System.Drawing.Size(918, 488);
            this.rptMonthExpenseSumary.TabIndex = 0;
            // 
            // ultraTabPageControl7
            // 
            this.ultraTabPageControl7.Controls.Add(this.rptDaySummaryByTypesCTRL1);
            this.ultraTabPageControl7.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl7.Name = "ultraTabPageControl7";
            this.ultraTabPageControl7.Size = new System.Drawing.Size(918, 488);
            // 
            // rptDaySummaryByTypesCTRL1
            // 
            this.rptDaySummaryByTypesCTRL1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rptDaySummaryByTypesCTRL1.ExpenseDiary = null;
            this.rptDaySummaryByTypesCTRL1.IGStyleSetName = "";
            this.rptDaySummaryByTypesCTRL1.Location = new System.Drawing.Point(0, 0);
            this.rptDaySummaryByTypesCTRL1.Name = "rptDaySummaryByTypesCTRL1";
            this.rptDaySummaryByTypesCTRL1.Size = new System.Drawing.Size(918, 488);
            this.rptDaySummaryByTypesCTRL1.TabIndex = 0;
            // 
            // ultraTabPageControl5
            // 
            this.ultraTabPageControl5.Controls.Add(this.rptYearExpenseSummary);
            this.ultraTabPageControl5.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl5.Name = "ultraTabPageControl5";
            this.ultraTabPageControl5.Size = new System.Drawing.Size(918, 488);
            // 
            // rptYearExpenseSummary
            // 
            this.rptYearExpenseSummary.BU = null;
            this.rptYearExpenseSummary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rptYearExpenseSummary.ExpenseDiary = null;
            this.rptYearExpenseSummary.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rptYearExpenseSummary.IGStyleSetName = "";
            this.rptYearExpenseSummary.Location = new System.Drawing.Point(0, 0);
            this.rptYearExpenseSummary.Name = "rptYearExpenseSummary";
            this.rptYearExpenseSummary.Size = new System.Drawing.Size(918, 488);
            this.rptYearExpenseSummary.TabIndex = 0;
            // 
            // ultraTabPageControl6
            // 
            this.ultraTabPageControl6.Controls.Add(this.rptEdBudgetCTRL);
            this.ultraTabPageControl6.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl6.Name = "ultraTabPageControl6";
            this.ultraTabPageControl6.Size = new System.Drawing.Size(918, 488);
            // 
            // rptEdBudgetCTRL
            // 
            this.rptEdBudgetCTRL.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rptEdBudgetCTRL.ExpenseDiary = null;
            this.rptEdBudgetCTRL.IGStyleSetName = "";
            this.rptEdBudgetCTRL.Location = new System.Drawing.Point(0, 0);
            this.rptEdBudgetCTRL.Name = "rptEdBudgetCTRL";
            this.rptEdBudgetCTRL.Owner = null;
            this.rptEdBudgetCTRL.Size = new System.Drawing.Size(918, 488);
            this.rptEdBudgetCTRL.TabIndex = 0;
            this.rptEdBudgetCTRL.Territory = TelsaVio.Core.Values.SystemInfoVO.Teritories.Domestic;
            // 
            // lblWarning
            // 
            this.lblWarning.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance24.BackColor = System.Drawing.Color.Transparent;
            appearance24.FontData.BoldAsString = "True";
            appearance24.FontData.SizeInPoints = 10F;
            this.lblWarning.Appearance = appearance24;
            this.lblWarning.AutoSize = true;
            this.lblWarning.ForeColor = System.Drawing.Color.Red;
            this.lblWarning.Location = new System.Drawing.Point(444, 35);
            this.lblWarning.Margin = new System.Windows.Forms.Padding(3, 4, 3, 3);
            this.lblWarning.Name = "lblWarning";
            this.lblWarning.Size = new System.Drawing.Size(50, 18);
            this.lblWarning.TabIndex = 49;
            this.lblWarning.Text = "info...";
            // 
            // panHeader
            // 
            this.panHeader.BackColor = System.Drawing.SystemColors.Control;
            this.panHeader.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panHeader.Controls.Add(this.tlpHeader);
            this.panHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panHeader.Location = new System.Drawing.Point(0, 0);
            this.panHeader.Name = "panHeader";
            this.panHeader.Size = new System.Drawing.Size(922, 67);
            this.panHeader.TabIndex = 52;
            // 
            // tlpHeader
            // 
            this.tlpHeader.BackColor = System.Drawing.Color.Transparent;
            this.tlpHeader.ColumnCount = 6;
            this.tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpHeader.Controls.Add(this.cmdOpenDiary, 5, 1);
            this.tlpHeader.Controls.Add(this.cmdCloseDiary, 5, 0);
            this.tlpHeader.Controls.Add(this.lblWarning, 3, 1);
            this.tlpHeader.Controls.Add(this.lblCurrentPeriod, 2, 1);
            this.tlpHeader.Controls.Add(this.chkShowAllPeriods, 4, 1);
            this.tlpHeader.Controls.Add(this.ultraPictureBox1, 0, 0);
            this.tlpHeader.Controls.Add(this.cboPeriod, 4, 0);
            this.tlpHeader.Controls.Add(this.Entry_lblCaption, 1, 0);
            this.tlpHeader.Controls.Add(this.cboUser, 2, 0);
            this.tlpHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpHeader.Location = new System.Drawing.Point(0, 0);
            this.tlpHeader.Name = "tlpHeader";
            this.tlpHeader.RowCount = 2;
            this.tlpHeader.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpHeader.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpHeader.Size = new System.Drawing.Size(922, 67);
            this.tlpHeader.TabIndex = 1;
            // 
            // cmdOpenDiary
            // 
            this.cmdOpenDiary.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOpenDiary.Location = new System.Drawing.Point(819, 34);
            this.cmdOpenDiary.Name = "cmdOpenDiary";
            this.cmdOpenDiary.Size = new System.Drawing.Size(100, 25);
            this.cmdOpenDiary.TabIndex = 18;
            this.cmdOpenDiary.Text = "Create...";
            // 
            // cmdCloseDiary
            // 
            this.cmdCloseDiary.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCloseDiary.Location = new System.Drawing.Point(819, 3);
            this.cmdCloseDiary.Name = "cmdCloseDiary";
            this.cmdCloseDiary.Size = new System.Drawing.Size(100, 25);
            this.cmdCloseDiary.TabIndex = 17;
            this.cmdCloseDiary.Text = "Close";
            // 
            // lblCurrentPeriod
            // 
            appearance37.TextVAlignAsString = "Middle";
            this.lblCurrentPeriod.Appearance = appearance37;
            this.lblCurrentPeriod.AutoSize = true;
            this.lblCurrentPeriod.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblCurrentPeriod.Location = new System.Drawing.Point(224, 38);
            this.lblCurrentPeriod.Margin = new System.Windows.Forms.Padding(3, 7, 3, 3);
            this.lblCurrentPeriod.Name = "lblCurrentPeriod";
            this.lblCurrentPeriod.Size = new System.Drawing.Size(0, 0);
            this.lblCurrentPeriod.TabIndex = 20;
            // 
            // chkShowAllPeriods
            // 
            this.chkShowAllPeriods.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkShowAllPeriods.Location = new System.Drawing.Point(509, 36);
            this.chkShowAllPeriods.Margin = new System.Windows.Forms.Padding(10, 5, 3, 3);
            this.chkShowAllPeriods.Name = "chkShowAllPeriods";
            this.chkShowAllPeriods.Size = new System.Drawing.Size(230, 17);
            this.chkShowAllPeriods.TabIndex = 5;
            this.chkShowAllPeriods.Text = "Show all periods";
            // 
            // ultraPictureBox1
            // 
            this.ultraPictureBox1.AutoSize = true;
            this.ultraPictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.ultraPictureBox1.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox1.Image = ((object)(resources.GetObject("ultraPictureBox1.Image")));
            this.ultraPictureBox1.Location = new System.Drawing.Point(10, 20);
            this.ultraPictureBox1.Margin = new System.Windows.Forms.Padding(10, 10, 0, 0);
            this.ultraPictureBox1.Name = "ultraPictureBox1";
            this.tlpHeader.SetRowSpan(this.ultraPictureBox1, 2);
            this.ultraPictureBox1.Size = new System.Drawing.Size(64, 64);
            this.ultraPictureBox1.TabIndex = 19;
            // 
            // cboPeriod
            // 
            this.cboPeriod.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cboPeriod.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.cboPeriod.HideSelection = false;
            this.cboPeriod.Location = new System.Drawing.Point(507, 5);
            this.cboPeriod.Margin = new System.Windows.Forms.Padding(10, 5, 3, 3);
            this.cboPeriod.Name = "cboPeriod";
            this.cboPeriod.Size = new System.Drawing.Size(232, 22);
            this.cboPeriod.TabIndex = 4;
            // 
            // Entry_lblCaption
            // 
            appearance22.FontData.SizeInPoints = 14F;
            appearance22.FontData.Name = "Arial";
            appearance22.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.Entry_lblCaption.Appearance = appearance22;
            this.Entry_lblCaption.Location = new System.Drawing.Point(87, 18);
            this.Entry_lblCaption.Margin = new System.Windows.Forms.Padding(6, 0, 10, 3);
            this.Entry_lblCaption.Name = "Entry_lblCaption";
            this.tlpHeader.SetRowSpan(this.Entry_lblCaption, 2);
            this.Entry_lblCaption.Size = new System.Drawing.Size(131, 46);
            this.Entry_lblCaption.TabIndex = 1;
            this.Entry_lblCaption.Text = "Expense Diary";
            this.Entry_lblCaption.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // cboUser
            // 
            this.cboUser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tlpHeader.SetColumnSpan(this.cboUser, 2);
            this.cboUser.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.cboUser.HideSelection = false;
            this.cboUser.Location = new System.Drawing.Point(224, 5);
            this.cboUser.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.cboUser.Name = "cboUser";
            this.cboUser.Size = new System.Drawing.Size(270, 22);
            this.cboUser.TabIndex = 3;
            // 
            // panCommands
            // 
            this.panCommands.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(218)))), ((int)(((byte)(250)))), ((int)(((byte)(245)))));
            this.panCommands.Controls.Add(this.cmdCancel);
            this.panCommands.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panCommands.Location = new System.Drawing.Point(0, 581);
            this.panCommands.Name = "panCommands";
            this.panCommands.Size = new System.Drawing.Size(922, 33);
            this.panCommands.TabIndex = 53;
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(815, 5);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(100, 25);
            this.cmdCancel.TabIndex = 47;
            this.cmdCancel.Text = "&Close";
            // 
            // tabMain
            // 
            this.tabMain.Controls.Add(this.ultraTabSharedControlsPage1);
            this.tabMain.Controls.Add(this.ultraTabPageControl1);
            this.tabMain.Controls.Add(this.ultraTabPageControl2);
            this.tabMain.Controls.Add(this.ultraTabPageControl3);
            this.tabMain.Controls.Add(this.ultraTabPageControl4);
            this.tabMain.Controls.Add(this.ultraTabPageControl5);
            this.tabMain.Controls.Add(this.ultraTabPageControl6);
            this.tabMain.Controls.Add(this.ultraTabPageControl7);
            this.tabMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabMain.Location = new System.Drawing.Point(0, 0);
            this.tabMain.Name = "tabMain";
            this.tabMain.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.tabMain.Size = new System.Drawing.Size(922, 514);
            this.tabMain.TabIndex = 54;
            ultraTab3.Key = "tabExpenses";
            ultraTab3.TabPage = this.ultraTabPageControl1;
            ultraTab3.Text = "Expenses";
            ultraTab5.Key = "tabIncomes";
            ultraTab5.TabPage = this.ultraTabPageControl2;
            ultraTab5.Text = "Incomes";
            ultraTab4.Key = "tabSummary";
            ultraTab4.TabPage = this.ultraTabPageControl3;
            ultraTab4.Text = "Summary";
            ultraTab1.Key = "tabExpOverview";
            ultraTab1.TabPage = this.ultraTabPageControl4;
            ultraTab1.Text = "Exp. Overview";
            ultraTab2.Key = "tabDaylyByTypes";
            ultraTab2.TabPage = this.ultraTabPageControl7;
            ultraTab2.Text = "Daily Summary by types";
            ultraTab6.Key = "tabAnnualOverview";
            ultraTab6.TabPage = this.ultraTabPageControl5;
            ultraTab6.Text = "Annual Summary";
            ultraTab7.Key = "tabBudget";
            ultraTab7.TabPage = this.ultraTabPageControl6;
            ultraTab7.Text = "Budget";
            this.tabMain.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab3,
            ultraTab5,
            ultraTab4,
            ultraTab1,
            ultraTab2,
            ultraTab6,
            ultraTab7});
            this.tabMain.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.tabMain_SelectedTabChanged);
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(918, 488);
            // 
            // panBody
            // 
            this.panBody.Controls.Add(this.tabMain);
            this.panBody.Controls.Add(this.lblEmpty);
            this.panBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panBody.Location = new System.Drawing.Point(0, 67);
            this.panBody.Name = "panBody";
            this.panBody.Size = new System.Drawing.Size(922, 514);
            this.panBody.TabIndex = 55;
            // 
            // lblEmpty
            // 
            this.lblEmpty.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblEmpty.Location = new System.Drawing.Point(6, 165);
            this.lblEmpty.Name = "lblEmpty";
            this.lblEmpty.Size = new System.Drawing.Size(906, 60);
            this.lblEmpty.TabIndex = 55;
            this.lblEmpty.Text = "There are no data to be displayed!";
            // 
            // EntryFRM
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(922, 614);
            this.Controls.Add(this.panBody);
            this.Controls.Add(this.panCommands);
            this.Controls.Add(this.panHeader);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "EntryFRM";
            this.Text = "Expense Diary";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EntryFRM_FormClosing);
            this.Load += new System.EventHandler(this.EntryFRM_Load);
            this.ultraTabPageControl1.ResumeLayout(false);
            this.ultraTabPageControl2.ResumeLayout(false);
            this.ultraTabPageControl3.ResumeLayout(false);
            this.ultraTabPageControl4.ResumeLayout(false);
            this.ultraTabPageControl7.ResumeLayout(false);
            this.ultraTabPageControl5.ResumeLayout(false);
            this.ultraTabPageControl6.ResumeLayout(false);
            this.panHeader.ResumeLayout(false);
            this.tlpHeader.ResumeLayout(false);
            this.tlpHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboPeriod)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboUser)).EndInit();
            this.panCommands.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabMain)).EndInit();
            this.tabMain.ResumeLayout(false);
            this.panBody.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Localizes captions and tab texts, creates the header with OpenDiary and CloseDiary as
        /// its callbacks, binds it to a view, and subscribes to the header and to application
        /// events.
        /// </summary>
        private void InitializeComponents()
        {
            Text = LocalizationHelper.Instance.getResString(this, "Entry_frmCaption", this.Text);
            localizeFormControls(this);
            cmdOpenDiary.Text = LocalizationHelper.Instance.getResString(this, "cmdOpenDiary", cmdOpenDiary.Text);
            cmdCloseDiary.Text = LocalizationHelper.Instance.getResString(this, "cmdCloseDiary", cmdCloseDiary.Text);
            tabMain.Tabs["tabExpenses"].Text = LocalizationHelper.Instance.getResString(this, "tabExpenses", tabMain.Tabs["tabExpenses"].Text);
            tabMain.Tabs["tabIncomes"].Text = LocalizationHelper.Instance.getResString(this, "tabIncomes", tabMain.Tabs["tabIncomes"].Text);
            tabMain.Tabs["tabSummary"].Text = LocalizationHelper.Instance.getResString(this, "tabSummary", tabMain.Tabs["tabSummary"].Text);
            tabMain.Tabs["tabExpOverview"].Text = LocalizationHelper.Instance.getResString(this, "tabExpOverview", tabMain.Tabs["tabExpOverview"].Text);
            tabMain.Tabs["tabAnnualOverview"].Text = LocalizationHelper.Instance.getResString(this, "tabAnnualOverview", tabMain.Tabs["tabAnnualOverview"].Text);
            tabMain.Tabs["tabBudget"].Text = LocalizationHelper.Instance.getResString(this, "tabBudget", tabMain.Tabs["tabBudget"].Text);
            tabMain.Tabs["tabDaylyByTypes"].Text = LocalizationHelper.Instance.getResString(this, "tabDaylyByTypes", tabMain.Tabs["tabDaylyByTypes"].Text);
            _header = new ExpenseDiaryHeader(OpenDiary, CloseDiary)
            {
                Caption = Text,
                ShowAllPeriodsText = SharedStringsHelper.Text("chkShowAllPeriods", chkShowAllPeriods.Text),
                OpenDiaryText = cmdOpenDiary.Text,
                CloseDiaryText = cmdCloseDiary.Text
            };

            // The legacy path wires the designer controls to the header by hand. The other path
            // hosts ExpenseDiaryHeaderView over panHeader and panBody with the header as its
            // DataContext.
            if (LegacyFilters.IsOn)
            {
                BindLegacyHeader();
            }
            else
            {
                var view = new ExpenseDiaryHeaderView { DataContext = _header };
                ModuleFrameHost.Host(this, panHeader, panBody, view, view.Frame);
            }
            // WhenAnyValue emits the current value when subscribed. Skip(1) drops that first
            // value, so only later changes start a reload. A change to ShowAllPeriods rebuilds the
            // period list directly.
            _header.WhenAnyValue(h => h.SelectedUser).Skip(1).Subscribe(_ => UserChanged());
            _header.WhenAnyValue(h => h.SelectedPeriod).Skip(1).Subscribe(_ => PeriodChanged());
            _header.WhenAnyValue(h => h.ShowAllPeriods).Skip(1).Subscribe(_ => loadPeriods());

            entryListExpenses.OnActionRequestedEventHandler += entryListExpenses_OnActionRequestedEventHandler;
            entryListIncomes.OnActionRequestedEventHandler += entryListIncomes_OnActionRequestedEventHandler;
            // These three GlobalEvents handlers are removed again in EntryFRM_FormClosing.
            GlobalEvents.Instance.OnTrackingDiaryChangedMessageHandler += Instance_OnTrackingDiaryChangedMessageHandler;
            GlobalEvents.Instance.DiaryReopened += Instance_DiaryReopened;
            GlobalEvents.Instance.ExpenseDiaryContentChanged += Instance_ExpenseDiaryContentChanged;
            WinFormStyleHelper.Instance.LoadResources(this);

            Icon = ImageListFRM.GetIcon(ImageListFRM.Icons.ED);
            // The budget report gets its territory from the system settings, replacing the
            // Domestic default set in the designer.
            rptEdBudgetCTRL.Territory = AppSession.Instance.SystemInfo.Values.Teritory;
        }

        private void BindLegacyHeader()
        {
            // ReactiveCommand.Execute returns a cold observable, so Subscribe is what actually
            // runs the command.
            cmdOpenDiary.Click += (_, _) => _header.OpenDiaryCommand.Execute().Subscribe();
            cmdCloseDiary.Click += (_, _) => _header.CloseDiaryCommand.Execute().Subscribe();
            // Each diary button is shown and enabled together, following the header's Can flags.
            _header.WhenAnyValue(h => h.CanOpenDiary).Subscribe(v => cmdOpenDiary.Visible = cmdOpenDiary.Enabled = v);
            _header.WhenAnyValue(h => h.CanCloseDiary).Subscribe(v => cmdCloseDiary.Visible = cmdCloseDiary.Enabled = v);
            // The warning label is visible only while the header's Warning is not null.
            _header.WhenAnyValue(h => h.Warning).Subscribe(w => { lblWarning.Visible = w != null; lblWarning.Text = w; });
            _header.WhenAnyValue(h => h.CurrentPeriodText).Subscribe(t => lblCurrentPeriod.Text = t);
            chkShowAllPeriods.CheckedChanged += (_, _) => _header.ShowAllPeriods = chkShowAllPeriods.Checked;

            _header.WhenAnyValue(h => h.Users).Subscribe(users =>
            {
                cboUser.Items.Clear();
                // Each combo item keeps its UserVO in Tag. The selection below matches by
                // reference, so the header's SelectedUser must be the same instance as one in
                // Users, as loadUsers ensures for the data owner.
                foreach (var u in users) { var it = cboUser.Items.Add(u.Id, u.UserName); it.Tag = u; }
            });
            _header.WhenAnyValue(h => h.SelectedUser).Subscribe(user =>
                cboUser.SelectedItem = cboUser.Items.Cast<ValueListItem>().FirstOrDefault(i => ReferenceEquals(i.Tag, user)));
            // A user picked in the combo is written back to the header, which starts UserChanged
            // through the subscription in InitializeComponents.
            cboUser.ValueChanged += (_, _) => _header.SelectedUser = cboUser.SelectedItem?.Tag as UserVO;

            _header.WhenAnyValue(h => h.Periods).Subscribe(periods =>
            {
                cboPeriod.Items.Clear();
                foreach (var p in periods)
                {
                    var it = cboPeriod.Items.Add(p.Period.Id, p.Name);
                    it.Tag = p;
                    // Colours each period by its diary status: Closed red, Open green, NEW light
                    // green, DIRTY black, and any other status gray.
                    it.Appearance.ForeColor = p.Status switch
                    {
                        DiaryVO.DiaryStatus.Closed => Color.Red,
                        DiaryVO.DiaryStatus.Open => Color.Green,
                        DiaryVO.DiaryStatus.NEW => Color.LightGreen,
                        DiaryVO.DiaryStatus.DIRTY => Color.Black,
                        _ => Color.Gray,
                    };
                }
            });
            // Period items are also matched by reference on their Tag, so the header's
            // SelectedPeriod must be one of the objects in Periods, as loadPeriods assigns it.
            _header.WhenAnyValue(h => h.SelectedPeriod).Subscribe(period =>
                cboPeriod.SelectedItem = cboPeriod.Items.Cast<ValueListItem>().FirstOrDefault(i => ReferenceEquals(i.Tag, period)));
            cboPeriod.ValueChanged += (_, _) => _header.SelectedPeriod = cboPeriod.SelectedItem?.Tag as ExpenseDiaryPeriod;
        }

        /// <summary>
        /// Clears the diary cache and refreshes for the newly selected period, unless a guarded
        /// load is in progress.
        /// </summary>
        private void PeriodChanged()
        {
            if (_dontLoadPeriod)
                return;

            _selectedDiary = null;
            refreshData();
        }

        /// <summary>
        /// Remembers the current period so that loadPeriods can select the period with the same Id
        /// for the new user, then rebuilds the period list.
        /// </summary>
        private void UserChanged()
        {
            if (_dontLoadPeriod)
                return;

            if (SelectedUser == null)
                return;

            _selectedDiary = null;
            _selectedPeriod = SelectedPeriod;
            loadPeriods();
        }

        private void entryListExpenses_OnActionRequestedEventHandler(object sender, ExpenseEntryListCTRL.ActionRequestedEventArgs e)
        {
            try
            {
                switch (e.Action)
                {
                    // The default expense type is used only when the ED_DefaultExpenseType setting
                    // is not an empty string; otherwise null is passed. The cost center comes from
                    // the diary owner and the payment type from the default setting. The last
                    // argument is true here and false in the income handler.
                    case ExpenseEntryListCTRL.RequestedActions.AddNew:
                        entryListExpenses.SelectedEntry = null;
                        var expenseEntry = SelectedDiary.CreateNewEntry(
                            AppSession.Instance.SystemInfo.Values.ED_DefaultExpenseType != "" ? ExpenseDiaryEntryTypeSL.Instance.getItemByKey(
                                AppSession.Instance.SystemInfo.Values.ED_DefaultExpenseType)
                                : null, (SelectedDiary.Values.Owner).CostCenter, EDPaymentTypeSL.Instance.getItemByKey(AppSession.Instance.SystemInfo.Values.ED_DefaultPaymentType),
                            true);
                        ShowExpenseDetail(expenseEntry);
                        break;
                    // Clone creates a fresh expense entry and copies the source entry's tracking
                    // entries and user-profile values onto it. It then copies the entry fields
                    // with CloneFrom and opens the detail dialog.
                    case ExpenseEntryListCTRL.RequestedActions.Clone:
                        EntryVO cloneExpenseEntry = entryListExpenses.SelectedEntry;

                        EntryBO newExpenseEntry = SelectedDiary.CreateNewEntry(ExpenseDiaryEntryTypeSL.Instance.DefaultExpense, null, null, true);

                        var trackingEntryBO = EDEntryTrackingEntryBO.FindForEDEntry(cloneExpenseEntry);
                        var clonedTrackingList = new List<EDEntryTrackingEntryVO>();

                        var upValueBO = UserProfileValueBO.ListValuesFiltered(null, null, null, null, new List<Guid> { cloneExpenseEntry.Id }, null, null);
                        List<UserProfileValueVO> upValueList = new List<UserProfileValueVO>();
                        if (trackingEntryBO != null)
                        {

                            foreach (var tr in trackingEntryBO)
                            {
                                // Each copied tracking entry is repointed at the new entry, so
                                // saving it does not touch the source entry's tracking.
                                EDEntryTrackingEntryVO newEthr = tr.Clone(true);
                                newEthr.EDEntry = newExpenseEntry.Values;
                                clonedTrackingList.Add(newEthr);

                            }
                        }
                        if (upValueBO != null)
                        {
                            foreach (var upval in upValueBO)
                            {
                                // Each copied profile value gets the new entry's Id. Its item is
                                // found, its type is loaded, the loaded type is assigned to the
                                // item, and the group is taken from the item.
                                var newupval = upval.Clone(true);
                                newupval.EDEntryId = newExpenseEntry.Values.Id;

                                var upItemBO = new UserProfileItemBO(newupval.UPItem);
                                upItemBO.find();


                                var upTypeVO = new UserProfileItemTypeVO(newupval.UPItem.Type.Id);
                                var typeBO = new TypeBO<UserProfileItemTypeVO>(upTypeVO);
                                typeBO.ensureLoaded();

                                newupval.UPItem.Type = upTypeVO;
                                newupval.UPGroup = newupval.UPItem.UPGroup;

                                upValueList.Add(newupval);
                            }
                        }

                        // UniversalProfiles is assigned only when at least one value was copied.
                        if (upValueList.Count > 0)
                            newExpenseEntry.UniversalProfiles = upValueList;
                        if (cloneExpenseEntry != null)
                            newExpenseEntry.CloneFrom(cloneExpenseEntry);

                        // Clone always passes a list, even an empty one, so the dialog always
                        // receives the clone flag for a cloned expense.
                        ShowExpenseDetail(newExpenseEntry, clonedTrackingList);
                        break;
                    case ExpenseEntryListCTRL.RequestedActions.Edit:
                        ShowExpenseDetail(new EntryBO(entryListExpenses.SelectedEntry));
                        break;
                }
            }
            catch (Exception ex)
            {
                // The failed action is passed along with the exception to the error message.
                AppSession.showErrorMessage(ex, e.Action);
            }
        }

        /// <summary>
        /// Opens the expense detail dialog under a new token. On OK it saves the entry, adds it to
        /// the diary and selects it by Id. The dialog result read here is the one
        /// entryDetail_DialogCompleted stored for the current token. Entries are reloaded and the
        /// view refreshed whether the dialog was confirmed or not.
        /// </summary>
        void ShowExpenseDetail(EntryBO entry, List<EDEntryTrackingEntryVO> clonnedTrackingEntryList = null)
        {
            _entryDetailDL.NewToken();
            // Subscribes the listener again for each dialog, because the completion handler
            // unsubscribes it after its matching message.
            GuiRequestor.Instance.OnDialogCompletedMessageHandler += _entryDetailDL.EventHandler;

            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("IsExpense", true);
            // The clone flag and tracking list are sent only when a list was passed in.
            if (clonnedTrackingEntryList != null)
            {
                parameters.Add("IsEntryClonned", true);
                parameters.Add("edTrackingEntry", clonnedTrackingEntryList);
            }
            GuiRequestor.Instance.DemandCtrlDisplay(GuiRequestor.CtrlDisplayTypes.EDExpenseDetail, _entryDetailDL.Token, entry, parameters);

            if (_entryDetailDL.DialogResult == DialogResult.OK)
            {
                entry.save(AppSession.Instance.CurrentUser.Values, AppSession.Instance.IsImpersonating);
                SelectedDiary.addEntry(entry.Values);
                entryListExpenses.SelectedEntry = new EntryVO(entry.Values.Id);
            }

            SelectedDiary.ReloadEntries();

            refreshData();
        }

        private void entryListIncomes_OnActionRequestedEventHandler(object sender, ExpenseEntryListCTRL.ActionRequestedEventArgs e)
        {
            try
            {
                switch (e.Action)
                {
                    // Same as the expense case, with the default income type, no payment type and
                    // false as the last argument.
                    case ExpenseEntryListCTRL.RequestedActions.AddNew:
                        entryListIncomes.SelectedEntry = null;
                        var incomeEntry = SelectedDiary.CreateNewEntry(
                            AppSession.Instance.SystemInfo.Values.ED_DefaultIncomeType != "" ? ExpenseDiaryEntryTypeSL.Instance.getItemByKey(
                                AppSession.Instance.SystemInfo.Values.ED_DefaultIncomeType)
                                : null, (SelectedDiary.Values.Owner).CostCenter, null,
                            false);
                        ShowIncomeDetail(incomeEntry);
                        break;
                    case ExpenseEntryListCTRL.RequestedActions.Clone:
                        EntryVO entryForClone = entryListIncomes.SelectedEntry;
                        // The selection is cleared before the copy is created.
                        entryListIncomes.SelectedEntry = null;

                        var newEntryInc = SelectedDiary.CreateNewEntry(ExpenseDiaryEntryTypeSL.Instance.DefaultIncome, null, null, false);
                        // Only the listed fields are copied. Targets is copied into a new list, so
                        // the clone does not share the source entry's list.
                        if (entryForClone != null)
                        {
                            newEntryInc.Values.Amount = entryForClone.Amount;
                            newEntryInc.Values.Brand = entryForClone.Brand;
                            newEntryInc.Values.CostCenter = entryForClone.CostCenter;
                            newEntryInc.Values.Currency = entryForClone.Currency;
                            newEntryInc.Values.Date = entryForClone.Date;
                            newEntryInc.Values.Description = entryForClone.Description;
                            newEntryInc.Values.Product = entryForClone.Product;
                            if (entryForClone.Targets != null)
                                newEntryInc.Values.Targets = entryForClone.Targets.ToList();
                            newEntryInc.Values.Type = entryForClone.Type;
                        }

                        ShowIncomeDetail(newEntryInc);
                        break;
                    case ExpenseEntryListCTRL.RequestedActions.Edit:
                        EntryBO incomeEntryBO = new EntryBO(entryListIncomes.SelectedEntry);

                        ShowIncomeDetail(incomeEntryBO);
                        break;
                }
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex, e.Action);

            }
        }

        /// <summary>
        /// Like ShowExpenseDetail but with IsExpense false. It does not select the saved entry or
        /// reload entries, and it always refreshes.
        /// </summary>
        void ShowIncomeDetail(EntryBO income)
        {
            _entryDetailDL.NewToken();
            GuiRequestor.Instance.OnDialogCompletedMessageHandler += _entryDetailDL.EventHandler;

            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("IsExpense", false);
            GuiRequestor.Instance.DemandCtrlDisplay(GuiRequestor.CtrlDisplayTypes.EDExpenseDetail, _entryDetailDL.Token, income, parameters);

            if (_entryDetailDL.DialogResult == DialogResult.OK)
            {
                income.save(AppSession.Instance.CurrentUser.Values, AppSession.Instance.IsImpersonating);
                SelectedDiary.addEntry(income.Values);
            }

            refreshData();
        }

        /// <summary>
        /// Passes the current diary to the report on the selected tab. The expense and income lists
        /// get theirs in refreshData. The budget report already has its diary and owner from
        /// refreshData, so it only reloads.
        /// </summary>
        private void tabMain_SelectedTabChanged(object sender, SelectedTabChangedEventArgs e)
        {
            if (e == null || e.Tab == null)
            {
                return;
            }

            switch (e.Tab.Key)
            {
                case "tabSummary":
                    rptEdSummary.ExpenseDiary = SelectedDiary;
                    break;
                case "tabExpOverview":
                    rptMonthExpenseSumary.ExpenseDiary = SelectedDiary;
                    break;
                case "tabAnnualOverview":
                    // The annual report uses the user's first business unit, or null when the user
                    // has none.
                    var allBuUserList = SelectedUserBUList;
                    var buForReport = allBuUserList.Count == 0 ? null : allBuUserList[0];

                    rptYearExpenseSummary.setData(SelectedDiary, buForReport);
                    break;
                case "tabBudget":
                    rptEdBudgetCTRL.RefreshData();
                    break;
                case "tabDaylyByTypes":
                    rptDaySummaryByTypesCTRL1.ExpenseDiary = SelectedDiary;
                    break;
                default:
                    break;
            }
        }

        private void EntryFRM_Load(object sender, EventArgs e)
        {
            // The bottom command panel is hidden when the form is hosted as a shell document.
            panCommands.Visible = !DocumentHost.IsShellDocument(this);
        }

        void Instance_OnTrackingDiaryChangedMessageHandler(object sender, GlobalEvents.TrackingDiaryChangedEventArgs e)
        {
            // Changes raised by the entry detail control or by an entry are ignored.
            if (sender is ExpenseEntryDetailCTRL || sender is EntryVO)
                return;
            // Refreshes when the two validity ranges overlap, ends included. For example, a
            // tracking diary that ends on the day the selected diary starts still counts as an
            // overlap.
            if (SelectedDiary != null && e.TrackingDiary.ValidFrom <= SelectedDiary.Values.ValidTo && SelectedDiary.Values.ValidFrom <= e.TrackingDiary.ValidTo)
            {
                // If at least part of the intervals match, reload.
                refreshData();
            }
        }

        void Instance_DiaryReopened(object sender, EventArgs e)
        {
            // Invoke runs loadPeriods on the UI thread and blocks the raising thread until it
            // finishes.
            Invoke(new MethodInvoker(loadPeriods));
        }

        /// <summary>
        /// Called through the header's open command. It gathers periods that have no diary plus
        /// periods of diaries that may be set back to Open. The user confirms or edits this list in
        /// CreateDiariesFRM. Existing diaries are then reopened locally and the remaining periods
        /// are generated on the server.
        /// </summary>
        async void OpenDiary()
        {
            try
            {
                UserVO selectedUser = SelectedUser;
                if (selectedUser == null)
                    return;

                var missingPeriods = PeriodBO.getPeriodsForMissingDiaries(selectedUser, DateTime.Today);
                var diariesToSet = DiaryBO.getDiariesToSetToNewStatus(DiaryVO.DiaryStatus.Open, selectedUser, DateTime.Today,
                    AppSession.Instance.DataOwnerUser.Values, true);

                // Periods of reopenable diaries join the missing list, so the dialog shows both
                // kinds together.
                foreach (DiaryVO dbo in diariesToSet)
                {
                    missingPeriods.Add(dbo.Period);
                }


                // With nothing to open or create, only a warning is shown.
                if (missingPeriods.Count == 0)
                {
                    AppMessageBox.Show(LocalizeKey("msgNoPeriodsToOpen", "There are no periods to open."), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                CreateDiariesFRM createDiariesFRM = new CreateDiariesFRM();
                createDiariesFRM.User = selectedUser;

                // The list is sorted with PeriodSortComparer before the dialog shows it.
                missingPeriods.Sort(new PeriodVO.PeriodSortComparer());
                createDiariesFRM.MissingPeriods = missingPeriods;
                if (createDiariesFRM.ShowDialog() != DialogResult.OK)
                    return;

                // Takes the list as the dialog left it, so periods the user removed are neither
                // reopened nor generated.
                missingPeriods = createDiariesFRM.MissingPeriods;
                ArrayList periodsToOpen = new ArrayList();
                // Splits the list: periods whose Id belongs to an existing diary go to
                // periodsToOpen. For example, if the user keeps P1 (existing diary) and P3 (no
                // diary), P1 is reopened and P3 is sent to the server.
                foreach (DiaryVO diaryBO in diariesToSet)
                {
                    foreach (PeriodVO periodVO in missingPeriods)
                    {
                        if (diaryBO.Period.Id.Equals(periodVO.Id))
                        {
                            periodsToOpen.Add(periodVO);
                        }
                    }
                }
                // Removes the same instances that were just collected, leaving only periods that
                // need new diaries.
                foreach (PeriodVO periodVO in periodsToOpen)
                {
                    missingPeriods.Remove(periodVO);
                }

                foreach (DiaryVO diaryBO in diariesToSet)
                {
                    foreach (PeriodVO periodVO in periodsToOpen)
                    {
                        if (diaryBO.Period.Id.Equals(periodVO.Id))
                        {
                            DiaryBO diaryBOObj = new DiaryBO(diaryBO);
                            diaryBOObj.updateStatus(DiaryVO.DiaryStatus.Open, AppSession.Instance.CurrentUser.Values, AppSession.Instance.IsImpersonating);
                        }
                    }
                }

                if (missingPeriods.Count > 0)
                {
                    var query = new GenerateDiariesQuery
                    {
                        UserId = createDiariesFRM.User.Id,
                        Periods = missingPeriods.Cast<IValueObject>().Select(x => x.Id).ToArray()
                    };

                    DiarySimpleVO[] serverDiaries;

                    // If the server call fails, the error is logged and the method returns. This
                    // skips loadPeriods and the success message, but diaries reopened above stay
                    // open.
                    try { serverDiaries = await _proxy.Value.CallRestServiceAsync<DiarySimpleVO[]>("Sync/GenerateDiaries", query, CancellationToken.None); }
                    catch (Exception ex)
                    {
                        Log.Error(ex, ex.Message);
                        return;
                    }

                    foreach (var serverDiary in serverDiaries)
                    {
                        // Each diary returned by the server is stored locally through SyncSave.
                        DiaryBO.SyncSave(serverDiary.CopyTo());
                    }

                    ExpenseDiaryAppStartupChecker.Instance.CheckPeriod(selectedUser, AppSession.Instance.CurrentUser.Values, AppSession.Instance.SystemInfo.Values.ED_PL_Customisation, true, AppSession.Instance.DataOwnerUser.Values);

                }
                loadPeriods();
                // The success message appears only if at least one diary was reopened or
                // generated.
                if (periodsToOpen.Count > 0 || missingPeriods.Count > 0)
                {
                    AppMessageBox.Show(LocalizeKey("msgPeriodsCreated", "Expense diaries were successfully created."), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Called through the header's close command. It needs a selected diary and period and asks
        /// for confirmation. It then sets the diary to Closed, writes an audit record, optionally
        /// sends an email, and reloads periods.
        /// </summary>
        async void CloseDiary()
        {
            DiaryBO diary = SelectedDiary;
            if (diary == null)
                return;

            PeriodVO period = SelectedPeriod;
            if (period == null)
                return;

            // Ask the user for confirmation
            if (!AppMessageBox.Show(string.Format(LocalizeKey("valmsgCompletionConfirm", "Do you really want to close diary for {0}? After closing the diary, it cannot be opened."), period.Title),
                    LocalizeKey("valCaptionConfirmComplete", "Confirm complete"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning).Equals(DialogResult.Yes))
                return;
            //Close diary
            try
            {
                // The status changes before the audit record is saved, so an audit failure leaves
                // the diary closed and shows the error.
                diary.updateStatus(DiaryVO.DiaryStatus.Closed, AppSession.Instance.CurrentUser.Values, AppSession.Instance.IsImpersonating);
                new UserBO(diary.Values.Owner).ensureLoaded();

                // The audit record carries the period title, the owner's user name and the diary
                // Id, and names the data owner as user.
                await new AuditBO(new AuditVO
                {
                    Application = ApplicationType.WinClient,
                    Section = SectionType.ExpenseDiary,
                    Action = ActionType.CloseDiary,
                    Date = DateTime.Now,
                    Status = AuditStatusType.Completed,
                    User = AppSession.Instance.DataOwnerUser.Values,
                    Items = new Dictionary<string, string>()
                    {
                        {"DIARY_PERIOD_TITLE", diary.Values.Period.Title},
                        {"DIARY_OWNER", diary.Values.Owner.UserName},
                        {"DIARY_ID", diary.Values.Id.ToString()}
                    }
                }).SaveAsync(true, AppSession.Instance.CurrentUser.Values);
                if (AppSession.Instance.GetModuleSetting<ExpenseDiaryModuleSetting>().SendEmailAfterManualClose)
                {
                    PersonVO am = new UserBO(diary.Values.Owner).findAMForUser();
                    UserBO userBO = new UserBO();

                    // In test mode the main recipient is empty. Otherwise it is the email of the
                    // owner's account manager if that user is found, or empty if not.
                    string toAddress = AppSession.Instance.IsTest ? "" :
                        (userBO.find(am) ? userBO.Values.Email : "");

                    var userAdditionalAddress = AppSession.Instance.IsTest ? AppSession.Instance.GetModuleSetting<ExpenseDiaryModuleSetting>().SendEmailAfterManualClose_AdditionalEmails_Test : AppSession.Instance.GetModuleSetting<ExpenseDiaryModuleSetting>().SendEmailAfterManualClose_AdditionalEmails;

                    // Additional addresses are appended, with a comma only when a main address
                    // exists. For example, main "a" with extras "b,c" gives "a,b,c", and an empty
                    // main gives "b,c".
                    toAddress += string.IsNullOrEmpty(userAdditionalAddress) ? "" : (string.IsNullOrEmpty(toAddress) ? "" : ",") + userAdditionalAddress;




                    await EmailSender.SendEmail(AppSession.Instance.GetModuleSetting<ExpenseDiaryModuleSetting>().SendEmailAfterManualClose_TemplateName, diary, @"noreply@support.example", toAddress, [diary.Values.Owner.Email]);
                }
                loadPeriods();
                AppMessageBox.Show(LocalizeKey("msgPeriodCompletedPleaseSynchronize", "The diary was successfully completed. Please synchronize with the server."), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Returns "Title (start - end)" with dates in the current culture's short format, or an
        /// empty string when the period is null.
        /// </summary>
        string GetCurrentPeriodText(PeriodVO pSelectedPeriod)
        {
            PeriodVO selectedPeriod = pSelectedPeriod;

            if (selectedPeriod == null)
                return "";

            return $"{selectedPeriod.Title} ({selectedPeriod.DateStart.ToShortDateString()} - {selectedPeriod.DateEnd.ToShortDateString()})";
        }

        /// <summary>
        /// One listener shared by the expense and income dialogs. NewToken gives each dialog its
        /// own token.
        /// </summary>
        readonly GuiRequestor.DialogListener _entryDetailDL = new GuiRequestor.DialogListener();

        void entryDetail_DialogCompleted(object sender, GuiRequestor.DialogCompletedEventArgs e)
        {
            try
            {
                // Completion messages without a token, or with another dialog's token, are
                // ignored, since other dialogs raise the same GuiRequestor event.
                if (e == null || e.Token == null)
                    return;
                if (!e.Token.Equals(_entryDetailDL.Token))
                    return;
                _entryDetailDL.Parameters = e.Parameters;
                _entryDetailDL.DialogResult = e.DialogResult;
                // The listener unsubscribes itself after its own completion, which is why each
                // Show method subscribes it again.
                GuiRequestor.Instance.OnDialogCompletedMessageHandler -= _entryDetailDL.EventHandler;
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Removes the GlobalEvents handlers added in InitializeComponents, so events raised after
        /// closing no longer reach this form.
        /// </summary>
        void EntryFRM_FormClosing(object sender, FormClosingEventArgs e)
        {
            GlobalEvents.Instance.OnTrackingDiaryChangedMessageHandler -= Instance_OnTrackingDiaryChangedMessageHandler;
            GlobalEvents.Instance.DiaryReopened -= Instance_DiaryReopened;
            GlobalEvents.Instance.ExpenseDiaryContentChanged -= Instance_ExpenseDiaryContentChanged;
        }

        private void Instance_ExpenseDiaryContentChanged(object sender, ExpenseDiaryEventArgs e)
        {
            // Runs on the UI thread and clears the cache, so refreshData reads the changed diary
            // again.
            Invoke(new MethodInvoker(() =>
            {
                _selectedDiary = null;
                refreshData();
            }));
        }

        private void OnExpenseEntryActionEventHandler(object sender, ExpenseEvents.ExpenseEntryEventArgs e)
        {
            // Only added and changed expense entries rebalance the mirror incomes; other actions
            // are ignored.
            switch (e.EntryAction)
            {
                case ExpenseEvents.EntryAction.Added:
                case ExpenseEvents.EntryAction.Changed:
                    UpdateMirrorIncomes();
                    break;
            }

        }


        /// <summary>
        /// Keeps each day's mirror income total equal to that day's sum of card-paid (PaidVisa)
        /// expenses by changing, deleting or topping up existing mirror incomes. Dates that have
        /// card expenses but no mirror income are not visited, so no income is created here.
        /// </summary>
        private void UpdateMirrorIncomes()
        {
            var mirrorIncomeType = ExpenseDiaryHelper.GetMirrorIncomeType();

            // A deferred LINQ query, so the per-day sums are recomputed each time it is used
            // below.
            var dailyExpense = SelectedDiary.Expenses
            .Where(e => e.PaidVisa)
            .GroupBy(e => e.Date).Select(e =>
            new
            {
                Datum = e.Key,
                Suma = e.Sum(x => x.Amount)
            });
            // Visits each date whose mirror income total differs from that date's expense sum, or
            // that has mirror income but no card expense.
            foreach (var item in SelectedDiary.Icomes.Where(e => e.Type.TypeKey == mirrorIncomeType.TypeKey)
            .GroupBy(e => e.Date).Select(e =>
            new
            {
                Datum = e.Key,
                Suma = e.Sum(x => x.Amount)
            }).Where(e => dailyExpense.Any(i => i.Datum == e.Datum && e.Suma != i.Suma) || !dailyExpense.Any(i => i.Datum == e.Datum)))
            {
                // diff is the expense sum (zero when there is none) minus the income sum. With
                // expenses of 30 and mirror incomes of 50 and 20, diff is 30 - 70 = -40.
                var diff = (dailyExpense.Any(e => e.Datum == item.Datum) ? dailyExpense.First(e => e.Datum == item.Datum).Suma : 0) - item.Suma;

                foreach (var x in SelectedDiary.Icomes.Where(e => e.Type.TypeKey == mirrorIncomeType.TypeKey).Where(i => i.Date == item.Datum))
                {
                    if (diff < 0)
                    {
                        // An income that exactly cancels the surplus is deleted, removed from the
                        // income list, and the loop for this date stops.
                        if (x.Amount + diff == 0)
                        {
                            diff -= x.Amount;
                            var eventEntryBO = new EntryBO(x);
                            eventEntryBO.delete(AppSession.Instance.CurrentUser.Values, AppSession.Instance.IsImpersonating);
                            entryListIncomes.deleteEntry(x);
                            break;
                        }
                        else
                        {
                            // Otherwise the income is reduced by as much of the surplus as it
                            // holds. With diff -40 and an income of 50, the income becomes 10 and
                            // diff becomes 0, so later incomes on that date stay unchanged.
                            var minValue = Math.Min(Math.Abs(diff), x.Amount);
                            x.Amount = x.Amount - minValue;
                            var eventEntryBO = new EntryBO(x);
                            eventEntryBO.save(AppSession.Instance.CurrentUser.Values, AppSession.Instance.IsImpersonating);
                            entryListIncomes.refreshData();

                            diff = diff + minValue;
                        }
                    }
                    else if (diff > 0)
                    {
                        // When expenses exceed income, the whole shortfall is added to the first
                        // mirror income of the date, and diff is set to zero.
                        x.Amount = x.Amount + diff;
                        var eventEntryBO = new EntryBO(x);
                        eventEntryBO.save(AppSession.Instance.CurrentUser.Values, AppSession.Instance.IsImpersonating);
                        entryListIncomes.refreshData();

                        diff = 0;
                    }
                }
            }
        }
    }
}
