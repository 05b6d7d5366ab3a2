namespace welvolor.dalnetix.Client.Win.App.Controls.Finance.ExpenseDiary
{
    partial class RptEdBudgetCTRL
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
            if( disposing && components != null )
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RptEdBudgetCTRL));
            Infragistics.Win.UltraWinToolbars.UltraToolbar tbMain = new Infragistics.Win.UltraWinToolbars.UltraToolbar("tbMain");
            this.ilstToolbar = new System.Windows.Forms.ImageList(components);
            this.grdMain = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.lblGridInfoFound = new Infragistics.Win.Misc.UltraLabel();
            this._rptEdBudgetCTRL_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.tbmMain = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._rptEdBudgetCTRL_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._rptEdBudgetCTRL_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._rptEdBudgetCTRL_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            ((System.ComponentModel.ISupportInitialize)(this.grdMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbmMain)).BeginInit();
            this.SuspendLayout();
            // 
            // ilstToolbar
            // 
            this.ilstToolbar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilstToolbar.ImageStream")));
            this.ilstToolbar.TransparentColor = System.Drawing.Color.Transparent;
            this.ilstToolbar.Images.SetKeyName(0, "ilstBaseMainSmall15.png");
            this.ilstToolbar.Images.SetKeyName(1, "ilstToolbar9.png");
            this.ilstToolbar.Images.SetKeyName(2, "ilstToolbar8.png");
            this.ilstToolbar.Images.SetKeyName(3, "ilstBaseMainSmall9.png");
            this.ilstToolbar.Images.SetKeyName(4, "ilstBaseMainSmall15.png");
            // 
            // grdMain
            // 
            this.grdMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdMain.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.grdMain.Location = new System.Drawing.Point(0, 23);
            this.grdMain.Name = "grdMain";
            this.grdMain.Size = new System.Drawing.Size(662, 338);
            this.grdMain.TabIndex = 0;
            // 
            // lblGridInfoFound
            // 
            this.lblGridInfoFound.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblGridInfoFound.Location = new System.Drawing.Point(0, 361);
            this.lblGridInfoFound.Name = "lblGridInfoFound";
            this.lblGridInfoFound.Size = new System.Drawing.Size(662, 13);
            this.lblGridInfoFound.TabIndex = 5;
            this.lblGridInfoFound.Text = "(0 records)";
            // 
            // _rptEdBudgetCTRL_Toolbars_Dock_Area_Left
            // 
            this._rptEdBudgetCTRL_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._rptEdBudgetCTRL_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._rptEdBudgetCTRL_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._rptEdBudgetCTRL_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._rptEdBudgetCTRL_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 23);
            this._rptEdBudgetCTRL_Toolbars_Dock_Area_Left.Name = "_rptEdBudgetCTRL_Toolbars_Dock_Area_Left";
            this._rptEdBudgetCTRL_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 351);
            this._rptEdBudgetCTRL_Toolbars_Dock_Area_Left.ToolbarsManager = this.tbmMain;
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
            this.tbmMain.ToolbarSettings.CaptionPlacement = Infragistics.Win.TextPlacement.Center;
            this.tbmMain.ToolbarSettings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            this.tbmMain.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.tbmMain_ToolClick);
            // 
            // _rptEdBudgetCTRL_Toolbars_Dock_Area_Right
            // 
            this._rptEdBudgetCTRL_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._rptEdBudgetCTRL_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._rptEdBudgetCTRL_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._rptEdBudgetCTRL_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._rptEdBudgetCTRL_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(662, 23);
            this._rptEdBudgetCTRL_Toolbars_Dock_Area_Right.Name = "_rptEdBudgetCTRL_Toolbars_Dock_Area_Right";
            this._rptEdBudgetCTRL_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 351);
            this._rptEdBudgetCTRL_Toolbars_Dock_Area_Right.ToolbarsManager = this.tbmMain;
            // 
            // _rptEdBudgetCTRL_Toolbars_Dock_Area_Top
            // 
            this._rptEdBudgetCTRL_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._rptEdBudgetCTRL_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._rptEdBudgetCTRL_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._rptEdBudgetCTRL_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._rptEdBudgetCTRL_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._rptEdBudgetCTRL_Toolbars_Dock_Area_Top.Name = "_rptEdBudgetCTRL_Toolbars_Dock_Area_Top";
            this._rptEdBudgetCTRL_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(662, 23);
            this._rptEdBudgetCTRL_Toolbars_Dock_Area_Top.ToolbarsManager = this.tbmMain;
            // 
            // _rptEdBudgetCTRL_Toolbars_Dock_Area_Bottom
            // 
            this._rptEdBudgetCTRL_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._rptEdBudgetCTRL_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._rptEdBudgetCTRL_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._rptEdBudgetCTRL_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._rptEdBudgetCTRL_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 374);
            this._rptEdBudgetCTRL_Toolbars_Dock_Area_Bottom.Name = "_rptEdBudgetCTRL_Toolbars_Dock_Area_Bottom";
            this._rptEdBudgetCTRL_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(662, 0);
            this._rptEdBudgetCTRL_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.tbmMain;
            // 
            // RptEdBudgetCTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grdMain);
            this.Controls.Add(this.lblGridInfoFound);
            this.Controls.Add(this._rptEdBudgetCTRL_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._rptEdBudgetCTRL_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._rptEdBudgetCTRL_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._rptEdBudgetCTRL_Toolbars_Dock_Area_Bottom);
            this.Name = "RptEdBudgetCTRL";
            this.Size = new System.Drawing.Size(662, 374);
            ((System.ComponentModel.ISupportInitialize)(this.grdMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbmMain)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager tbmMain;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _rptEdBudgetCTRL_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _rptEdBudgetCTRL_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _rptEdBudgetCTRL_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _rptEdBudgetCTRL_Toolbars_Dock_Area_Bottom;
        private System.Windows.Forms.ImageList ilstToolbar;
        private Infragistics.Win.UltraWinGrid.UltraGrid grdMain;
        private Infragistics.Win.Misc.UltraLabel lblGridInfoFound;
    }
}
