namespace TelsaVio.Client.Win.App.Forms.Activity
{
    partial class PlannerFRM
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the planner: the day column on the left (owner choice, two-month navigator,
        /// activity tools, next action, change-request buttons), and the views in tabs on the right
        /// (day overview with the activity list, week, month, month summary, change requests, map,
        /// activity states, dashboard). The toolbars are filled in code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("tbMain");
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar2 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("tbarSettings");
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar3 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("tbContracts");
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab5 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab6 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab7 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab8 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            this.panBody = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.panDayDetail = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.panMonthView = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.lblPlanner = new Infragistics.Win.Misc.UltraLabel();
            this.chkPlannerOwner = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cmbPlannerOwner = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.schMonthViewMain = new TelsaVio.Client.Win.App.Controls.Planning.Schedule2MonthViewWithTodayCTRL();
            this.activityToolBar = new TelsaVio.Client.Win.App.Controls.Planning.ActivityCreateToolBarCTRL();
            this.grpNextAction = new Infragistics.Win.Misc.UltraGroupBox();
            this.lblNextAction = new Infragistics.Win.Misc.UltraLabel();
            this.lblNextActionValue = new Infragistics.Win.Misc.UltraLabel();
            this.picNextAction = new System.Windows.Forms.PictureBox();
            this.ultraPictureBox1 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.activityColorInfoCTRL1 = new TelsaVio.Client.Win.App.Controls.Activity.ActivityColorInfoCTRL();
            this.grpActivityURs = new Infragistics.Win.Misc.UltraGroupBox();
            this.chkDisplayURs = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cmdConfirmURs = new Infragistics.Win.Misc.UltraButton();
            this.cmdDiscardURs = new Infragistics.Win.Misc.UltraButton();
            this.ultraSplitter1 = new Infragistics.Win.Misc.UltraSplitter();
            this.tabsMain = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl4 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl6 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl5 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl7 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl8 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl9 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.dayOverviewMain = new TelsaVio.Client.Win.App.Controls.Planning.DayOverviewCTRL();
            this.actlistMain = new TelsaVio.Client.Win.App.Controls.Activity.ActivityListViewCTRL();
            this.weekOverviewMain = new TelsaVio.Client.Win.App.Controls.Planning.ScheduleWeekOverviewCTRL();
            this.monthOverviewMain = new TelsaVio.Client.Win.App.Controls.Planning.ScheduleMonthOverviewCTRL();
            this.scheduleMonthSummaryCTRL1 = new welvolor.dalnetix.Client.Win.App.Controls.Planning.ScheduleMonthSummaryCTRL();
            this.panURTop = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedTableLayoutPanelCTRL();
            this.lblReqDateFrom = new Infragistics.Win.Misc.UltraLabel();
            this.dteReqDateFrom = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.lblRequestsStates = new Infragistics.Win.Misc.UltraLabel();
            this.cmbRequestState = new welvolor.dalnetix.Client.Win.Base.Controls.MultiSelectComboCTRL();
            this.btnReqSearch = new Infragistics.Win.Misc.UltraButton();
            this.grdReqList = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.activityURDisplayObjectBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.panReqDiff = new System.Windows.Forms.Panel();
            this.urDiff = new welvolor.dalnetix.Client.Win.App.Controls.UpdateRequestDiffXsltCTRL();
            this.tlpURButons = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedTableLayoutPanelCTRL();
            this.btnURAccept = new Infragistics.Win.Misc.UltraButton();
            this.btnURReject = new Infragistics.Win.Misc.UltraButton();
            this.mapViewer = new welvolor.dalnetix.Client.Win.Base.Controls.MapViewerCTRL();
            this.grdActivityStates = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.rsReportWinDropDownCTRL1 = new dalnetix.Client.Win.Base.Controls.Report.RSReportWinDropDownCTRL();
            this.dashBoardPanelCtrl = new dalnetix.Client.Win.Base.Controls.Report.DashBoardPanelCTRL();
            this.tbmMain = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._Panel2_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._Panel2_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._Panel2_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._Panel2_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.ttManager = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.tabsMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbmMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdReqList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdActivityStates)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.activityURDisplayObjectBindingSource)).BeginInit();
            this.tabsMain.SuspendLayout();
            this.panBody.SuspendLayout();
            this.panDayDetail.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblPlanner
            // 
            this.lblPlanner.Name = "lblPlanner";
            this.lblPlanner.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblPlanner.Text = "Planner";
            this.lblPlanner.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPlanner.Size = new System.Drawing.Size(260, 22);
            // 
            // chkPlannerOwner
            // 
            this.chkPlannerOwner.Name = "chkPlannerOwner";
            this.chkPlannerOwner.Dock = System.Windows.Forms.DockStyle.Top;
            this.chkPlannerOwner.Text = "Planner of";
            this.chkPlannerOwner.Size = new System.Drawing.Size(260, 20);
            this.chkPlannerOwner.CheckedChanged += new System.EventHandler(this.chkPlannerOwner_CheckedChanged);
            // 
            // cmbPlannerOwner
            // 
            this.cmbPlannerOwner.Name = "cmbPlannerOwner";
            this.cmbPlannerOwner.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbPlannerOwner.Size = new System.Drawing.Size(260, 21);
            this.cmbPlannerOwner.Enabled = false;
            this.cmbPlannerOwner.ValueChanged += new System.EventHandler(this.cmbPlannerOwner_ValueChanged);
            this.cmbPlannerOwner.SelectionChanged += new System.EventHandler(this.CmbPlannerOwner_SelectionChanged);
            this.cmbPlannerOwner.EditorButtonClick += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.cmbPlannerOwner_EditorButtonClick);
            // 
            // schMonthViewMain
            // 
            this.schMonthViewMain.Name = "schMonthViewMain";
            this.schMonthViewMain.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // panMonthView
            // 
            this.panMonthView.Name = "panMonthView";
            this.panMonthView.Dock = System.Windows.Forms.DockStyle.Top;
            this.panMonthView.Size = new System.Drawing.Size(260, 290);
            this.panMonthView.Controls.Add(this.schMonthViewMain);
            // 
            // activityToolBar
            // 
            this.activityToolBar.Name = "activityToolBar";
            this.activityToolBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.activityToolBar.Size = new System.Drawing.Size(260, 61);
            // 
            // lblNextAction
            // 
            this.lblNextAction.Name = "lblNextAction";
            this.lblNextAction.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblNextAction.Text = "Next action:";
            // 
            // lblNextActionValue
            // 
            this.lblNextActionValue.Name = "lblNextActionValue";
            this.lblNextActionValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblNextActionValue.Visible = false;
            // 
            // picNextAction
            // 
            this.picNextAction.Name = "picNextAction";
            this.picNextAction.Dock = System.Windows.Forms.DockStyle.Top;
            this.picNextAction.Size = new System.Drawing.Size(48, 48);
            this.picNextAction.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picNextAction.Visible = false;
            // 
            // ultraPictureBox1
            // 
            this.ultraPictureBox1.Name = "ultraPictureBox1";
            this.ultraPictureBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.ultraPictureBox1.Size = new System.Drawing.Size(48, 48);
            this.ultraPictureBox1.Visible = false;
            // 
            // grpNextAction
            // 
            this.grpNextAction.Name = "grpNextAction";
            this.grpNextAction.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpNextAction.Text = "Next action";
            this.grpNextAction.Size = new System.Drawing.Size(260, 110);
            this.grpNextAction.Controls.Add(this.ultraPictureBox1);
            this.grpNextAction.Controls.Add(this.picNextAction);
            this.grpNextAction.Controls.Add(this.lblNextActionValue);
            this.grpNextAction.Controls.Add(this.lblNextAction);
            // 
            // activityColorInfoCTRL1
            // 
            this.activityColorInfoCTRL1.Name = "activityColorInfoCTRL1";
            this.activityColorInfoCTRL1.Dock = System.Windows.Forms.DockStyle.Bottom;
            // 
            // chkDisplayURs
            // 
            this.chkDisplayURs.Name = "chkDisplayURs";
            this.chkDisplayURs.Dock = System.Windows.Forms.DockStyle.Top;
            this.chkDisplayURs.Text = "Display requested changes";
            this.chkDisplayURs.CheckedChanged += new System.EventHandler(this.chkDisplayURs_CheckedChanged);
            // 
            // cmdConfirmURs
            // 
            this.cmdConfirmURs.Name = "cmdConfirmURs";
            this.cmdConfirmURs.Dock = System.Windows.Forms.DockStyle.Left;
            this.cmdConfirmURs.Text = "Confirm";
            this.cmdConfirmURs.Size = new System.Drawing.Size(120, 26);
            this.cmdConfirmURs.Click += new System.EventHandler(this.cmdConfirmURs_Click);
            // 
            // cmdDiscardURs
            // 
            this.cmdDiscardURs.Name = "cmdDiscardURs";
            this.cmdDiscardURs.Dock = System.Windows.Forms.DockStyle.Right;
            this.cmdDiscardURs.Text = "Discard";
            this.cmdDiscardURs.Size = new System.Drawing.Size(120, 26);
            this.cmdDiscardURs.Click += new System.EventHandler(this.cmdDiscardURs_Click);
            // 
            // grpActivityURs
            // 
            this.grpActivityURs.Name = "grpActivityURs";
            this.grpActivityURs.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.grpActivityURs.Text = "Change requests";
            this.grpActivityURs.Size = new System.Drawing.Size(260, 70);
            this.grpActivityURs.Visible = false;
            this.grpActivityURs.Controls.Add(this.cmdDiscardURs);
            this.grpActivityURs.Controls.Add(this.cmdConfirmURs);
            this.grpActivityURs.Controls.Add(this.chkDisplayURs);
            // 
            // panDayDetail
            // 
            this.panDayDetail.Name = "panDayDetail";
            this.panDayDetail.Dock = System.Windows.Forms.DockStyle.Left;
            this.panDayDetail.Size = new System.Drawing.Size(262, 700);
            this.panDayDetail.Controls.Add(this.grpActivityURs);
            this.panDayDetail.Controls.Add(this.activityColorInfoCTRL1);
            this.panDayDetail.Controls.Add(this.grpNextAction);
            this.panDayDetail.Controls.Add(this.activityToolBar);
            this.panDayDetail.Controls.Add(this.panMonthView);
            this.panDayDetail.Controls.Add(this.cmbPlannerOwner);
            this.panDayDetail.Controls.Add(this.chkPlannerOwner);
            this.panDayDetail.Controls.Add(this.lblPlanner);
            this.panDayDetail.Resize += new System.EventHandler(this.panDayDetail_Resize);
            // 
            // ultraSplitter1
            // 
            this.ultraSplitter1.Name = "ultraSplitter1";
            this.ultraSplitter1.Dock = System.Windows.Forms.DockStyle.Left;
            this.ultraSplitter1.Size = new System.Drawing.Size(6, 700);
            // 
            // dayOverviewMain
            // 
            this.dayOverviewMain.Name = "dayOverviewMain";
            this.dayOverviewMain.Dock = System.Windows.Forms.DockStyle.Top;
            this.dayOverviewMain.Size = new System.Drawing.Size(900, 120);
            // 
            // actlistMain
            // 
            this.actlistMain.Name = "actlistMain";
            this.actlistMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTabPageControl1.Controls.Add(this.actlistMain);
            this.ultraTabPageControl1.Controls.Add(this.dayOverviewMain);
            // 
            // weekOverviewMain
            // 
            this.weekOverviewMain.Name = "weekOverviewMain";
            this.weekOverviewMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTabPageControl3.Controls.Add(this.weekOverviewMain);
            // 
            // monthOverviewMain
            // 
            this.monthOverviewMain.Name = "monthOverviewMain";
            this.monthOverviewMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTabPageControl4.Controls.Add(this.monthOverviewMain);
            // 
            // scheduleMonthSummaryCTRL1
            // 
            this.scheduleMonthSummaryCTRL1.Name = "scheduleMonthSummaryCTRL1";
            this.scheduleMonthSummaryCTRL1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTabPageControl6.Controls.Add(this.scheduleMonthSummaryCTRL1);
            // 
            // panURTop
            // 
            this.panURTop.Name = "panURTop";
            this.panURTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panURTop.Size = new System.Drawing.Size(900, 32);
            this.panURTop.ColumnCount = 5;
            this.panURTop.Controls.Add(this.lblReqDateFrom, 0, 0);
            this.panURTop.Controls.Add(this.dteReqDateFrom, 1, 0);
            this.panURTop.Controls.Add(this.lblRequestsStates, 2, 0);
            this.panURTop.Controls.Add(this.cmbRequestState, 3, 0);
            this.panURTop.Controls.Add(this.btnReqSearch, 4, 0);
            this.lblReqDateFrom.Name = "lblReqDateFrom";
            this.lblReqDateFrom.Text = "Date from:";
            this.dteReqDateFrom.Name = "dteReqDateFrom";
            this.lblRequestsStates.Name = "lblRequestsStates";
            this.lblRequestsStates.Text = "States:";
            this.cmbRequestState.Name = "cmbRequestState";
            this.btnReqSearch.Name = "btnReqSearch";
            this.btnReqSearch.Text = "Search";
            this.btnReqSearch.Click += new System.EventHandler(this.btnReqSearch_Click);
            // 
            // grdReqList
            // 
            this.grdReqList.Name = "grdReqList";
            this.grdReqList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdReqList.DataSource = this.activityURDisplayObjectBindingSource;
            this.grdReqList.AfterRowActivate += new System.EventHandler(this.grdReqList_AfterRowActivate);
            this.grdReqList.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.grdReqList_AfterSelectChange);
            this.grdReqList.DoubleClick += new System.EventHandler(this.grdReqList_DoubleClick);
            // 
            // activityURDisplayObjectBindingSource
            // 
            this.activityURDisplayObjectBindingSource.DataSource = typeof(welvolor.dalnetix.Core.Objects.ActivityURDisplayObject);
            // 
            // tlpURButons
            // 
            this.tlpURButons.Name = "tlpURButons";
            this.tlpURButons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tlpURButons.Size = new System.Drawing.Size(900, 32);
            this.tlpURButons.ColumnCount = 2;
            this.tlpURButons.Controls.Add(this.btnURAccept, 0, 0);
            this.tlpURButons.Controls.Add(this.btnURReject, 1, 0);
            this.btnURAccept.Name = "btnURAccept";
            this.btnURAccept.Text = "Accept";
            this.btnURReject.Name = "btnURReject";
            this.btnURReject.Text = "Reject";
            this.btnURAccept.Click += new System.EventHandler(this.btnURAccept_Click);
            this.btnURReject.Click += new System.EventHandler(this.btnURReject_Click);
            // 
            // urDiff
            // 
            this.urDiff.Name = "urDiff";
            this.urDiff.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // panReqDiff
            // 
            this.panReqDiff.Name = "panReqDiff";
            this.panReqDiff.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panReqDiff.Size = new System.Drawing.Size(900, 250);
            this.panReqDiff.Controls.Add(this.urDiff);
            this.panReqDiff.Controls.Add(this.tlpURButons);
            this.ultraTabPageControl5.Controls.Add(this.grdReqList);
            this.ultraTabPageControl5.Controls.Add(this.panReqDiff);
            this.ultraTabPageControl5.Controls.Add(this.panURTop);
            // 
            // mapViewer
            // 
            this.mapViewer.Name = "mapViewer";
            this.mapViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTabPageControl7.Controls.Add(this.mapViewer);
            // 
            // grdActivityStates
            // 
            this.grdActivityStates.Name = "grdActivityStates";
            this.grdActivityStates.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdActivityStates.DoubleClick += new System.EventHandler(this.grdActivityStates_DoubleClick);
            this.ultraTabPageControl8.Controls.Add(this.grdActivityStates);
            // 
            // rsReportWinDropDownCTRL1
            // 
            this.rsReportWinDropDownCTRL1.Name = "rsReportWinDropDownCTRL1";
            this.rsReportWinDropDownCTRL1.Dock = System.Windows.Forms.DockStyle.Top;
            // 
            // dashBoardPanelCtrl
            // 
            this.dashBoardPanelCtrl.Name = "dashBoardPanelCtrl";
            this.dashBoardPanelCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTabPageControl9.Controls.Add(this.dashBoardPanelCtrl);
            this.ultraTabPageControl9.Controls.Add(this.rsReportWinDropDownCTRL1);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";
            this.ultraTabPageControl4.Name = "ultraTabPageControl4";
            this.ultraTabPageControl6.Name = "ultraTabPageControl6";
            this.ultraTabPageControl5.Name = "ultraTabPageControl5";
            this.ultraTabPageControl7.Name = "ultraTabPageControl7";
            this.ultraTabPageControl8.Name = "ultraTabPageControl8";
            this.ultraTabPageControl9.Name = "ultraTabPageControl9";
            // 
            // tabsMain
            // 
            this.tabsMain.Controls.Add(this.ultraTabSharedControlsPage1);
            this.tabsMain.Controls.Add(this.ultraTabPageControl1);
            this.tabsMain.Controls.Add(this.ultraTabPageControl3);
            this.tabsMain.Controls.Add(this.ultraTabPageControl4);
            this.tabsMain.Controls.Add(this.ultraTabPageControl6);
            this.tabsMain.Controls.Add(this.ultraTabPageControl5);
            this.tabsMain.Controls.Add(this.ultraTabPageControl7);
            this.tabsMain.Controls.Add(this.ultraTabPageControl8);
            this.tabsMain.Controls.Add(this.ultraTabPageControl9);
            this.tabsMain.Name = "tabsMain";
            this.tabsMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabsMain.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            ultraTab1.Key = "tabDayOverview";
            ultraTab1.TabPage = this.ultraTabPageControl1;
            ultraTab1.Text = "Day overview";
            ultraTab2.Key = "tabWeekView";
            ultraTab2.TabPage = this.ultraTabPageControl3;
            ultraTab2.Text = "Week";
            ultraTab3.Key = "tabMonthView";
            ultraTab3.TabPage = this.ultraTabPageControl4;
            ultraTab3.Text = "Month";
            ultraTab4.Key = "tabMonthSummary";
            ultraTab4.TabPage = this.ultraTabPageControl6;
            ultraTab4.Text = "Month summary";
            ultraTab5.Key = "tabChangeRequests";
            ultraTab5.TabPage = this.ultraTabPageControl5;
            ultraTab5.Text = "Change requests";
            ultraTab6.Key = "tabMap";
            ultraTab6.TabPage = this.ultraTabPageControl7;
            ultraTab6.Text = "Map";
            ultraTab7.Key = "tabActivityStates";
            ultraTab7.TabPage = this.ultraTabPageControl8;
            ultraTab7.Text = "Activity states";
            ultraTab8.Key = "tabDashboard";
            ultraTab8.TabPage = this.ultraTabPageControl9;
            ultraTab8.Text = "Dashboard";
            this.tabsMain.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {ultraTab1, ultraTab2, ultraTab3, ultraTab4, ultraTab5, ultraTab6, ultraTab7, ultraTab8});
            // 
            // panBody
            // 
            this.panBody.Name = "panBody";
            this.panBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panBody.Controls.Add(this.tabsMain);
            this.panBody.Controls.Add(this.ultraSplitter1);
            this.panBody.Controls.Add(this.panDayDetail);
            // 
            // tbmMain
            // 
            this.tbmMain.DockWithinContainer = this;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.Text = "Main Toolbar";
            ultraToolbar2.DockedColumn = 1;
            ultraToolbar2.DockedRow = 0;
            ultraToolbar2.Text = "Settings";
            ultraToolbar3.DockedColumn = 0;
            ultraToolbar3.DockedRow = 1;
            ultraToolbar3.Text = "Contracts";
            this.tbmMain.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] { ultraToolbar1, ultraToolbar2, ultraToolbar3 });
            this.tbmMain.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.tbmMain_ToolClick);
            this.tbmMain.ToolbarModified += new Infragistics.Win.UltraWinToolbars.ToolbarModifiedEventHandler(this.tbmMain_ToolbarModified);
            // 
            // _Panel2_Toolbars_Dock_Area_Left
            // 
            this._Panel2_Toolbars_Dock_Area_Left.Name = "_Panel2_Toolbars_Dock_Area_Left";
            this._Panel2_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._Panel2_Toolbars_Dock_Area_Left.ToolbarsManager = this.tbmMain;
            // 
            // _Panel2_Toolbars_Dock_Area_Right
            // 
            this._Panel2_Toolbars_Dock_Area_Right.Name = "_Panel2_Toolbars_Dock_Area_Right";
            this._Panel2_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._Panel2_Toolbars_Dock_Area_Right.ToolbarsManager = this.tbmMain;
            // 
            // _Panel2_Toolbars_Dock_Area_Top
            // 
            this._Panel2_Toolbars_Dock_Area_Top.Name = "_Panel2_Toolbars_Dock_Area_Top";
            this._Panel2_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._Panel2_Toolbars_Dock_Area_Top.ToolbarsManager = this.tbmMain;
            // 
            // _Panel2_Toolbars_Dock_Area_Bottom
            // 
            this._Panel2_Toolbars_Dock_Area_Bottom.Name = "_Panel2_Toolbars_Dock_Area_Bottom";
            this._Panel2_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._Panel2_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.tbmMain;
            // 
            // PlannerFRM
            // 
            this.ClientSize = new System.Drawing.Size(1200, 760);
            this.Controls.Add(this.panBody);
            this.Controls.Add(this._Panel2_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._Panel2_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._Panel2_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._Panel2_Toolbars_Dock_Area_Top);
            this.Name = "PlannerFRM";
            this.Text = "Planner";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.PlannerFRM_Closing);
            ((System.ComponentModel.ISupportInitialize)(this.activityURDisplayObjectBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdActivityStates)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdReqList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbmMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabsMain)).EndInit();
            this.panDayDetail.ResumeLayout(false);
            this.panBody.ResumeLayout(false);
            this.tabsMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
