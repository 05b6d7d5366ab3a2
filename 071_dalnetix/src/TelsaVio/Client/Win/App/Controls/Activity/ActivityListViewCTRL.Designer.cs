namespace TelsaVio.Client.Win.App.Controls.Activity
{
    partial class ActivityListViewCTRL
    {
        private Infragistics.Win.UltraWinGrid.UltraDropDown cePerson;
        private welvolor.dalnetix.Client.Win.App.Controls.MultiSortGrid grdActivities;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _PersonDetail1FRM_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _PersonDetail1FRM_Toolbars_Dock_Area_Bottom;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _PersonDetail1FRM_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _PersonDetail1FRM_Toolbars_Dock_Area_Right;

        private System.ComponentModel.IContainer components;

        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panZoom;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn49 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cPerson", 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cInfo", 1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cDistrict", 2);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cTimeStart", 3);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cTimeEnd", 4);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn5 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cPersonId", 5);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn6 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cActivityId", 6);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn7 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cDistrictId", 7);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn50 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cTypeId", 8);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn8 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cWorkplaceId", 9);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn51 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cTimeRange", 10);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn9 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cSpecialization", 11);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn10 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cAddress", 12);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn11 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cInstitutionId", 13);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn54 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cBEType", 14);
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand2 = new Infragistics.Win.UltraWinGrid.UltraGridBand("", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn12 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Pers_SortName", 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn13 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Pers_Id", 1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn14 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Distr_Name", 2);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn15 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Inst_Name", 3);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn16 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Spec1_Name", 4);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn17 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Act_LastVisit", 5);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn18 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Workpl_Id", 6);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn19 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Addr_SortName", 7);
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand3 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn20 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cRepName");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn21 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cRepId");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn22 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cLine");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn1 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("cRepName");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn2 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("cRepId");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn3 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("cLine");
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand4 = new Infragistics.Win.UltraWinGrid.UltraGridBand("", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn23 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Inst_Id", 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn24 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Distr_Name", 1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn25 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Inst_Name", 2);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn26 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Addr_SortName", 3);
            this.panZoom = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.grdActivities = new welvolor.dalnetix.Client.Win.App.Controls.MultiSortGrid();
            this.cePerson = new Infragistics.Win.UltraWinGrid.UltraDropDown();
            this.GridCounterCTRL1 = new welvolor.dalnetix.Client.Win.App.Controls.GridCounterCTRL();
            this.ceRep = new Infragistics.Win.UltraWinGrid.UltraDropDown();
            this.ultraDataSource1 = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.ceInstitution = new Infragistics.Win.UltraWinGrid.UltraDropDown();
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            ((System.ComponentModel.ISupportInitialize)(this.grdActivities)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cePerson)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceRep)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDataSource1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceInstitution)).BeginInit();
            this.SuspendLayout();
            //
            // panZoom
            //
            this.panZoom.Controls.Add(this.grdActivities);
            this.panZoom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panZoom.Location = new System.Drawing.Point(0, 332);
            this.panZoom.Name = "panZoom";
            this.panZoom.Size = new System.Drawing.Size(1453, 207);
            this.panZoom.TabIndex = 7;
            //
            // grdActivities
            //
            this.grdActivities.AllowDrop = true;
            this.grdActivities.Cursor = System.Windows.Forms.Cursors.Hand;
            this.grdActivities.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            ultraGridColumn49.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn49.Header.Caption = "Who";
            ultraGridColumn49.Header.VisiblePosition = 5;
            ultraGridColumn49.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownValidate;
            ultraGridColumn49.Width = 211;
            ultraGridColumn1.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn1.Header.Caption = "Info";
            ultraGridColumn1.Header.VisiblePosition = 6;
            ultraGridColumn1.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.Edit;
            ultraGridColumn1.Width = 94;
            ultraGridColumn2.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn2.CellActivation = Infragistics.Win.UltraWinGrid.Activation.ActivateOnly;
            ultraGridColumn2.Header.Caption = "District";
            ultraGridColumn2.Header.VisiblePosition = 7;
            ultraGridColumn2.Width = 52;
            ultraGridColumn3.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn3.Format = "hh:mm tt";
            ultraGridColumn3.Header.Caption = "Start";
            ultraGridColumn3.Header.VisiblePosition = 3;
            ultraGridColumn3.Width = 43;
            ultraGridColumn4.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn4.Format = "hh:mm tt";
            ultraGridColumn4.Header.Caption = "End";
            ultraGridColumn4.Header.VisiblePosition = 4;
            ultraGridColumn4.Width = 35;
            ultraGridColumn5.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn5.Header.VisiblePosition = 8;
            ultraGridColumn5.Hidden = true;
            ultraGridColumn5.Width = 103;
            ultraGridColumn6.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn6.Header.VisiblePosition = 9;
            ultraGridColumn6.Hidden = true;
            ultraGridColumn6.Width = 103;
            ultraGridColumn7.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn7.Header.VisiblePosition = 10;
            ultraGridColumn7.Hidden = true;
            ultraGridColumn7.Width = 103;
            ultraGridColumn50.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn50.Header.Caption = "Type";
            ultraGridColumn50.Header.VisiblePosition = 0;
            ultraGridColumn50.Width = 83;
            ultraGridColumn8.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn8.Header.VisiblePosition = 11;
            ultraGridColumn8.Hidden = true;
            ultraGridColumn8.Width = 87;
            ultraGridColumn51.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn51.Header.Caption = "Time";
            ultraGridColumn51.Header.VisiblePosition = 2;
            ultraGridColumn51.Width = 68;
            ultraGridColumn9.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn9.Header.Caption = "Spec (1)";
            ultraGridColumn9.Header.VisiblePosition = 12;
            ultraGridColumn9.Width = 53;
            ultraGridColumn10.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn10.Header.Caption = "Address";
            ultraGridColumn10.Header.VisiblePosition = 13;
            ultraGridColumn10.Width = 151;
            ultraGridColumn11.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn11.Header.VisiblePosition = 14;
            ultraGridColumn11.Hidden = true;
            ultraGridColumn11.Width = 91;
            ultraGridColumn54.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn54.Header.VisiblePosition = 1;
            ultraGridColumn54.Hidden = true;
            ultraGridColumn54.Width = 102;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn49,
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3,
            ultraGridColumn4,
            ultraGridColumn5,
            ultraGridColumn6,
            ultraGridColumn7,
            ultraGridColumn50,
            ultraGridColumn8,
            ultraGridColumn51,
            ultraGridColumn9,
            ultraGridColumn10,
            ultraGridColumn11,
            ultraGridColumn54});
            ultraGridBand1.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.Yes;
            ultraGridBand1.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
            ultraGridBand1.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
            this.grdActivities.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.grdActivities.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.grdActivities.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.grdActivities.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdActivities.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.grdActivities.Location = new System.Drawing.Point(0, 0);
            this.grdActivities.Name = "grdActivities";
            this.grdActivities.Size = new System.Drawing.Size(809, 399);
            this.grdActivities.TabIndex = 12;
            this.grdActivities.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.grdActivities.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grdActivities_InitializeRow);
            this.grdActivities.AfterEnterEditMode += new System.EventHandler(this.grdActivities_AfterEnterEditMode);
            this.grdActivities.AfterExitEditMode += new System.EventHandler(this.grdActivities_AfterExitEditMode);
            this.grdActivities.AfterRowUpdate += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.grdActivities_AfterRowUpdate);
            this.grdActivities.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grdActivities_CellChange);
            this.grdActivities.CellListSelect += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grdActivities_CellListSelect);
            this.grdActivities.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.grdActivities_AfterSelectChange);
            this.grdActivities.BeforeCellListDropDown += new Infragistics.Win.UltraWinGrid.CancelableCellEventHandler(this.grdActivities_BeforeCellListDropDown);
            this.grdActivities.SelectionDrag += new System.ComponentModel.CancelEventHandler(this.grdActivities_SelectionDrag);
            this.grdActivities.BeforeRowsDeleted += new Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventHandler(this.grdActivities_BeforeRowsDeleted);
            this.grdActivities.CellDataError += new Infragistics.Win.UltraWinGrid.CellDataErrorEventHandler(this.grdActivities_CellDataError);
            this.grdActivities.BeforeDisplayDataErrorTooltip += new Infragistics.Win.UltraWinGrid.BeforeDisplayDataErrorTooltipEventHandler(this.grdActivities_BeforeDisplayDataErrorTooltip);
            this.grdActivities.ClickCell += new Infragistics.Win.UltraWinGrid.ClickCellEventHandler(this.grdActivities_ClickCell);
            this.grdActivities.DragDrop += new System.Windows.Forms.DragEventHandler(this.grdActivities_DragDrop);
            this.grdActivities.DragEnter += new System.Windows.Forms.DragEventHandler(this.grdActivities_DragEnter);
            this.grdActivities.DoubleClick += new System.EventHandler(this.grdActivities_DoubleClick);
            this.grdActivities.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.grdActivities_KeyPress);
            //
            // cePerson
            //
            this.cePerson.Cursor = System.Windows.Forms.Cursors.Hand;
            ultraGridColumn12.Header.Caption = "Name";
            ultraGridColumn12.Header.VisiblePosition = 0;
            ultraGridColumn12.Width = 150;
            ultraGridColumn13.Header.VisiblePosition = 6;
            ultraGridColumn13.Hidden = true;
            ultraGridColumn14.Header.Caption = "District";
            ultraGridColumn14.Header.VisiblePosition = 4;
            ultraGridColumn15.Header.Caption = "Institution";
            ultraGridColumn15.Header.VisiblePosition = 1;
            ultraGridColumn16.Header.Caption = "Spec.(1)";
            ultraGridColumn16.Header.VisiblePosition = 2;
            ultraGridColumn17.DataType = typeof(System.DateTime);
            ultraGridColumn17.Format = "dd-MMM-yy hh:mm tt";
            ultraGridColumn17.Header.Caption = "Last Visit";
            ultraGridColumn17.Header.VisiblePosition = 5;
            ultraGridColumn18.Header.VisiblePosition = 7;
            ultraGridColumn18.Hidden = true;
            ultraGridColumn19.Header.Caption = "Address";
            ultraGridColumn19.Header.VisiblePosition = 3;
            ultraGridBand2.Columns.AddRange(new object[] {
            ultraGridColumn12,
            ultraGridColumn13,
            ultraGridColumn14,
            ultraGridColumn15,
            ultraGridColumn16,
            ultraGridColumn17,
            ultraGridColumn18,
            ultraGridColumn19});
            this.cePerson.DisplayLayout.BandsSerializer.Add(ultraGridBand2);
            this.cePerson.DisplayMember = "Pers_SortName";
            this.cePerson.Location = new System.Drawing.Point(77, 110);
            this.cePerson.Name = "cePerson";
            this.cePerson.Size = new System.Drawing.Size(551, 72);
            this.cePerson.TabIndex = 16;
            this.cePerson.ValueMember = "Workpl_Id";
            this.cePerson.Visible = false;
            this.cePerson.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.cePerson_InitializeLayout);
            //
            // GridCounterCTRL1
            //
            this.GridCounterCTRL1.AsociatedGrid = this.grdActivities;
            this.GridCounterCTRL1.BackColor = System.Drawing.Color.Transparent;
            this.GridCounterCTRL1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.GridCounterCTRL1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.GridCounterCTRL1.IGStyleSetName = "";
            this.GridCounterCTRL1.Location = new System.Drawing.Point(0, 399);
            this.GridCounterCTRL1.Name = "GridCounterCTRL1";
            this.GridCounterCTRL1.Size = new System.Drawing.Size(809, 28);
            this.GridCounterCTRL1.TabIndex = 70;
            //
            // ceRep
            //
            this.ceRep.Cursor = System.Windows.Forms.Cursors.Default;
            this.ceRep.DataSource = this.ultraDataSource1;
            ultraGridColumn20.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
            ultraGridColumn20.Header.VisiblePosition = 0;
            ultraGridColumn21.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
            ultraGridColumn21.Header.VisiblePosition = 1;
            ultraGridColumn22.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
            ultraGridColumn22.Header.VisiblePosition = 2;
            ultraGridBand3.Columns.AddRange(new object[] {
            ultraGridColumn20,
            ultraGridColumn21,
            ultraGridColumn22});
            this.ceRep.DisplayLayout.BandsSerializer.Add(ultraGridBand3);
            this.ceRep.DisplayMember = "cRepName";
            this.ceRep.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.ceRep.Location = new System.Drawing.Point(53, 283);
            this.ceRep.Name = "ceRep";
            this.ceRep.Size = new System.Drawing.Size(424, 80);
            this.ceRep.TabIndex = 34;
            this.ceRep.Text = "ceRep";
            this.ceRep.ValueMember = "cRepId";
            this.ceRep.Visible = false;
            this.ceRep.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ceRep_InitializeLayout);
            //
            // ultraDataSource1
            //
            ultraDataColumn1.ReadOnly = Infragistics.Win.DefaultableBoolean.True;
            ultraDataColumn2.DataType = typeof(System.Guid);
            ultraDataColumn2.ReadOnly = Infragistics.Win.DefaultableBoolean.True;
            ultraDataColumn3.ReadOnly = Infragistics.Win.DefaultableBoolean.True;
            this.ultraDataSource1.Band.Columns.AddRange(new object[] {
            ultraDataColumn1,
            ultraDataColumn2,
            ultraDataColumn3});
            //
            // ceInstitution
            //
            this.ceInstitution.Cursor = System.Windows.Forms.Cursors.Hand;
            ultraGridColumn23.Header.VisiblePosition = 3;
            ultraGridColumn23.Hidden = true;
            ultraGridColumn24.Header.Caption = "District";
            ultraGridColumn24.Header.VisiblePosition = 2;
            ultraGridColumn25.Header.Caption = "Institution";
            ultraGridColumn25.Header.VisiblePosition = 0;
            ultraGridColumn25.Width = 163;
            ultraGridColumn26.Header.Caption = "Address";
            ultraGridColumn26.Header.VisiblePosition = 1;
            ultraGridColumn26.Width = 234;
            ultraGridBand4.Columns.AddRange(new object[] {
            ultraGridColumn23,
            ultraGridColumn24,
            ultraGridColumn25,
            ultraGridColumn26});
            this.ceInstitution.DisplayLayout.BandsSerializer.Add(ultraGridBand4);
            this.ceInstitution.DisplayMember = "Inst_Name";
            this.ceInstitution.Location = new System.Drawing.Point(87, 188);
            this.ceInstitution.Name = "ceInstitution";
            this.ceInstitution.Size = new System.Drawing.Size(551, 72);
            this.ceInstitution.TabIndex = 39;
            this.ceInstitution.ValueMember = "Inst_Id";
            this.ceInstitution.Visible = false;
            this.ceInstitution.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ceInstitution_InitializeLayout);
            //
            // _PersonDetail1FRM_Toolbars_Dock_Area_Right
            //
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Floating;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(0, 0);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.Name = "_PersonDetail1FRM_Toolbars_Dock_Area_Right";
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(809, 427);
            //
            // _PersonDetail1FRM_Toolbars_Dock_Area_Left
            //
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Floating;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 0);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.Name = "_PersonDetail1FRM_Toolbars_Dock_Area_Left";
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(809, 427);
            //
            // _PersonDetail1FRM_Toolbars_Dock_Area_Top
            //
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Floating;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.Name = "_PersonDetail1FRM_Toolbars_Dock_Area_Top";
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(809, 427);
            //
            // _PersonDetail1FRM_Toolbars_Dock_Area_Bottom
            //
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Floating;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 0);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.Name = "_PersonDetail1FRM_Toolbars_Dock_Area_Bottom";
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(809, 427);
            //
            // ActivityListViewCTRL
            //
            this.Controls.Add(this.ceInstitution);
            this.Controls.Add(this.ceRep);
            this.Controls.Add(this.cePerson);
            this.Controls.Add(this.panZoom);
            this.Controls.Add(this.GridCounterCTRL1);
            this.Controls.Add(this._PersonDetail1FRM_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._PersonDetail1FRM_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._PersonDetail1FRM_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom);
            this.Name = "ActivityListViewCTRL";
            this.Size = new System.Drawing.Size(809, 427);
            ((System.ComponentModel.ISupportInitialize)(this.grdActivities)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cePerson)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceRep)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDataSource1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceInstitution)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private welvolor.dalnetix.Client.Win.App.Controls.GridCounterCTRL GridCounterCTRL1;
        private Infragistics.Win.UltraWinDataSource.UltraDataSource ultraDataSource1;
        private Infragistics.Win.UltraWinGrid.UltraDropDown ceRep;
        private Infragistics.Win.UltraWinGrid.UltraDropDown ceInstitution;
    }
}
