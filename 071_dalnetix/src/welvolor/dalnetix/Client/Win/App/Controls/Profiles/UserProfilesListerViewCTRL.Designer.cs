namespace welvolor.dalnetix.Client.Win.App.Controls.Profiles
{
    partial class UserProfilesListerViewCTRL
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("tlb_commands");
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar2 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("tlb_print");
            this.tabMain = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this._UserProfilesListerViewCTRL_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.tlbMain = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._UserProfilesListerViewCTRL_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._UserProfilesListerViewCTRL_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._UserProfilesListerViewCTRL_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            ((System.ComponentModel.ISupportInitialize)(this.tabMain)).BeginInit();
            this.tabMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tlbMain)).BeginInit();
            this.SuspendLayout();
            // 
            // tabMain
            // 
            this.tabMain.Controls.Add(this.ultraTabSharedControlsPage1);
            this.tabMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabMain.Location = new System.Drawing.Point(0, 23);
            this.tabMain.Name = "tabMain";
            this.tabMain.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.tabMain.Size = new System.Drawing.Size(698, 221);
            this.tabMain.TabIndex = 0;
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(1, 20);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(694, 198);
            // 
            // _UserProfilesListerViewCTRL_Toolbars_Dock_Area_Left
            // 
            this._UserProfilesListerViewCTRL_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._UserProfilesListerViewCTRL_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._UserProfilesListerViewCTRL_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._UserProfilesListerViewCTRL_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._UserProfilesListerViewCTRL_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 23);
            this._UserProfilesListerViewCTRL_Toolbars_Dock_Area_Left.Name = "_UserProfilesListerViewCTRL_Toolbars_Dock_Area_Left";
            this._UserProfilesListerViewCTRL_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 221);
            this._UserProfilesListerViewCTRL_Toolbars_Dock_Area_Left.ToolbarsManager = this.tlbMain;
            // 
            // tlbMain
            // 
            this.tlbMain.DesignerFlags = 1;
            this.tlbMain.DockWithinContainer = this;
            this.tlbMain.ImageSizeSmall = new System.Drawing.Size(24, 24);
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.FloatingLocation = new System.Drawing.Point(1354, 261);
            ultraToolbar1.FloatingSize = new System.Drawing.Size(128, 24);
            ultraToolbar1.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.FillEntireRow = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            ultraToolbar1.Text = "tlb_commands";
            ultraToolbar2.DockedColumn = 1;
            ultraToolbar2.DockedRow = 0;
            ultraToolbar2.Settings.FillEntireRow = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar2.Text = "tlb_print";
            this.tlbMain.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1,
            ultraToolbar2});
            this.tlbMain.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.tlbMain_ToolClick);
            // 
            // _UserProfilesListerViewCTRL_Toolbars_Dock_Area_Right
            // 
            this._UserProfilesListerViewCTRL_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._UserProfilesListerViewCTRL_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._UserProfilesListerViewCTRL_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._UserProfilesListerViewCTRL_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._UserProfilesListerViewCTRL_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(698, 23);
            this._UserProfilesListerViewCTRL_Toolbars_Dock_Area_Right.Name = "_UserProfilesListerViewCTRL_Toolbars_Dock_Area_Right";
            this._UserProfilesListerViewCTRL_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 221);
            this._UserProfilesListerViewCTRL_Toolbars_Dock_Area_Right.ToolbarsManager = this.tlbMain;
            // 
            // _UserProfilesListerViewCTRL_Toolbars_Dock_Area_Top
            // 
            this._UserProfilesListerViewCTRL_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._UserProfilesListerViewCTRL_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._UserProfilesListerViewCTRL_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._UserProfilesListerViewCTRL_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._UserProfilesListerViewCTRL_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._UserProfilesListerViewCTRL_Toolbars_Dock_Area_Top.Name = "_UserProfilesListerViewCTRL_Toolbars_Dock_Area_Top";
            this._UserProfilesListerViewCTRL_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(698, 23);
            this._UserProfilesListerViewCTRL_Toolbars_Dock_Area_Top.ToolbarsManager = this.tlbMain;
            // 
            // _UserProfilesListerViewCTRL_Toolbars_Dock_Area_Bottom
            // 
            this._UserProfilesListerViewCTRL_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._UserProfilesListerViewCTRL_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._UserProfilesListerViewCTRL_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._UserProfilesListerViewCTRL_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._UserProfilesListerViewCTRL_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 244);
            this._UserProfilesListerViewCTRL_Toolbars_Dock_Area_Bottom.Name = "_UserProfilesListerViewCTRL_Toolbars_Dock_Area_Bottom";
            this._UserProfilesListerViewCTRL_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(698, 0);
            this._UserProfilesListerViewCTRL_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.tlbMain;
            // 
            // UserProfilesListerViewCTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabMain);
            this.Controls.Add(this._UserProfilesListerViewCTRL_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._UserProfilesListerViewCTRL_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._UserProfilesListerViewCTRL_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._UserProfilesListerViewCTRL_Toolbars_Dock_Area_Top);
            this.Name = "UserProfilesListerViewCTRL";
            this.Size = new System.Drawing.Size(698, 244);
            ((System.ComponentModel.ISupportInitialize)(this.tabMain)).EndInit();
            this.tabMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tlbMain)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private Infragistics.Win.UltraWinTabControl.UltraTabControl tabMain;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager tlbMain;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _UserProfilesListerViewCTRL_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _UserProfilesListerViewCTRL_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _UserProfilesListerViewCTRL_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _UserProfilesListerViewCTRL_Toolbars_Dock_Area_Bottom;
    }
}
