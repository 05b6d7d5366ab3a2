namespace TelsaVio.Client.Win.App.Controls.Finance.ExpenseDiary
{
    partial class RptEdSummaryCTRL
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private global::welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panBottom;
        private System.Windows.Forms.FlowLayoutPanel flpLegend;
        private Infragistics.Win.Misc.UltraLabel lblLegend;
        private Infragistics.Win.Misc.UltraLabel lblEntryStatus_Added;
        private Infragistics.Win.Misc.UltraLabel lblEntryStatus_OK;
        private Infragistics.Win.Misc.UltraLabel lblEntryStatus_Modified;
        private Infragistics.Win.Misc.UltraLabel lblEntryStatus_Moved;
        private Infragistics.Win.Misc.UltraLabel lblEntryStatus_Deleted;
        private Infragistics.Win.Misc.UltraLabel lblDoesntCount;


        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RptEdSummaryCTRL));
            Infragistics.Win.UltraWinToolbars.UltraToolbar tbMain = new Infragistics.Win.UltraWinToolbars.UltraToolbar("tbMain");
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
            this.ilstToolbar = new System.Windows.Forms.ImageList(this.components);
            this.tbmMain = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.lblGridInfo = new Infragistics.Win.Misc.UltraLabel();
            this.grdMain = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.panBottom = new global::welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.flpLegend = new System.Windows.Forms.FlowLayoutPanel();
            this.lblLegend = new Infragistics.Win.Misc.UltraLabel();
            this.lblEntryStatus_Added = new Infragistics.Win.Misc.UltraLabel();
            this.lblEntryStatus_OK = new Infragistics.Win.Misc.UltraLabel();
            this.lblEntryStatus_Modified = new Infragistics.Win.Misc.UltraLabel();
            this.lblEntryStatus_Moved = new Infragistics.Win.Misc.UltraLabel();
            this.lblEntryStatus_Deleted = new Infragistics.Win.Misc.UltraLabel();
            this.lblDoesntCount = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.tbmMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdMain)).BeginInit();
            this.panBottom.SuspendLayout();
            this.flpLegend.SuspendLayout();
            this.SuspendLayout();
            // 
            // ilstToolbar
            // 
            this.ilstToolbar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilstToolbar.ImageStream")));
            this.ilstToolbar.TransparentColor = System.Drawing.Color.Transparent;
            this.ilstToolbar.Images.SetKeyName(0, "");
            this.ilstToolbar.Images.SetKeyName(1, "");
            this.ilstToolbar.Images.SetKeyName(2, "");
            this.ilstToolbar.Images.SetKeyName(3, "");
            this.ilstToolbar.Images.SetKeyName(4, "");
            this.ilstToolbar.Images.SetKeyName(5, "");
            this.ilstToolbar.Images.SetKeyName(6, "");
            this.ilstToolbar.Images.SetKeyName(7, "");
            this.ilstToolbar.Images.SetKeyName(8, "");
            this.ilstToolbar.Images.SetKeyName(9, "");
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
            tbMain.DockedColumn = 0;
            tbMain.DockedRow = 0;
            tbMain.Text = "Main Toolbar";
            this.tbmMain.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            tbMain});
            this.tbmMain.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            this.tbmMain.ToolbarSettings.CaptionPlacement = Infragistics.Win.TextPlacement.BelowImage;
            this.tbmMain.ToolbarSettings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageOnlyOnToolbars;
            this.tbmMain.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // _PersonDetail1FRM_Toolbars_Dock_Area_Top
            // 
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.Name = "_PersonDetail1FRM_Toolbars_Dock_Area_Top";
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(865, 23);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.ToolbarsManager = this.tbmMain;
            // 
            // _PersonDetail1FRM_Toolbars_Dock_Area_Bottom
            // 
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 207);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.Name = "_PersonDetail1FRM_Toolbars_Dock_Area_Bottom";
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(865, 0);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.tbmMain;
            // 
            // _PersonDetail1FRM_Toolbars_Dock_Area_Left
            // 
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 23);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.Name = "_PersonDetail1FRM_Toolbars_Dock_Area_Left";
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 184);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.ToolbarsManager = this.tbmMain;
            // 
            // _PersonDetail1FRM_Toolbars_Dock_Area_Right
            // 
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(865, 23);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.Name = "_PersonDetail1FRM_Toolbars_Dock_Area_Right";
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 184);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.ToolbarsManager = this.tbmMain;
            // 
            // lblGridInfo
            // 
            this.lblGridInfo.AutoSize = true;
            this.lblGridInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblGridInfo.Location = new System.Drawing.Point(0, 0);
            this.lblGridInfo.Name = "lblGridInfo";
            this.lblGridInfo.Size = new System.Drawing.Size(865, 15);
            this.lblGridInfo.TabIndex = 34;
            this.lblGridInfo.Text = "(0 records)";
            // 
            // grdMain
            // 
            this.grdMain.Cursor = System.Windows.Forms.Cursors.Default;
            this.grdMain.DisplayLayout.InterBandSpacing = 1;
            this.grdMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdMain.Location = new System.Drawing.Point(0, 23);
            this.grdMain.Name = "grdMain";
            this.grdMain.Size = new System.Drawing.Size(865, 149);
            this.grdMain.TabIndex = 35;
            // 
            // panBottom
            // 
            this.panBottom.Controls.Add(this.flpLegend);
            this.panBottom.Controls.Add(this.lblGridInfo);
            this.panBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panBottom.Location = new System.Drawing.Point(0, 172);
            this.panBottom.Name = "panBottom";
            this.panBottom.Size = new System.Drawing.Size(865, 35);
            this.panBottom.TabIndex = 40;
            // 
            // flpLegend
            // 
            this.flpLegend.Controls.Add(this.lblLegend);
            this.flpLegend.Controls.Add(this.lblEntryStatus_Added);
            this.flpLegend.Controls.Add(this.lblEntryStatus_OK);
            this.flpLegend.Controls.Add(this.lblEntryStatus_Modified);
            this.flpLegend.Controls.Add(this.lblEntryStatus_Moved);
            this.flpLegend.Controls.Add(this.lblEntryStatus_Deleted);
            this.flpLegend.Controls.Add(this.lblDoesntCount);
            this.flpLegend.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpLegend.Location = new System.Drawing.Point(0, 15);
            this.flpLegend.Margin = new System.Windows.Forms.Padding(0);
            this.flpLegend.Name = "flpLegend";
            this.flpLegend.Size = new System.Drawing.Size(865, 20);
            this.flpLegend.TabIndex = 35;
            // 
            // lblLegend
            // 
            this.lblLegend.AutoSize = true;
            this.lblLegend.Location = new System.Drawing.Point(3, 3);
            this.lblLegend.Name = "lblLegend";
            this.lblLegend.Size = new System.Drawing.Size(50, 15);
            this.lblLegend.TabIndex = 35;
            this.lblLegend.Text = "Legend:";
            // 
            // lblEntryStatus_Added
            // 
            appearance13.BackColor = System.Drawing.Color.LightYellow;
            this.lblEntryStatus_Added.Appearance = appearance13;
            this.lblEntryStatus_Added.AutoSize = true;
            this.lblEntryStatus_Added.Location = new System.Drawing.Point(62, 3);
            this.lblEntryStatus_Added.Margin = new System.Windows.Forms.Padding(6, 3, 6, 3);
            this.lblEntryStatus_Added.Name = "lblEntryStatus_Added";
            this.lblEntryStatus_Added.Size = new System.Drawing.Size(40, 15);
            this.lblEntryStatus_Added.TabIndex = 36;
            this.lblEntryStatus_Added.Text = "Added";
            this.lblEntryStatus_Added.UseAppStyling = false;
            // 
            // lblEntryStatus_OK
            // 
            appearance12.BackColor = System.Drawing.Color.LightGreen;
            this.lblEntryStatus_OK.Appearance = appearance12;
            this.lblEntryStatus_OK.AutoSize = true;
            this.lblEntryStatus_OK.Location = new System.Drawing.Point(114, 3);
            this.lblEntryStatus_OK.Margin = new System.Windows.Forms.Padding(6, 3, 6, 3);
            this.lblEntryStatus_OK.Name = "lblEntryStatus_OK";
            this.lblEntryStatus_OK.Size = new System.Drawing.Size(20, 15);
            this.lblEntryStatus_OK.TabIndex = 37;
            this.lblEntryStatus_OK.Text = "Ok";
            this.lblEntryStatus_OK.UseAppStyling = false;
            // 
            // lblEntryStatus_Modified
            // 
            appearance2.BackColor = System.Drawing.Color.LightSalmon;
            this.lblEntryStatus_Modified.Appearance = appearance2;
            this.lblEntryStatus_Modified.AutoSize = true;
            this.lblEntryStatus_Modified.Location = new System.Drawing.Point(146, 3);
            this.lblEntryStatus_Modified.Margin = new System.Windows.Forms.Padding(6, 3, 6, 3);
            this.lblEntryStatus_Modified.Name = "lblEntryStatus_Modified";
            this.lblEntryStatus_Modified.Size = new System.Drawing.Size(52, 15);
            this.lblEntryStatus_Modified.TabIndex = 38;
            this.lblEntryStatus_Modified.Text = "Modified";
            this.lblEntryStatus_Modified.UseAppStyling = false;
            // 
            // lblEntryStatus_Moved
            // 
            appearance1.BackColor = System.Drawing.Color.LightPink;
            this.lblEntryStatus_Moved.Appearance = appearance1;
            this.lblEntryStatus_Moved.AutoSize = true;
            this.lblEntryStatus_Moved.Location = new System.Drawing.Point(210, 3);
            this.lblEntryStatus_Moved.Margin = new System.Windows.Forms.Padding(6, 3, 6, 3);
            this.lblEntryStatus_Moved.Name = "lblEntryStatus_Moved";
            this.lblEntryStatus_Moved.Size = new System.Drawing.Size(41, 15);
            this.lblEntryStatus_Moved.TabIndex = 39;
            this.lblEntryStatus_Moved.Text = "Moved";
            this.lblEntryStatus_Moved.UseAppStyling = false;
            // 
            // lblEntryStatus_Deleted
            // 
            appearance10.BackColor = System.Drawing.Color.LightGray;
            this.lblEntryStatus_Deleted.Appearance = appearance10;
            this.lblEntryStatus_Deleted.AutoSize = true;
            this.lblEntryStatus_Deleted.Location = new System.Drawing.Point(263, 3);
            this.lblEntryStatus_Deleted.Margin = new System.Windows.Forms.Padding(6, 3, 6, 3);
            this.lblEntryStatus_Deleted.Name = "lblEntryStatus_Deleted";
            this.lblEntryStatus_Deleted.Size = new System.Drawing.Size(48, 15);
            this.lblEntryStatus_Deleted.TabIndex = 40;
            this.lblEntryStatus_Deleted.Text = "Deleted";
            this.lblEntryStatus_Deleted.UseAppStyling = false;
            // 
            // lblDoesntCount
            // 
            appearance30.BackColor = System.Drawing.Color.Orange;
            this.lblDoesntCount.Appearance = appearance30;
            this.lblDoesntCount.AutoSize = true;
            this.lblDoesntCount.Location = new System.Drawing.Point(323, 3);
            this.lblDoesntCount.Margin = new System.Windows.Forms.Padding(6, 3, 6, 3);
            this.lblDoesntCount.Name = "lblDoesntCount";
            this.lblDoesntCount.Size = new System.Drawing.Size(156, 15);
            this.lblDoesntCount.TabIndex = 41;
            this.lblDoesntCount.Text = "Doesn\'t count into balance";
            this.lblDoesntCount.UseAppStyling = false;
            // 
            // RptEdSummaryCTRL
            // 
            this.Controls.Add(this.grdMain);
            this.Controls.Add(this.panBottom);
            this.Controls.Add(this._PersonDetail1FRM_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._PersonDetail1FRM_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._PersonDetail1FRM_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom);
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Name = "RptEdSummaryCTRL";
            this.Size = new System.Drawing.Size(865, 207);
            ((System.ComponentModel.ISupportInitialize)(this.tbmMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdMain)).EndInit();
            this.panBottom.ResumeLayout(false);
            this.panBottom.PerformLayout();
            this.flpLegend.ResumeLayout(false);
            this.flpLegend.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
