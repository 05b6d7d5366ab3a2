namespace TelsaVio.Client.Win.App.Controls
{
    partial class ContactHoursEntryCTRL
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cId", 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cDay", 1);
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cFrom1", 2);
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn5 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cTo1", 3);
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn6 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cFrom2", 4);
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn7 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cTo2", 5);
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn8 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cPrimary", 6);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContactHoursEntryCTRL));
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("tbMain");
            this.grdWpSchedule = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this._AppBaseUserControl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._AppBaseUserControl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._AppBaseUserControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.ilstMain = new System.Windows.Forms.ImageList();
            this.tbmMain = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager();
            ((System.ComponentModel.ISupportInitialize)(this.grdWpSchedule)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbmMain)).BeginInit();
            this.SuspendLayout();
            // 
            // grdWpSchedule
            // 
            this.grdWpSchedule.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            ultraGridColumn1.Header.Caption = "Id";
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn1.Hidden = true;
            ultraGridColumn1.Width = 394;
            ultraGridColumn2.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
            ultraGridColumn2.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
            appearance1.BackColor = System.Drawing.Color.AliceBlue;
            ultraGridColumn2.CellAppearance = appearance1;
            ultraGridColumn2.Header.Caption = "Day";
            ultraGridColumn2.Header.VisiblePosition = 1;
            ultraGridColumn2.MinWidth = 80;
            ultraGridColumn2.Width = 88;
            appearance2.TextVAlignAsString = "Middle";
            ultraGridColumn4.CellAppearance = appearance2;
            ultraGridColumn4.Header.Caption = "From";
            ultraGridColumn4.Header.VisiblePosition = 2;
            ultraGridColumn4.MinWidth = 40;
            ultraGridColumn4.Width = 43;
            appearance3.TextVAlignAsString = "Middle";
            ultraGridColumn5.CellAppearance = appearance3;
            ultraGridColumn5.Header.Caption = "To";
            ultraGridColumn5.Header.VisiblePosition = 3;
            ultraGridColumn5.MinWidth = 40;
            ultraGridColumn5.Width = 43;
            appearance4.TextVAlignAsString = "Middle";
            ultraGridColumn6.CellAppearance = appearance4;
            ultraGridColumn6.Header.Caption = "From";
            ultraGridColumn6.Header.VisiblePosition = 4;
            ultraGridColumn6.MinWidth = 40;
            ultraGridColumn6.Width = 43;
            appearance5.TextVAlignAsString = "Middle";
            ultraGridColumn7.CellAppearance = appearance5;
            ultraGridColumn7.Header.Caption = "To";
            ultraGridColumn7.Header.VisiblePosition = 5;
            ultraGridColumn7.MinWidth = 40;
            ultraGridColumn7.Width = 43;
            ultraGridColumn8.DataType = typeof(bool);
            ultraGridColumn8.Header.Caption = "Best";
            ultraGridColumn8.Header.VisiblePosition = 6;
            ultraGridColumn8.MinWidth = 35;
            ultraGridColumn8.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.CheckBox;
            ultraGridColumn8.Width = 37;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn4,
            ultraGridColumn5,
            ultraGridColumn6,
            ultraGridColumn7,
            ultraGridColumn8});
            ultraGridBand1.ScrollTipField = "cDay";
            this.grdWpSchedule.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.grdWpSchedule.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.Yes;
            this.grdWpSchedule.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.grdWpSchedule.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.grdWpSchedule.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grdWpSchedule.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdWpSchedule.Location = new System.Drawing.Point(0, 17);
            this.grdWpSchedule.Name = "grdWpSchedule";
            this.grdWpSchedule.Size = new System.Drawing.Size(299, 183);
            this.grdWpSchedule.TabIndex = 5;
            this.grdWpSchedule.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.grdWpSchedule.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grdWpSchedule_AfterCellUpdate);
            // 
            // _AppBaseUserControl_Toolbars_Dock_Area_Left
            // 
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 17);
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.Name = "_AppBaseUserControl_Toolbars_Dock_Area_Left";
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 183);
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.ToolbarsManager = this.tbmMain;
            // 
            // _AppBaseUserControl_Toolbars_Dock_Area_Right
            // 
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(299, 17);
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.Name = "_AppBaseUserControl_Toolbars_Dock_Area_Right";
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 183);
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.ToolbarsManager = this.tbmMain;
            // 
            // _AppBaseUserControl_Toolbars_Dock_Area_Top
            // 
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.Name = "_AppBaseUserControl_Toolbars_Dock_Area_Top";
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(299, 17);
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.ToolbarsManager = this.tbmMain;
            // 
            // _AppBaseUserControl_Toolbars_Dock_Area_Bottom
            // 
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 200);
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.Name = "_AppBaseUserControl_Toolbars_Dock_Area_Bottom";
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(299, 0);
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.tbmMain;
            // 
            // ilstMain
            // 
            this.ilstMain.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilstMain.ImageStream")));
            this.ilstMain.TransparentColor = System.Drawing.Color.Transparent;
            this.ilstMain.Images.SetKeyName(0, "");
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
            this.tbmMain.ShowQuickCustomizeButton = false;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.IsMainMenuBar = true;
            ultraToolbar1.Text = "tbMain";
            this.tbmMain.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
            this.tbmMain.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            this.tbmMain.ToolbarSettings.CaptionPlacement = Infragistics.Win.TextPlacement.BelowImage;
            // 
            // ContactHoursEntryCTRL
            // 
            this.Controls.Add(this.grdWpSchedule);
            this.Controls.Add(this._AppBaseUserControl_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._AppBaseUserControl_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._AppBaseUserControl_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._AppBaseUserControl_Toolbars_Dock_Area_Bottom);
            this.Name = "ContactHoursEntryCTRL";
            this.Size = new System.Drawing.Size(299, 200);
            ((System.ComponentModel.ISupportInitialize)(this.grdWpSchedule)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbmMain)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.UltraWinGrid.UltraGrid grdWpSchedule;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager tbmMain;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _AppBaseUserControl_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _AppBaseUserControl_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _AppBaseUserControl_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _AppBaseUserControl_Toolbars_Dock_Area_Bottom;
        private System.Windows.Forms.ImageList ilstMain;
    }
}
