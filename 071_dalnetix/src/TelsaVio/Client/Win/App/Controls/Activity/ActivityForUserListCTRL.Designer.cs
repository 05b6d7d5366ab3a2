namespace TelsaVio.Client.Win.App.Controls.Activity;

partial class ActivityForUserListCTRL
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("tbMain");
        Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("", -1);
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cType", 0);
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cDetail", 1);
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cInfo", 2);
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cDistrict", 3);
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn5 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cTimeStart", 4);
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn6 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cTimeEnd", 5);
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn7 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cActivityId", 6);
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn8 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cDistrictId", 7);
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn9 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cDate", 8);
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn10 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cObj", 9);
        Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
        Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton dateButton1 = new Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton();
        Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton dateButton2 = new Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton();
        var stdQnrResultVO1 = new TelsaVio.Core.Values.StdQnrResultVO();
        TelsaVio.Core.Objects.StdQnrResultBO stdQnrResultBO1 = new TelsaVio.Core.Objects.StdQnrResultBO();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivityForUserListCTRL));
        TelsaVio.Core.Values.NoteVO noteVO1 = new TelsaVio.Core.Values.NoteVO();
        tbmMain = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(components);
        _PersonDetail1FRM_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
        _PersonDetail1FRM_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
        _PersonDetail1FRM_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
        _PersonDetail1FRM_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
        ilstMain = new System.Windows.Forms.ImageList(components);
        gridCounterCTRL1 = new welvolor.dalnetix.Client.Win.App.Controls.GridCounterCTRL();
        grdActivities = new Infragistics.Win.UltraWinGrid.UltraGrid();
        grpFindControls = new Infragistics.Win.Misc.UltraGroupBox();
        flpSearch = new System.Windows.Forms.FlowLayoutPanel();
        lblFrom = new Infragistics.Win.Misc.UltraLabel();
        dtFrom = new Infragistics.Win.UltraWinSchedule.UltraCalendarCombo();
        lblTo = new Infragistics.Win.Misc.UltraLabel();
        dtTo = new Infragistics.Win.UltraWinSchedule.UltraCalendarCombo();
        lblActivityType = new Infragistics.Win.Misc.UltraLabel();
        cmbActivityTypes = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
        btnRun = new Infragistics.Win.Misc.UltraButton();
        actRepSummary = new ActRep.ActivityReportSummaryCTRL();
        splitDetail = new System.Windows.Forms.Splitter();
        ((System.ComponentModel.ISupportInitialize)tbmMain).BeginInit();
        ((System.ComponentModel.ISupportInitialize)grdActivities).BeginInit();
        ((System.ComponentModel.ISupportInitialize)grpFindControls).BeginInit();
        grpFindControls.SuspendLayout();
        flpSearch.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)dtFrom).BeginInit();
        ((System.ComponentModel.ISupportInitialize)dtTo).BeginInit();
        ((System.ComponentModel.ISupportInitialize)cmbActivityTypes).BeginInit();
        SuspendLayout();
        // 
        // tbmMain
        // 
        tbmMain.DesignerFlags = 1;
        tbmMain.DockWithinContainer = this;
        tbmMain.ImageSizeSmall = new System.Drawing.Size(24, 24);
        tbmMain.LockToolbars = true;
        tbmMain.MdiMergeable = false;
        tbmMain.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
        tbmMain.ShowFullMenusDelay = 500;
        tbmMain.ShowQuickCustomizeButton = false;
        ultraToolbar1.DockedColumn = 0;
        ultraToolbar1.DockedRow = 0;
        ultraToolbar1.Text = "Main Toolbar";
        tbmMain.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] { ultraToolbar1 });
        tbmMain.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
        tbmMain.ToolbarSettings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
        tbmMain.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
        tbmMain.ToolClick += tbmMain_ToolClick;
        tbmMain.ToolbarModified += tbmMain_ToolbarModified;
        // 
        // _PersonDetail1FRM_Toolbars_Dock_Area_Top
        // 
        _PersonDetail1FRM_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
        _PersonDetail1FRM_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
        _PersonDetail1FRM_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
        _PersonDetail1FRM_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
        _PersonDetail1FRM_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
        _PersonDetail1FRM_Toolbars_Dock_Area_Top.Name = "_PersonDetail1FRM_Toolbars_Dock_Area_Top";
        _PersonDetail1FRM_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(800, 17);
        _PersonDetail1FRM_Toolbars_Dock_Area_Top.ToolbarsManager = tbmMain;
        // 
        // _PersonDetail1FRM_Toolbars_Dock_Area_Bottom
        // 
        _PersonDetail1FRM_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
        _PersonDetail1FRM_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
        _PersonDetail1FRM_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
        _PersonDetail1FRM_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
        _PersonDetail1FRM_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 389);
        _PersonDetail1FRM_Toolbars_Dock_Area_Bottom.Name = "_PersonDetail1FRM_Toolbars_Dock_Area_Bottom";
        _PersonDetail1FRM_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(800, 0);
        _PersonDetail1FRM_Toolbars_Dock_Area_Bottom.ToolbarsManager = tbmMain;
        // 
        // _PersonDetail1FRM_Toolbars_Dock_Area_Left
        // 
        _PersonDetail1FRM_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
        _PersonDetail1FRM_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
        _PersonDetail1FRM_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
        _PersonDetail1FRM_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
        _PersonDetail1FRM_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 17);
        _PersonDetail1FRM_Toolbars_Dock_Area_Left.Name = "_PersonDetail1FRM_Toolbars_Dock_Area_Left";
        _PersonDetail1FRM_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 372);
        _PersonDetail1FRM_Toolbars_Dock_Area_Left.ToolbarsManager = tbmMain;
        // 
        // _PersonDetail1FRM_Toolbars_Dock_Area_Right
        // 
        _PersonDetail1FRM_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
        _PersonDetail1FRM_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
        _PersonDetail1FRM_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
        _PersonDetail1FRM_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
        _PersonDetail1FRM_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(800, 17);
        _PersonDetail1FRM_Toolbars_Dock_Area_Right.Name = "_PersonDetail1FRM_Toolbars_Dock_Area_Right";
        _PersonDetail1FRM_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 372);
        _PersonDetail1FRM_Toolbars_Dock_Area_Right.ToolbarsManager = tbmMain;
        // 
        // ilstMain
        // 
        ilstMain.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("ilstMain.ImageStream");
        ilstMain.TransparentColor = System.Drawing.Color.Transparent;
        ilstMain.Images.SetKeyName(0, "");
        ilstMain.Images.SetKeyName(1, "");
        ilstMain.Images.SetKeyName(2, "");
        ilstMain.Images.SetKeyName(3, "");
        ilstMain.Images.SetKeyName(4, "");
        ilstMain.Images.SetKeyName(5, "");
        // 
        // gridCounterCTRL1
        // 
        gridCounterCTRL1.AsociatedGrid = grdActivities;
        gridCounterCTRL1.BackColor = System.Drawing.Color.Transparent;
        gridCounterCTRL1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
        gridCounterCTRL1.Dock = System.Windows.Forms.DockStyle.Bottom;
        gridCounterCTRL1.IGStyleSetName = "";
        gridCounterCTRL1.Location = new System.Drawing.Point(0, 361);
        gridCounterCTRL1.Name = "gridCounterCTRL1";
        gridCounterCTRL1.Size = new System.Drawing.Size(800, 28);
        gridCounterCTRL1.TabIndex = 70;
        // 
        // grdActivities
        // 
        grdActivities.AllowDrop = true;
        grdActivities.Cursor = System.Windows.Forms.Cursors.Hand;
        ultraGridBand1.Columns.AddRange(new object[] { ultraGridColumn1, ultraGridColumn2, ultraGridColumn3, ultraGridColumn4, ultraGridColumn5, ultraGridColumn6, ultraGridColumn7, ultraGridColumn8, ultraGridColumn9, ultraGridColumn10 });
        ultraGridBand1.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.Yes;
        ultraGridBand1.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
        ultraGridBand1.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
        grdActivities.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
        grdActivities.DisplayLayout.InterBandSpacing = 10;
        grdActivities.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
        grdActivities.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
        grdActivities.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
        grdActivities.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
        grdActivities.DisplayLayout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
        grdActivities.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
        grdActivities.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Dashed;
        grdActivities.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
        grdActivities.Dock = System.Windows.Forms.DockStyle.Fill;
        grdActivities.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 238);
        grdActivities.Location = new System.Drawing.Point(0, 67);
        grdActivities.Name = "grdActivities";
        grdActivities.Size = new System.Drawing.Size(645, 294);
        grdActivities.TabIndex = 37;
        grdActivities.InitializeLayout += grdActivities_InitializeLayout;
        grdActivities.AfterRowActivate += grdActivities_AfterRowActivate;
        grdActivities.InitializeRow += grdActivities_InitializeRow;
        // 
        // ultraGridColumn1
        // 
        ultraGridColumn1.Header.Caption = "Type";
        ultraGridColumn1.Header.VisiblePosition = 3;
        ultraGridColumn1.Width = 88;
        // 
        // ultraGridColumn2
        // 
        ultraGridColumn2.Header.Caption = "Visited";
        ultraGridColumn2.Header.VisiblePosition = 4;
        ultraGridColumn2.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownValidate;
        ultraGridColumn2.Width = 111;
        // 
        // ultraGridColumn3
        // 
        ultraGridColumn3.Header.Caption = "Info";
        ultraGridColumn3.Header.VisiblePosition = 5;
        ultraGridColumn3.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.Edit;
        ultraGridColumn3.Width = 88;
        // 
        // ultraGridColumn4
        // 
        ultraGridColumn4.CellActivation = Infragistics.Win.UltraWinGrid.Activation.ActivateOnly;
        ultraGridColumn4.Header.Caption = "District";
        ultraGridColumn4.Header.VisiblePosition = 6;
        ultraGridColumn4.Width = 97;
        // 
        // ultraGridColumn5
        // 
        ultraGridColumn5.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
        ultraGridColumn5.CellActivation = Infragistics.Win.UltraWinGrid.Activation.ActivateOnly;
        ultraGridColumn5.Format = "hh:mm tt";
        ultraGridColumn5.Header.Caption = "Start";
        ultraGridColumn5.Header.VisiblePosition = 1;
        ultraGridColumn5.Width = 87;
        // 
        // ultraGridColumn6
        // 
        ultraGridColumn6.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
        ultraGridColumn6.CellActivation = Infragistics.Win.UltraWinGrid.Activation.ActivateOnly;
        ultraGridColumn6.Format = "hh:mm tt";
        ultraGridColumn6.Header.Caption = "End";
        ultraGridColumn6.Header.VisiblePosition = 2;
        ultraGridColumn6.Width = 77;
        // 
        // ultraGridColumn7
        // 
        ultraGridColumn7.Header.VisiblePosition = 7;
        ultraGridColumn7.Hidden = true;
        ultraGridColumn7.Width = 103;
        // 
        // ultraGridColumn8
        // 
        ultraGridColumn8.Header.VisiblePosition = 8;
        ultraGridColumn8.Hidden = true;
        ultraGridColumn8.Width = 103;
        // 
        // ultraGridColumn9
        // 
        ultraGridColumn9.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
        ultraGridColumn9.CellActivation = Infragistics.Win.UltraWinGrid.Activation.ActivateOnly;
        ultraGridColumn9.Format = "d.M. yyyy";
        ultraGridColumn9.Header.Caption = "Date";
        ultraGridColumn9.Header.VisiblePosition = 0;
        ultraGridColumn9.Width = 76;
        // 
        // ultraGridColumn10
        // 
        ultraGridColumn10.DataType = typeof(object);
        ultraGridColumn10.Header.VisiblePosition = 9;
        ultraGridColumn10.Hidden = true;
        // 
        // grpFindControls
        // 
        appearance1.BackColor = System.Drawing.Color.Transparent;
        grpFindControls.Appearance = appearance1;
        grpFindControls.Controls.Add(flpSearch);
        grpFindControls.Dock = System.Windows.Forms.DockStyle.Top;
        grpFindControls.Location = new System.Drawing.Point(0, 17);
        grpFindControls.Margin = new System.Windows.Forms.Padding(0);
        grpFindControls.Name = "grpFindControls";
        grpFindControls.Size = new System.Drawing.Size(800, 50);
        grpFindControls.TabIndex = 34;
        grpFindControls.Text = "Search conditions";
        // 
        // flpSearch
        // 
        flpSearch.BackColor = System.Drawing.Color.Transparent;
        flpSearch.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
        flpSearch.Controls.Add(lblFrom);
        flpSearch.Controls.Add(dtFrom);
        flpSearch.Controls.Add(lblTo);
        flpSearch.Controls.Add(dtTo);
        flpSearch.Controls.Add(lblActivityType);
        flpSearch.Controls.Add(cmbActivityTypes);
        flpSearch.Controls.Add(btnRun);
        flpSearch.Dock = System.Windows.Forms.DockStyle.Fill;
        flpSearch.Location = new System.Drawing.Point(3, 16);
        flpSearch.Margin = new System.Windows.Forms.Padding(0);
        flpSearch.Name = "flpSearch";
        flpSearch.Padding = new System.Windows.Forms.Padding(0, 2, 0, 0);
        flpSearch.Size = new System.Drawing.Size(794, 31);
        flpSearch.TabIndex = 10;
        // 
        // lblFrom
        // 
        lblFrom.AutoSize = true;
        lblFrom.Location = new System.Drawing.Point(3, 8);
        lblFrom.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
        lblFrom.Name = "lblFrom";
        lblFrom.Size = new System.Drawing.Size(31, 14);
        lblFrom.TabIndex = 4;
        lblFrom.Text = "From";
        // 
        // dtFrom
        // 
        dtFrom.BackColor = System.Drawing.SystemColors.Window;
        dtFrom.DateButtons.Add(dateButton1);
        dtFrom.Location = new System.Drawing.Point(40, 5);
        dtFrom.Margin = new System.Windows.Forms.Padding(3, 3, 6, 3);
        dtFrom.Name = "dtFrom";
        dtFrom.NonAutoSizeHeight = 23;
        dtFrom.Size = new System.Drawing.Size(98, 21);
        dtFrom.TabIndex = 5;
        dtFrom.Value = new System.DateTime(2006, 1, 2, 0, 0, 0, 0);
        // 
        // lblTo
        // 
        lblTo.AutoSize = true;
        lblTo.Location = new System.Drawing.Point(147, 8);
        lblTo.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
        lblTo.Name = "lblTo";
        lblTo.Size = new System.Drawing.Size(17, 14);
        lblTo.TabIndex = 6;
        lblTo.Text = "To";
        // 
        // dtTo
        // 
        dtTo.BackColor = System.Drawing.SystemColors.Window;
        dtTo.DateButtons.Add(dateButton2);
        dtTo.Location = new System.Drawing.Point(170, 5);
        dtTo.Margin = new System.Windows.Forms.Padding(3, 3, 6, 3);
        dtTo.Name = "dtTo";
        dtTo.NonAutoSizeHeight = 23;
        dtTo.Size = new System.Drawing.Size(98, 21);
        dtTo.TabIndex = 7;
        dtTo.Value = new System.DateTime(2006, 1, 9, 0, 0, 0, 0);
        // 
        // lblActivityType
        // 
        lblActivityType.AutoSize = true;
        lblActivityType.Location = new System.Drawing.Point(277, 8);
        lblActivityType.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
        lblActivityType.Name = "lblActivityType";
        lblActivityType.Size = new System.Drawing.Size(65, 14);
        lblActivityType.TabIndex = 8;
        lblActivityType.Text = "Activity type";
        // 
        // cmbActivityTypes
        // 
        cmbActivityTypes.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
        cmbActivityTypes.Location = new System.Drawing.Point(348, 5);
        cmbActivityTypes.Margin = new System.Windows.Forms.Padding(3, 3, 6, 3);
        cmbActivityTypes.Name = "cmbActivityTypes";
        cmbActivityTypes.Size = new System.Drawing.Size(220, 21);
        cmbActivityTypes.TabIndex = 9;
        // 
        // btnRun
        // 
        btnRun.Location = new System.Drawing.Point(577, 3);
        btnRun.Margin = new System.Windows.Forms.Padding(3, 1, 3, 3);
        btnRun.Name = "btnRun";
        btnRun.Size = new System.Drawing.Size(100, 25);
        btnRun.TabIndex = 3;
        btnRun.Text = "Show";
        btnRun.Click += btnRun_Click;
        // 
        // actRepSummary
        // 
        actRepSummary.Activity = null;
        actRepSummary.BackColor = System.Drawing.Color.Transparent;
        actRepSummary.Dock = System.Windows.Forms.DockStyle.Right;
        actRepSummary.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        actRepSummary.IGStyleSetName = "";
        actRepSummary.Location = new System.Drawing.Point(645, 67);
        actRepSummary.Name = "actRepSummary";
        actRepSummary.Size = new System.Drawing.Size(155, 294);
        stdQnrResultVO1.AvailableQuestionaires = (System.Collections.ArrayList)resources.GetObject("stdQnrResultVO1.AvailableQuestionaires");
        stdQnrResultVO1.BeTypeNumber = 0;
        stdQnrResultVO1.ChangedDate = new System.DateTime(0L);
        stdQnrResultVO1.ChangedUser = "";
        stdQnrResultVO1.CreatedDate = new System.DateTime(0L);
        stdQnrResultVO1.CreatedUser = "";
        stdQnrResultVO1.DateClosed = new System.DateTime(0L);
        stdQnrResultVO1.DateCreated = new System.DateTime(0L);
        stdQnrResultVO1.Flag = "A";
        stdQnrResultVO1.Id = new System.Guid("0ff049cf-b291-4b9b-a35d-236f6eb78c0e");
        stdQnrResultVO1.IsClosed = false;
        stdQnrResultVO1.IsCompleted = false;
        stdQnrResultVO1.IsLoaded = false;
        stdQnrResultVO1.MonitorDirty = false;
        noteVO1.BeTypeNumber = 0;
        noteVO1.Caption = "";
        noteVO1.ChangedDate = new System.DateTime(0L);
        noteVO1.ChangedUser = "";
        noteVO1.CreatedDate = new System.DateTime(0L);
        noteVO1.CreatedUser = "";
        noteVO1.Editable = false;
        noteVO1.Flag = "A";
        noteVO1.Id = new System.Guid("64b46a52-34f8-403c-8f01-87bd245fd295");
        noteVO1.IsLoaded = false;
        noteVO1.MonitorDirty = false;
        noteVO1.Origin = TelsaVio.Core.Values.BaseVO.ObjectOrigin.System;
        noteVO1.Owner = null;
        noteVO1.ReferencedObject = null;
        noteVO1.ReferencedRelatedObject1 = null;
        noteVO1.ReferencedRelatedObject2 = null;
        noteVO1.TextPlain = "";
        noteVO1.TextRTF = "";
        noteVO1.Type = null;
        noteVO1.ValidFrom = new System.DateTime(0L);
        noteVO1.ValidTo = new System.DateTime(9999, 12, 31, 23, 59, 59, 999);
        stdQnrResultVO1.Note = noteVO1;
        stdQnrResultVO1.NoteRtf = "";
        stdQnrResultVO1.NoteText = "";
        stdQnrResultVO1.Origin = TelsaVio.Core.Values.BaseVO.ObjectOrigin.System;
        stdQnrResultVO1.Owner = null;
        stdQnrResultVO1.StdQuestionaire = null;
        stdQnrResultVO1.ValidFrom = new System.DateTime(0L);
        stdQnrResultVO1.ValidTo = new System.DateTime(9999, 12, 31, 23, 59, 59, 999);
        stdQnrResultVO1.XmlData = "";
        stdQnrResultBO1.Values = stdQnrResultVO1;
        actRepSummary.StdResult = stdQnrResultBO1;
        actRepSummary.TabIndex = 38;
        // 
        // splitDetail
        // 
        splitDetail.Dock = System.Windows.Forms.DockStyle.Right;
        splitDetail.Location = new System.Drawing.Point(644, 67);
        splitDetail.Name = "splitDetail";
        splitDetail.Size = new System.Drawing.Size(1, 294);
        splitDetail.TabIndex = 43;
        splitDetail.TabStop = false;
        // 
        // ActivityForUserListCTRL
        // 
        BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
        Controls.Add(splitDetail);
        Controls.Add(grdActivities);
        Controls.Add(actRepSummary);
        Controls.Add(grpFindControls);
        Controls.Add(gridCounterCTRL1);
        Controls.Add(_PersonDetail1FRM_Toolbars_Dock_Area_Right);
        Controls.Add(_PersonDetail1FRM_Toolbars_Dock_Area_Left);
        Controls.Add(_PersonDetail1FRM_Toolbars_Dock_Area_Top);
        Controls.Add(_PersonDetail1FRM_Toolbars_Dock_Area_Bottom);
        Name = "ActivityForUserListCTRL";
        Size = new System.Drawing.Size(800, 389);
        ((System.ComponentModel.ISupportInitialize)tbmMain).EndInit();
        ((System.ComponentModel.ISupportInitialize)grdActivities).EndInit();
        ((System.ComponentModel.ISupportInitialize)grpFindControls).EndInit();
        grpFindControls.ResumeLayout(false);
        flpSearch.ResumeLayout(false);
        flpSearch.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)dtFrom).EndInit();
        ((System.ComponentModel.ISupportInitialize)dtTo).EndInit();
        ((System.ComponentModel.ISupportInitialize)cmbActivityTypes).EndInit();
        ResumeLayout(false);
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (this.components != null))
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    private Infragistics.Win.Misc.UltraGroupBox grpFindControls;
    private TelsaVio.Client.Win.App.Controls.ActRep.ActivityReportSummaryCTRL actRepSummary;
    private Infragistics.Win.UltraWinGrid.UltraGrid grdActivities;
    private Infragistics.Win.Misc.UltraButton btnRun;
    private Infragistics.Win.Misc.UltraLabel lblFrom;
    private System.Windows.Forms.Splitter splitDetail;
    private Infragistics.Win.UltraWinSchedule.UltraCalendarCombo dtFrom;
    private Infragistics.Win.Misc.UltraLabel lblTo;
    private Infragistics.Win.UltraWinSchedule.UltraCalendarCombo dtTo;
    private Infragistics.Win.Misc.UltraLabel lblActivityType;
    private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbActivityTypes;
    private System.Windows.Forms.FlowLayoutPanel flpSearch;
}
