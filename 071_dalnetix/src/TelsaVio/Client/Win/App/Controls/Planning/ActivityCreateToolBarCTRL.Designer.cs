namespace TelsaVio.Client.Win.App.Controls.Planning
{
    public partial class ActivityCreateToolBarCTRL : Base.Services.AppBaseUserControl
    {
        private System.ComponentModel.IContainer components;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager tbmMain;
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL AppBaseUserControl_Fill_Panel;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _AppBaseUserControl_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _AppBaseUserControl_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _AppBaseUserControl_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _AppBaseUserControl_Toolbars_Dock_Area_Bottom;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("tbMain");
            this.AppBaseUserControl_Fill_Panel = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this._AppBaseUserControl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.tbmMain = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._AppBaseUserControl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._AppBaseUserControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            ((System.ComponentModel.ISupportInitialize)(this.tbmMain)).BeginInit();
            this.SuspendLayout();
            // 
            // AppBaseUserControl_Fill_Panel
            // 
            this.AppBaseUserControl_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            this.AppBaseUserControl_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AppBaseUserControl_Fill_Panel.Location = new System.Drawing.Point(0, 17);
            this.AppBaseUserControl_Fill_Panel.Name = "AppBaseUserControl_Fill_Panel";
            this.AppBaseUserControl_Fill_Panel.Size = new System.Drawing.Size(755, 44);
            this.AppBaseUserControl_Fill_Panel.TabIndex = 0;
            // 
            // _AppBaseUserControl_Toolbars_Dock_Area_Left
            // 
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 17);
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.Name = "_AppBaseUserControl_Toolbars_Dock_Area_Left";
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 44);
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.ToolbarsManager = this.tbmMain;
            // 
            // tbmMain
            // 
            this.tbmMain.DesignerFlags = 1;
            this.tbmMain.DockWithinContainer = this;
            this.tbmMain.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.UseLargeImages = Infragistics.Win.DefaultableBoolean.True;
            ultraToolbar1.Text = "Main Toolbar";
            this.tbmMain.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
            this.tbmMain.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            this.tbmMain.ToolbarModified += new Infragistics.Win.UltraWinToolbars.ToolbarModifiedEventHandler(this.tbmMain_ToolbarModified);
            this.tbmMain.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.tbmMain_ToolClick);
            this.tbmMain.ToolValueChanged += new Infragistics.Win.UltraWinToolbars.ToolEventHandler(this.tbmMain_ToolValueChanged);
            // 
            // _AppBaseUserControl_Toolbars_Dock_Area_Right
            // 
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(755, 17);
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.Name = "_AppBaseUserControl_Toolbars_Dock_Area_Right";
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 44);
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
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(755, 17);
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.ToolbarsManager = this.tbmMain;
            // 
            // _AppBaseUserControl_Toolbars_Dock_Area_Bottom
            // 
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 61);
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.Name = "_AppBaseUserControl_Toolbars_Dock_Area_Bottom";
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(755, 0);
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.tbmMain;
            // 
            // ActivityCreateToolBarCTRL
            // 
            this.Controls.Add(this.AppBaseUserControl_Fill_Panel);
            this.Controls.Add(this._AppBaseUserControl_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._AppBaseUserControl_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._AppBaseUserControl_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._AppBaseUserControl_Toolbars_Dock_Area_Bottom);
            this.Name = "ActivityCreateToolBarCTRL";
            this.Size = new System.Drawing.Size(755, 61);
            ((System.ComponentModel.ISupportInitialize)(this.tbmMain)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
