namespace TelsaVio.Client.Win.App.Controls
{
    partial class InstitutionListCTRL
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("ultraToolbar1");
            this._AppBaseUserControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.ultraToolbarsManager1 = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this.grdData = new welvolor.dalnetix.Client.Win.App.Controls.MultiSortGrid();
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).BeginInit();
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
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(628, 23);
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // ultraToolbarsManager1
            // 
            this.ultraToolbarsManager1.DesignerFlags = 1;
            this.ultraToolbarsManager1.DockWithinContainer = this;
            this.ultraToolbarsManager1.ImageSizeSmall = new System.Drawing.Size(24, 24);
            this.ultraToolbarsManager1.SettingsKey = "InstitutionListCTRL.ultraToolbarsManager1";
            this.ultraToolbarsManager1.ShowFullMenusDelay = 500;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.Text = "ultraToolbar1";
            this.ultraToolbarsManager1.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
            this.ultraToolbarsManager1.ToolbarSettings.CaptionPlacement = Infragistics.Win.TextPlacement.BelowImage;
            this.ultraToolbarsManager1.ToolbarSettings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            this.ultraToolbarsManager1.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.ultraToolbarsManager1_ToolClick);
            // 
            // grdData
            // 
            this.grdData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdData.Location = new System.Drawing.Point(0, 23);
            this.grdData.Name = "grdData";
            this.grdData.Size = new System.Drawing.Size(628, 273);
            this.grdData.TabIndex = 4;
            this.grdData.DoubleClickRow += new Infragistics.Win.UltraWinGrid.DoubleClickRowEventHandler(this.grdData_DoubleClickRow);
            // 
            // RichUltraGridCTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grdData);
            this.Controls.Add(this._AppBaseUserControl_Toolbars_Dock_Area_Top);
            this.Name = "InstitutionListCTRL";
            this.Size = new System.Drawing.Size(628, 296);
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdData)).EndInit();
            this.ResumeLayout(false);
        }

        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ultraToolbarsManager1;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _AppBaseUserControl_Toolbars_Dock_Area_Top;
        private welvolor.dalnetix.Client.Win.App.Controls.MultiSortGrid grdData;
    }
}
