#pragma warning disable 1591

namespace welvolor.dalnetix.Client.Win.App.Controls.Finance
{
    partial class FinanceSearchCTRL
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
            components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolbars.UltraToolbar tbarMain = new Infragistics.Win.UltraWinToolbars.UltraToolbar("tbarMain");
            this.chkIncludeExpDiary = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chkIncludeContract = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.searchSignatureDateCTRL = new TelsaVio.Client.Win.App.Forms.Controls.SearchDateCTRL();
            this.cmdRunSearch = new Infragistics.Win.Misc.UltraButton();
            this.grdData = new MultiSortGrid();
            this.tbmMain = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this.panData = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this._toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.panel1 = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.grdData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbmMain)).BeginInit();
            this.panData.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // chkIncludeExpDiary
            // 
            this.chkIncludeExpDiary.Checked = true;
            this.chkIncludeExpDiary.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkIncludeExpDiary.Location = new System.Drawing.Point(219, 45);
            this.chkIncludeExpDiary.Name = "chkIncludeExpDiary";
            this.chkIncludeExpDiary.Size = new System.Drawing.Size(180, 18);
            this.chkIncludeExpDiary.TabIndex = 30;
            this.chkIncludeExpDiary.Text = "Include Expense Diary";
            this.chkIncludeExpDiary.CheckedChanged += new System.EventHandler(this.chkInclude_CheckedChanged);
            // 
            // chkIncludeContract
            // 
            this.chkIncludeContract.Checked = true;
            this.chkIncludeContract.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkIncludeContract.Location = new System.Drawing.Point(219, 20);
            this.chkIncludeContract.Name = "chkIncludeContract";
            this.chkIncludeContract.Size = new System.Drawing.Size(180, 18);
            this.chkIncludeContract.TabIndex = 30;
            this.chkIncludeContract.Text = "Include Contract";
            this.chkIncludeContract.CheckedChanged += new System.EventHandler(this.chkInclude_CheckedChanged);
            // 
            // searchSignatureDateCTRL
            // 
            this.searchSignatureDateCTRL.BackColor = System.Drawing.Color.Transparent;
            this.searchSignatureDateCTRL.From = new System.DateTime(0L, System.DateTimeKind.Unspecified);
            this.searchSignatureDateCTRL.IGStyleSetName = "";
            this.searchSignatureDateCTRL.Location = new System.Drawing.Point(3, 3);
            this.searchSignatureDateCTRL.Name = "searchSignatureDateCTRL";
            this.searchSignatureDateCTRL.ShowChecked = false;
            this.searchSignatureDateCTRL.ShowVisible = false;
            this.searchSignatureDateCTRL.Size = new System.Drawing.Size(210, 80);
            this.searchSignatureDateCTRL.TabIndex = 34;
            this.searchSignatureDateCTRL.To = new System.DateTime(9999, 12, 31, 0, 0, 0, 0);
            this.searchSignatureDateCTRL.Type = TelsaVio.Client.Win.App.Forms.Controls.DateTypeEnum.Signed;
            // 
            // cmdRunSearch
            // 
            this.cmdRunSearch.Location = new System.Drawing.Point(405, 53);
            this.cmdRunSearch.Name = "cmdRunSearch";
            this.cmdRunSearch.Size = new System.Drawing.Size(150, 30);
            this.cmdRunSearch.TabIndex = 31;
            this.cmdRunSearch.Text = "Search ...";
            this.cmdRunSearch.Click += new System.EventHandler(this.cmdRunSearch_Click);
            // 
            // grdData
            // 
            this.grdData.Cursor = System.Windows.Forms.Cursors.Default;
            this.grdData.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            this.grdData.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.grdData.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.grdData.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.grdData.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.grdData.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.grdData.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grdData.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grdData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdData.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grdData.HeaderTooltipMessage = null;
            this.grdData.Location = new System.Drawing.Point(0, 17);
            this.grdData.Name = "grdData";
            this.grdData.Size = new System.Drawing.Size(1009, 193);
            this.grdData.TabIndex = 38;
            this.grdData.DoubleClick += new System.EventHandler(this.grdData_DoubleClick);
            // 
            // tbmMain
            // 
            this.tbmMain.DesignerFlags = 1;
            this.tbmMain.DockWithinContainer = this.panData;
            this.tbmMain.ImageSizeSmall = new System.Drawing.Size(24, 24);
            this.tbmMain.MdiMergeable = false;
            this.tbmMain.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
            this.tbmMain.ShowFontNamesInFont = false;
            this.tbmMain.ShowFullMenusDelay = 0;
            this.tbmMain.ShowQuickCustomizeButton = false;
            tbarMain.DockedColumn = 0;
            tbarMain.DockedRow = 0;
            tbarMain.Settings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            tbarMain.Text = "Main";
            this.tbmMain.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            tbarMain});
            this.tbmMain.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            this.tbmMain.ToolbarSettings.CaptionPlacement = Infragistics.Win.TextPlacement.BelowImage;
            this.tbmMain.ToolbarSettings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            this.tbmMain.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.tbmMain_ToolClick);
            // 
            // panData
            // 
            this.panData.Controls.Add(this.grdData);
            this.panData.Controls.Add(this._toolbars_Dock_Area_Left);
            this.panData.Controls.Add(this._toolbars_Dock_Area_Right);
            this.panData.Controls.Add(this._toolbars_Dock_Area_Top);
            this.panData.Controls.Add(this._toolbars_Dock_Area_Bottom);
            this.panData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panData.Location = new System.Drawing.Point(0, 90);
            this.panData.Name = "panData";
            this.panData.Size = new System.Drawing.Size(1009, 210);
            this.panData.TabIndex = 6;
            // 
            // _toolbars_Dock_Area_Left
            // 
            this._toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grip;
            this._toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 17);
            this._toolbars_Dock_Area_Left.Name = "_toolbars_Dock_Area_Left";
            this._toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 193);
            this._toolbars_Dock_Area_Left.ToolbarsManager = this.tbmMain;
            // 
            // _toolbars_Dock_Area_Right
            // 
            this._toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grip;
            this._toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._toolbars_Dock_Area_Right.Location = new System.Drawing.Point(1009, 17);
            this._toolbars_Dock_Area_Right.Name = "_toolbars_Dock_Area_Right";
            this._toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 193);
            this._toolbars_Dock_Area_Right.ToolbarsManager = this.tbmMain;
            // 
            // _toolbars_Dock_Area_Top
            // 
            this._toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grip;
            this._toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._toolbars_Dock_Area_Top.Name = "_toolbars_Dock_Area_Top";
            this._toolbars_Dock_Area_Top.Size = new System.Drawing.Size(1009, 17);
            this._toolbars_Dock_Area_Top.ToolbarsManager = this.tbmMain;
            // 
            // _toolbars_Dock_Area_Bottom
            // 
            this._toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grip;
            this._toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 210);
            this._toolbars_Dock_Area_Bottom.Name = "_toolbars_Dock_Area_Bottom";
            this._toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(1009, 0);
            this._toolbars_Dock_Area_Bottom.ToolbarsManager = this.tbmMain;
            // 
            // panel1
            // 
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel1.Controls.Add(this.searchSignatureDateCTRL);
            this.panel1.Controls.Add(this.chkIncludeExpDiary);
            this.panel1.Controls.Add(this.cmdRunSearch);
            this.panel1.Controls.Add(this.chkIncludeContract);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1009, 90);
            this.panel1.TabIndex = 35;
            // 
            // FinanceSearchCTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panData);
            this.Controls.Add(this.panel1);
            this.Name = "FinanceSearchCTRL";
            this.Size = new System.Drawing.Size(1009, 300);
            this.Load += new System.EventHandler(this.FinanceSearchCTRL_Load);
            ((System.ComponentModel.ISupportInitialize)(this.grdData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbmMain)).EndInit();
            this.panData.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private MultiSortGrid grdData;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager tbmMain;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _toolbars_Dock_Area_Bottom;
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panData;
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panel1;
        private TelsaVio.Client.Win.App.Forms.Controls.SearchDateCTRL searchSignatureDateCTRL;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkIncludeExpDiary;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkIncludeContract;
        private Infragistics.Win.Misc.UltraButton cmdRunSearch;
    }
}
#pragma warning restore 1591
