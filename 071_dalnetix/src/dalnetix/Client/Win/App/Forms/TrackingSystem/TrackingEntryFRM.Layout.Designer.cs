namespace dalnetix.Client.Win.App.Forms.TrackingSystem
{
    public partial class TrackingEntryFRM : TelsaVio.Client.Win.Base.Services.AppBaseForm
    {

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TrackingEntryFRM));
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab5 = new Infragistics.Win.UltraWinTabControl.UltraTab(true);
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab6 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab7 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab8 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.grdData = new welvolor.dalnetix.Client.Win.App.Controls.MultiSortGrid();
            this.ultraCalcManager1 = new Infragistics.Win.UltraWinCalcManager.UltraCalcManager(this.components);
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.trackingStatisticsControlsCTRL1 = new dalnetix.Client.Win.App.Controls.Tracking.TrackingStatisticsControlsCTRL();
            this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.trackingBalanceCTRL1 = new dalnetix.Client.Win.App.Controls.Tracking.TrackingBalanceCTRL();
            this.ultraTabPageControl4 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.carInfoCTRL1 = new dalnetix.Client.Win.App.Controls.Tracking.CarInfoCTRL();
            this.ultraTabPageControl5 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.carProfilesListerView = new welvolor.dalnetix.Client.Win.App.Controls.Profiles.UserProfilesListerViewCTRL();
            this.ultraTabPageControl6 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.userCarPeriodProfListView = new welvolor.dalnetix.Client.Win.App.Controls.Profiles.UserProfilesListerViewCTRL();
            this.lstPeriodType = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.panBasic = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(components);
            this.cmdReviewDiary = new Infragistics.Win.Misc.UltraButton();
            this.cmdCloseDiary = new Infragistics.Win.Misc.UltraButton();
            this.txtPeriodStatus = new Infragistics.Win.Misc.UltraLabel();
            this.txtPeriodInfo = new Infragistics.Win.Misc.UltraLabel();
            this.cboPeriod = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.cboCar = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblBannerSearchTM = new Infragistics.Win.Misc.UltraLabel();
            this.picBoxBasic = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.lstPeriod = new System.Windows.Forms.ComboBox();
            this.panelData = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(components);
            this.ultraTabControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this._panelData_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.tbmData = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._panelData_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._panelData_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._panelData_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.ultraTabPageControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraCalcManager1)).BeginInit();
            this.ultraTabPageControl2.SuspendLayout();
            this.ultraTabPageControl3.SuspendLayout();
            this.ultraTabPageControl4.SuspendLayout();
            this.ultraTabPageControl5.SuspendLayout();
            this.ultraTabPageControl6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lstPeriodType)).BeginInit();
            this.panBasic.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboPeriod)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboCar)).BeginInit();
            this.panelData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).BeginInit();
            this.ultraTabControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbmData)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.AutoScroll = true;
            this.ultraTabPageControl1.Controls.Add(this.grdData);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(1, 23);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(1196, 367);
            // 
            // grdData
            // 
            this.grdData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.grdData.CalcManager = this.ultraCalcManager1;
            this.grdData.Cursor = System.Windows.Forms.Cursors.Hand;
            this.grdData.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            this.grdData.DisplayLayout.FilterDropDownButtonImageActive = ((System.Drawing.Image)(resources.GetObject("grdData.DisplayLayout.FilterDropDownButtonImageActive")));
            this.grdData.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.Yes;
            this.grdData.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.grdData.DisplayLayout.Override.AllowRowSummaries = Infragistics.Win.UltraWinGrid.AllowRowSummaries.False;
            this.grdData.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
            this.grdData.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
            this.grdData.DisplayLayout.Override.SummaryDisplayArea = Infragistics.Win.UltraWinGrid.SummaryDisplayAreas.Bottom;
            this.grdData.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.grdData.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.grdData.DisplayLayout.UseFixedHeaders = true;
            this.grdData.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grdData.HeaderTooltipMessage = null;
            this.grdData.Location = new System.Drawing.Point(-1, 0);
            this.grdData.Name = "grdData";
            this.grdData.Size = new System.Drawing.Size(1197, 367);
            this.grdData.TabIndex = 0;
            this.grdData.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grdData_AfterCellUpdate);
            this.grdData.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grdData_InitializeRow);
            this.grdData.AfterRowActivate += new System.EventHandler(this.grdData_AfterRowActivate);
            this.grdData.CellListSelect += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grdData_CellListSelect);
            this.grdData.AfterCellListCloseUp += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grdData_AfterCellListCloseUp);
            this.grdData.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.grdData_AfterSelectChange);
            this.grdData.Error += new Infragistics.Win.UltraWinGrid.ErrorEventHandler(this.grdData_Error);
            this.grdData.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.grdData_KeyPress);
            // 
            // ultraCalcManager1
            // 
            this.ultraCalcManager1.CalcFrequency = Infragistics.Win.UltraWinCalcManager.CalcFrequency.Synchronous;
            this.ultraCalcManager1.ContainingControl = this;
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.AutoScroll = true;
            this.ultraTabPageControl2.Controls.Add(this.trackingStatisticsControlsCTRL1);
            this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(1196, 367);
            // 
            // trackingStatisticsControlsCTRL1
            // 
            this.trackingStatisticsControlsCTRL1.AutoScroll = true;
            this.trackingStatisticsControlsCTRL1.AutoSize = true;
            this.trackingStatisticsControlsCTRL1.CalcManager = null;
            this.trackingStatisticsControlsCTRL1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trackingStatisticsControlsCTRL1.Fields = null;
            this.trackingStatisticsControlsCTRL1.IGStyleSetName = "";
            this.trackingStatisticsControlsCTRL1.Location = new System.Drawing.Point(0, 0);
            this.trackingStatisticsControlsCTRL1.Name = "trackingStatisticsControlsCTRL1";
            this.trackingStatisticsControlsCTRL1.Size = new System.Drawing.Size(1196, 367);
            this.trackingStatisticsControlsCTRL1.TabIndex = 0;
            // 
            // ultraTabPageControl3
            // 
            this.ultraTabPageControl3.Controls.Add(this.trackingBalanceCTRL1);
            this.ultraTabPageControl3.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";
            this.ultraTabPageControl3.Size = new System.Drawing.Size(1196, 367);
            // 
            // trackingBalanceCTRL1
            // 
            this.trackingBalanceCTRL1.AutoScroll = true;
            this.trackingBalanceCTRL1.AutoSize = true;
            this.trackingBalanceCTRL1.ChangeUser = null;
            this.trackingBalanceCTRL1.Diary = null;
            this.trackingBalanceCTRL1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trackingBalanceCTRL1.EnableENDTANKVOLUME = true;
            this.trackingBalanceCTRL1.EnableKMBONUS = true;
            this.trackingBalanceCTRL1.EnableSTARTKM = true;
            this.trackingBalanceCTRL1.EnableSTARTTANKVOLUME = true;
            this.trackingBalanceCTRL1.IGStyleSetName = "";
            this.trackingBalanceCTRL1.Location = new System.Drawing.Point(0, 0);
            this.trackingBalanceCTRL1.Name = "trackingBalanceCTRL1";
            this.trackingBalanceCTRL1.Size = new System.Drawing.Size(1196, 367);
            this.trackingBalanceCTRL1.TabIndex = 0;
            // 
            // ultraTabPageControl4
            // 
            this.ultraTabPageControl4.Controls.Add(this.carInfoCTRL1);
            this.ultraTabPageControl4.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl4.Name = "ultraTabPageControl4";
            this.ultraTabPageControl4.Size = new System.Drawing.Size(1196, 367);
            // 
            // carInfoCTRL1
            // 
            this.carInfoCTRL1.AutoScroll = true;
            this.carInfoCTRL1.AutoSize = true;
            this.carInfoCTRL1.Car = null;
            this.carInfoCTRL1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.carInfoCTRL1.IGStyleSetName = "";
            this.carInfoCTRL1.Location = new System.Drawing.Point(0, 0);
            this.carInfoCTRL1.Name = "carInfoCTRL1";
            this.carInfoCTRL1.Size = new System.Drawing.Size(1196, 367);
            this.carInfoCTRL1.TabIndex = 0;
            // 
            // ultraTabPageControl5
            // 
            this.ultraTabPageControl5.Controls.Add(this.carProfilesListerView);
            this.ultraTabPageControl5.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl5.Name = "ultraTabPageControl5";
            this.ultraTabPageControl5.Size = new System.Drawing.Size(1196, 367);
            // 
            // carProfilesListerView
            // 
            this.carProfilesListerView.Car = null;
            this.carProfilesListerView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.carProfilesListerView.GroupType = welvolor.dalnetix.Core.Values.UserProfileGroupTypeVO.GroupTypeEnum.Car;
            this.carProfilesListerView.IGStyleSetName = "";
            this.carProfilesListerView.Location = new System.Drawing.Point(0, 0);
            this.carProfilesListerView.Name = "carProfilesListerView";
            this.carProfilesListerView.Period = null;
            this.carProfilesListerView.Size = new System.Drawing.Size(1196, 367);
            this.carProfilesListerView.TabIndex = 0;
            this.carProfilesListerView.upItemsForDetail = null;
            this.carProfilesListerView.UPRights = null;
            this.carProfilesListerView.UPValues = null;
            this.carProfilesListerView.User = null;
            // 
            // ultraTabPageControl6
            // 
            this.ultraTabPageControl6.Controls.Add(this.userCarPeriodProfListView);
            this.ultraTabPageControl6.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl6.Name = "ultraTabPageControl6";
            this.ultraTabPageControl6.Size = new System.Drawing.Size(1196, 367);
            // 
            // userCarPeriodProfListView
            // 
            this.userCarPeriodProfListView.Car = null;
            this.userCarPeriodProfListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.userCarPeriodProfListView.GroupType = welvolor.dalnetix.Core.Values.UserProfileGroupTypeVO.GroupTypeEnum.Car;
            this.userCarPeriodProfListView.IGStyleSetName = "";
            this.userCarPeriodProfListView.Location = new System.Drawing.Point(0, 0);
            this.userCarPeriodProfListView.Name = "userCarPeriodProfListView";
            this.userCarPeriodProfListView.Period = null;
            this.userCarPeriodProfListView.Size = new System.Drawing.Size(1196, 367);
            this.userCarPeriodProfListView.TabIndex = 1;
            this.userCarPeriodProfListView.upItemsForDetail = null;
            this.userCarPeriodProfListView.UPRights = null;
            this.userCarPeriodProfListView.UPValues = null;
            this.userCarPeriodProfListView.User = null;
            // 
            // lstPeriodType
            // 
            appearance27.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.lstPeriodType.Appearance = appearance27;
            this.lstPeriodType.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.lstPeriodType.Enabled = false;
            this.lstPeriodType.Location = new System.Drawing.Point(255, 36);
            this.lstPeriodType.Name = "lstPeriodType";
            this.lstPeriodType.Size = new System.Drawing.Size(78, 21);
            this.lstPeriodType.TabIndex = 7;
            this.lstPeriodType.Text = "Cyklus";
            // 
            // panBasic
            // 
            this.panBasic.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panBasic.Controls.Add(this.cmdReviewDiary);
            this.panBasic.Controls.Add(this.cmdCloseDiary);
            this.panBasic.Controls.Add(this.txtPeriodStatus);
            this.panBasic.Controls.Add(this.txtPeriodInfo);
            this.panBasic.Controls.Add(this.cboPeriod);
            this.panBasic.Controls.Add(this.cboCar);
            this.panBasic.Controls.Add(this.lblBannerSearchTM);
            this.panBasic.Controls.Add(this.picBoxBasic);
            this.panBasic.Dock = System.Windows.Forms.DockStyle.Top;
            this.panBasic.Location = new System.Drawing.Point(0, 0);
            this.panBasic.Name = "panBasic";
            this.panBasic.Size = new System.Drawing.Size(1200, 84);
            this.panBasic.TabIndex = 0;
            // 
            // cmdReviewDiary
            // 
            this.cmdReviewDiary.Location = new System.Drawing.Point(940, 12);
            this.cmdReviewDiary.Name = "cmdReviewDiary";
            this.cmdReviewDiary.Size = new System.Drawing.Size(135, 23);
            this.cmdReviewDiary.TabIndex = 42;
            this.cmdReviewDiary.Text = "Review";
            this.cmdReviewDiary.Click += new System.EventHandler(this.cmdReviewDiary_Click);
            // 
            // cmdCloseDiary
            // 
            this.cmdCloseDiary.Location = new System.Drawing.Point(940, 42);
            this.cmdCloseDiary.Name = "cmdCloseDiary";
            this.cmdCloseDiary.Size = new System.Drawing.Size(135, 23);
            this.cmdCloseDiary.TabIndex = 42;
            this.cmdCloseDiary.Text = "Close";
            this.cmdCloseDiary.Click += new System.EventHandler(this.cmdCloseDiary_Click);
            // 
            // txtPeriodStatus
            // 
            appearance25.BackColor = System.Drawing.Color.Transparent;
            this.txtPeriodStatus.Appearance = appearance25;
            this.txtPeriodStatus.AutoSize = true;
            this.txtPeriodStatus.Location = new System.Drawing.Point(597, 19);
            this.txtPeriodStatus.Name = "txtPeriodStatus";
            this.txtPeriodStatus.Size = new System.Drawing.Size(53, 15);
            this.txtPeriodStatus.TabIndex = 40;
            this.txtPeriodStatus.Text = "{status}";
            // 
            // txtPeriodInfo
            // 
            appearance24.BackColor = System.Drawing.Color.Transparent;
            this.txtPeriodInfo.Appearance = appearance24;
            this.txtPeriodInfo.AutoSize = true;
            this.txtPeriodInfo.Location = new System.Drawing.Point(597, 46);
            this.txtPeriodInfo.Name = "txtPeriodInfo";
            this.txtPeriodInfo.Size = new System.Drawing.Size(66, 15);
            this.txtPeriodInfo.TabIndex = 36;
            this.txtPeriodInfo.Text = "Period Info";
            // 
            // cboPeriod
            // 
            this.cboPeriod.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.cboPeriod.HideSelection = false;
            this.cboPeriod.Location = new System.Drawing.Point(345, 12);
            this.cboPeriod.Name = "cboPeriod";
            this.cboPeriod.Size = new System.Drawing.Size(232, 22);
            this.cboPeriod.TabIndex = 33;
            // 
            // cboCar
            // 
            this.cboCar.DropDownListWidth = 400;
            this.cboCar.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.cboCar.HideSelection = false;
            this.cboCar.Location = new System.Drawing.Point(345, 42);
            this.cboCar.Name = "cboCar";
            this.cboCar.Size = new System.Drawing.Size(232, 22);
            this.cboCar.TabIndex = 32;
            // 
            // lblBannerSearchTM
            // 
            appearance4.BackColor = System.Drawing.Color.Transparent;
            appearance4.FontData.SizeInPoints = 14F;
            appearance4.FontData.Name = "Arial";
            this.lblBannerSearchTM.Appearance = appearance4;
            this.lblBannerSearchTM.Location = new System.Drawing.Point(73, 32);
            this.lblBannerSearchTM.Name = "lblBannerSearchTM";
            this.lblBannerSearchTM.Size = new System.Drawing.Size(125, 48);
            this.lblBannerSearchTM.TabIndex = 13;
            this.lblBannerSearchTM.Text = "Driver\'s Log";
            // 
            // picBoxBasic
            // 
            this.picBoxBasic.AutoSize = true;
            this.picBoxBasic.BackColor = System.Drawing.Color.Transparent;
            this.picBoxBasic.BorderShadowColor = System.Drawing.Color.Empty;
            this.picBoxBasic.Image = resources.GetObject("picBoxBasic.Image");
            this.picBoxBasic.Location = new System.Drawing.Point(20, 20);
            this.picBoxBasic.Name = "picBoxBasic";
            this.picBoxBasic.Size = new System.Drawing.Size(91, 70);
            this.picBoxBasic.TabIndex = 31;
            // 
            // lstPeriod
            // 
            this.lstPeriod.Location = new System.Drawing.Point(0, 0);
            this.lstPeriod.Name = "lstPeriod";
            this.lstPeriod.Size = new System.Drawing.Size(121, 21);
            this.lstPeriod.TabIndex = 0;
            // 
            // panelData
            // 
            this.panelData.Controls.Add(this.ultraTabControl1);
            this.panelData.Controls.Add(this._panelData_Toolbars_Dock_Area_Left);
            this.panelData.Controls.Add(this._panelData_Toolbars_Dock_Area_Right);
            this.panelData.Controls.Add(this._panelData_Toolbars_Dock_Area_Top);
            this.panelData.Controls.Add(this._panelData_Toolbars_Dock_Area_Bottom);
            this.panelData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelData.Location = new System.Drawing.Point(0, 84);
            this.panelData.Name = "panelData";
            this.panelData.Size = new System.Drawing.Size(1200, 393);
            this.panelData.TabIndex = 1;
            // 
            // ultraTabControl1
            // 
            this.ultraTabControl1.Controls.Add(this.ultraTabSharedControlsPage1);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl1);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl2);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl3);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl4);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl5);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl6);
            this.ultraTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTabControl1.Location = new System.Drawing.Point(0, 0);
            this.ultraTabControl1.Name = "ultraTabControl1";
            this.ultraTabControl1.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.ultraTabControl1.Size = new System.Drawing.Size(1200, 393);
            this.ultraTabControl1.TabIndex = 0;
            ultraTab5.Key = "Entries";
            ultraTab5.TabPage = this.ultraTabPageControl1;
            ultraTab5.Text = "Entries";
            ultraTab6.Key = "Statistics";
            ultraTab6.TabPage = this.ultraTabPageControl2;
            ultraTab6.Text = "Statistics";
            ultraTab7.Key = "TrackingBalance";
            ultraTab7.TabPage = this.ultraTabPageControl3;
            ultraTab7.Text = "Tracking Balance";
            ultraTab8.Key = "CarInfo";
            ultraTab8.TabPage = this.ultraTabPageControl4;
            ultraTab8.Text = "Car Info";
            ultraTab1.Key = "CarProfiles";
            ultraTab1.TabPage = this.ultraTabPageControl5;
            ultraTab1.Text = "Car profiles";
            ultraTab4.Key = "CarUserPeriodProfiles";
            ultraTab4.TabPage = this.ultraTabPageControl6;
            ultraTab4.Text = "CarUserPeriod profiles";
            this.ultraTabControl1.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab5,
            ultraTab6,
            ultraTab7,
            ultraTab8,
            ultraTab1,
            ultraTab4});
            this.ultraTabControl1.ActiveTabChanged += new Infragistics.Win.UltraWinTabControl.ActiveTabChangedEventHandler(this.ultraTabControl1_ActiveTabChanged);
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(1196, 367);
            // 
            // _panelData_Toolbars_Dock_Area_Left
            // 
            this._panelData_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._panelData_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._panelData_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._panelData_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._panelData_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 0);
            this._panelData_Toolbars_Dock_Area_Left.Name = "_panelData_Toolbars_Dock_Area_Left";
            this._panelData_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 393);
            this._panelData_Toolbars_Dock_Area_Left.ToolbarsManager = this.tbmData;
            // 
            // tbmData
            // 
            this.tbmData.DesignerFlags = 1;
            this.tbmData.DockWithinContainer = this.panelData;
            this.tbmData.ImageSizeSmall = new System.Drawing.Size(24, 24);
            this.tbmData.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            this.tbmData.ToolbarSettings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            this.tbmData.ToolbarSettings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            this.tbmData.ToolbarSettings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            this.tbmData.ToolbarSettings.AllowDockTop = Infragistics.Win.DefaultableBoolean.False;
            this.tbmData.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            this.tbmData.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            this.tbmData.ToolbarSettings.CaptionPlacement = Infragistics.Win.TextPlacement.Above;
            this.tbmData.ToolbarSettings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            this.tbmData.ToolbarModified += new Infragistics.Win.UltraWinToolbars.ToolbarModifiedEventHandler(this.tbmData_ToolbarModified);
            this.tbmData.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.tbmData_ToolClick);
            // 
            // _panelData_Toolbars_Dock_Area_Right
            // 
            this._panelData_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._panelData_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._panelData_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._panelData_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._panelData_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(1200, 0);
            this._panelData_Toolbars_Dock_Area_Right.Name = "_panelData_Toolbars_Dock_Area_Right";
            this._panelData_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 393);
            this._panelData_Toolbars_Dock_Area_Right.ToolbarsManager = this.tbmData;
            // 
            // _panelData_Toolbars_Dock_Area_Top
            // 
            this._panelData_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._panelData_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._panelData_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._panelData_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._panelData_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._panelData_Toolbars_Dock_Area_Top.Name = "_panelData_Toolbars_Dock_Area_Top";
            this._panelData_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(1200, 0);
            this._panelData_Toolbars_Dock_Area_Top.ToolbarsManager = this.tbmData;
            // 
            // _panelData_Toolbars_Dock_Area_Bottom
            // 
            this._panelData_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._panelData_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._panelData_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._panelData_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._panelData_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 393);
            this._panelData_Toolbars_Dock_Area_Bottom.Name = "_panelData_Toolbars_Dock_Area_Bottom";
            this._panelData_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(1200, 0);
            this._panelData_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.tbmData;
            // 
            // TrackingEntryFRM
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1200, 477);
            this.Controls.Add(this.panelData);
            this.Controls.Add(this.panBasic);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "TrackingEntryFRM";
            this.ShowInTaskbar = false;
            this.Text = "Tracking Entry";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.TrackingEntryFRM_FormClosed);
            this.ultraTabPageControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraCalcManager1)).EndInit();
            this.ultraTabPageControl2.ResumeLayout(false);
            this.ultraTabPageControl2.PerformLayout();
            this.ultraTabPageControl3.ResumeLayout(false);
            this.ultraTabPageControl3.PerformLayout();
            this.ultraTabPageControl4.ResumeLayout(false);
            this.ultraTabPageControl4.PerformLayout();
            this.ultraTabPageControl5.ResumeLayout(false);
            this.ultraTabPageControl6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lstPeriodType)).EndInit();
            this.panBasic.ResumeLayout(false);
            this.panBasic.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboPeriod)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboCar)).EndInit();
            this.panelData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).EndInit();
            this.ultraTabControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tbmData)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
