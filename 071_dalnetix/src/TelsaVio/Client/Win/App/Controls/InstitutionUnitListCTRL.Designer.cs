namespace TelsaVio.Client.Win.App.Controls
{
    partial class InstitutionUnitListCTRL
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolbars.UltraToolbar tbMain = new Infragistics.Win.UltraWinToolbars.UltraToolbar("tbMain");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstitutionUnitListCTRL));
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Dept_Id", 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Dept_Name", 1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Distr_Name", 2);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Addr_SortName", 3);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn5 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Addr_PrintName", 4);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn6 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Addr_PhoneOffice1", 5);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn7 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Addr_PhoneOffice2", 6);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn8 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Addr_PhoneOffice3", 7);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn9 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Addr_PhoneCell", 8);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn10 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Addr_Fax", 9);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn11 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Addr_EmailOffice", 10);
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this._AppBaseUserControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.tbmMain = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._AppBaseUserControl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._AppBaseUserControl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.ilstMain = new System.Windows.Forms.ImageList(this.components);
            this.grdData = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.lblGridInfoFound = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.tbmMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdData)).BeginInit();
            this.SuspendLayout();
            // 
            // _AppBaseUserControl_Toolbars_Dock_Area_Top
            // 
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.Name = "_AppBaseUserControl_Toolbars_Dock_Area_Top";
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(1108, 23);
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.ToolbarsManager = this.tbmMain;
            // 
            // tbmMain
            // 
            this.tbmMain.DesignerFlags = 1;
            this.tbmMain.DockWithinContainer = this;
            this.tbmMain.ImageSizeSmall = new System.Drawing.Size(24, 24);
            this.tbmMain.LockToolbars = true;
            this.tbmMain.MdiMergeable = false;
            this.tbmMain.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
            this.tbmMain.ShowFullMenusDelay = 500;
            this.tbmMain.ToolbarSettings.CaptionPlacement = Infragistics.Win.TextPlacement.Right;
            this.tbmMain.ToolbarSettings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            this.tbmMain.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            tbMain.DockedColumn = 0;
            tbMain.DockedRow = 0;
            tbMain.Text = "Main Toolbar";
            this.tbmMain.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            tbMain});
            this.tbmMain.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.tbmMain_ToolClick);
            // 
            // _AppBaseUserControl_Toolbars_Dock_Area_Bottom
            // 
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 200);
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.Name = "_AppBaseUserControl_Toolbars_Dock_Area_Bottom";
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(1108, 0);
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.tbmMain;
            // 
            // _AppBaseUserControl_Toolbars_Dock_Area_Left
            // 
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 23);
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.Name = "_AppBaseUserControl_Toolbars_Dock_Area_Left";
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 177);
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.ToolbarsManager = this.tbmMain;
            // 
            // _AppBaseUserControl_Toolbars_Dock_Area_Right
            // 
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(1108, 23);
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.Name = "_AppBaseUserControl_Toolbars_Dock_Area_Right";
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 177);
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.ToolbarsManager = this.tbmMain;
            // 
            // ilstMain
            // 
            this.ilstMain.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilstMain.ImageStream")));
            this.ilstMain.TransparentColor = System.Drawing.Color.Transparent;
            this.ilstMain.Images.SetKeyName(0, "");
            this.ilstMain.Images.SetKeyName(1, "");
            this.ilstMain.Images.SetKeyName(2, "");
            this.ilstMain.Images.SetKeyName(3, "");
            // 
            // grdData
            // 
            ultraGridColumn1.DataType = typeof(System.Guid);
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn1.Hidden = true;
            ultraGridColumn2.AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            ultraGridColumn2.Header.Caption = "Department Name";
            ultraGridColumn2.Header.VisiblePosition = 1;
            ultraGridColumn3.AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            ultraGridColumn3.Header.Caption = "District";
            ultraGridColumn3.Header.VisiblePosition = 2;
            ultraGridColumn4.AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            ultraGridColumn4.Header.Caption = "Address";
            ultraGridColumn4.Header.VisiblePosition = 3;
            ultraGridColumn5.AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            ultraGridColumn5.Header.Caption = "Address";
            ultraGridColumn5.Header.VisiblePosition = 4;
            ultraGridColumn6.AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            ultraGridColumn6.Header.Caption = "Office phone number 1";
            ultraGridColumn6.Header.VisiblePosition = 5;
            ultraGridColumn7.AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            ultraGridColumn7.Header.Caption = "Office phone number 2";
            ultraGridColumn7.Header.VisiblePosition = 6;
            ultraGridColumn8.AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            ultraGridColumn8.Header.Caption = "Office phone number 3";
            ultraGridColumn8.Header.VisiblePosition = 7;
            ultraGridColumn9.AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            ultraGridColumn9.Header.Caption = "Cell phone number";
            ultraGridColumn9.Header.VisiblePosition = 8;
            ultraGridColumn10.AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            ultraGridColumn10.Header.Caption = "Office fax number";
            ultraGridColumn10.Header.VisiblePosition = 9;
            ultraGridColumn11.AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            ultraGridColumn11.Header.Caption = "Official email address";
            ultraGridColumn11.Header.VisiblePosition = 10;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3,
            ultraGridColumn4,
            ultraGridColumn5,
            ultraGridColumn6,
            ultraGridColumn7,
            ultraGridColumn8,
            ultraGridColumn9,
            ultraGridColumn10,
            ultraGridColumn11});
            ultraGridBand1.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            ultraGridBand1.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            ultraGridBand1.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            ultraGridBand1.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            ultraGridBand1.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.grdData.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            appearance1.BackColor = System.Drawing.Color.AliceBlue;
            appearance1.ForeColor = System.Drawing.Color.RoyalBlue;
            this.grdData.DisplayLayout.Override.ActiveRowAppearance = appearance1;
            this.grdData.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grdData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdData.Location = new System.Drawing.Point(0, 23);
            this.grdData.Name = "grdData";
            this.grdData.Size = new System.Drawing.Size(1108, 156);
            this.grdData.TabIndex = 24;
            this.grdData.DoubleClick += new System.EventHandler(this.grdData_DoubleClick);
            // 
            // lblGridInfoFound
            // 
            this.lblGridInfoFound.BackColor = System.Drawing.Color.Transparent;
            this.lblGridInfoFound.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblGridInfoFound.ForeColor = System.Drawing.Color.RoyalBlue;
            this.lblGridInfoFound.Location = new System.Drawing.Point(0, 179);
            this.lblGridInfoFound.Name = "lblGridInfoFound";
            this.lblGridInfoFound.Size = new System.Drawing.Size(1108, 21);
            this.lblGridInfoFound.TabIndex = 29;
            this.lblGridInfoFound.Text = "(0 records)";
            this.lblGridInfoFound.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // InstitutionUnitListCTRL
            // 
            this.Controls.Add(this.grdData);
            this.Controls.Add(this.lblGridInfoFound);
            this.Controls.Add(this._AppBaseUserControl_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._AppBaseUserControl_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._AppBaseUserControl_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._AppBaseUserControl_Toolbars_Dock_Area_Bottom);
            this.Name = "InstitutionUnitListCTRL";
            this.Size = new System.Drawing.Size(1108, 200);
            ((System.ComponentModel.ISupportInitialize)(this.tbmMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdData)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager tbmMain;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _AppBaseUserControl_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _AppBaseUserControl_Toolbars_Dock_Area_Bottom;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _AppBaseUserControl_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _AppBaseUserControl_Toolbars_Dock_Area_Right;
        private System.Windows.Forms.ImageList ilstMain;
        private Infragistics.Win.UltraWinGrid.UltraGrid grdData;
        private System.Data.DataSet _personsDS = new System.Data.DataSet("Persons");
        private System.Windows.Forms.Label lblGridInfoFound;
        private TelsaVio.Core.Objects.InstitutionBO instBO;
    }
}
