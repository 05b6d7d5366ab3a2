namespace welvolor.dalnetix.Client.Win.App.Forms.Details
{
    partial class TMDetailFRM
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("tbMain");
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar2 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("tbData");
            Infragistics.Win.UltraWinToolbars.ControlContainerTool controlContainerTool1 = new Infragistics.Win.UltraWinToolbars.ControlContainerTool("tbData_cct");
            this.improvedPanelCTRL1 = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this._TMDetailFRM_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.tbmMain = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._TMDetailFRM_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._TMDetailFRM_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._TMDetailFRM_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.improvedPanelCTRL2 = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.improvedPanelCTRL2_Fill_Panel = new System.Windows.Forms.Panel();
            this.tabData = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this._improvedPanelCTRL2_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.tbmData = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._improvedPanelCTRL2_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._improvedPanelCTRL2_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._improvedPanelCTRL2_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            ((System.ComponentModel.ISupportInitialize)(this.tbmMain)).BeginInit();
            this.improvedPanelCTRL2.SuspendLayout();
            this.improvedPanelCTRL2_Fill_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabData)).BeginInit();
            this.tabData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbmData)).BeginInit();
            this.SuspendLayout();
            // 
            // improvedPanelCTRL1
            // 
            this.improvedPanelCTRL1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.improvedPanelCTRL1.Dock = System.Windows.Forms.DockStyle.Top;
            this.improvedPanelCTRL1.Location = new System.Drawing.Point(0, 17);
            this.improvedPanelCTRL1.Name = "improvedPanelCTRL1";
            this.improvedPanelCTRL1.Size = new System.Drawing.Size(723, 128);
            this.improvedPanelCTRL1.TabIndex = 0;
            // 
            // _TMDetailFRM_Toolbars_Dock_Area_Left
            // 
            this._TMDetailFRM_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._TMDetailFRM_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._TMDetailFRM_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._TMDetailFRM_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._TMDetailFRM_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 17);
            this._TMDetailFRM_Toolbars_Dock_Area_Left.Name = "_TMDetailFRM_Toolbars_Dock_Area_Left";
            this._TMDetailFRM_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 657);
            this._TMDetailFRM_Toolbars_Dock_Area_Left.ToolbarsManager = this.tbmMain;
            // 
            // tbmMain
            // 
            this.tbmMain.DesignerFlags = 1;
            this.tbmMain.DockWithinContainer = this;
            this.tbmMain.DockWithinContainerBaseType = typeof(TelsaVio.Client.Win.Base.Services.AppBaseForm);
            this.tbmMain.ImageSizeSmall = new System.Drawing.Size(24, 24);
            this.tbmMain.MdiMergeable = false;
            this.tbmMain.ShowFontNamesInFont = false;
            this.tbmMain.ShowFullMenusDelay = 0;
            this.tbmMain.ShowMenuShadows = Infragistics.Win.DefaultableBoolean.True;
            this.tbmMain.ShowQuickCustomizeButton = false;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.Settings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            ultraToolbar1.Text = "tbMain";
            this.tbmMain.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
            this.tbmMain.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.tbmMain_ToolClick);
            // 
            // _TMDetailFRM_Toolbars_Dock_Area_Right
            // 
            this._TMDetailFRM_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._TMDetailFRM_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._TMDetailFRM_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._TMDetailFRM_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._TMDetailFRM_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(723, 17);
            this._TMDetailFRM_Toolbars_Dock_Area_Right.Name = "_TMDetailFRM_Toolbars_Dock_Area_Right";
            this._TMDetailFRM_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 657);
            this._TMDetailFRM_Toolbars_Dock_Area_Right.ToolbarsManager = this.tbmMain;
            // 
            // _TMDetailFRM_Toolbars_Dock_Area_Top
            // 
            this._TMDetailFRM_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._TMDetailFRM_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._TMDetailFRM_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._TMDetailFRM_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._TMDetailFRM_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._TMDetailFRM_Toolbars_Dock_Area_Top.Name = "_TMDetailFRM_Toolbars_Dock_Area_Top";
            this._TMDetailFRM_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(723, 17);
            this._TMDetailFRM_Toolbars_Dock_Area_Top.ToolbarsManager = this.tbmMain;
            // 
            // _TMDetailFRM_Toolbars_Dock_Area_Bottom
            // 
            this._TMDetailFRM_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._TMDetailFRM_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._TMDetailFRM_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._TMDetailFRM_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._TMDetailFRM_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 674);
            this._TMDetailFRM_Toolbars_Dock_Area_Bottom.Name = "_TMDetailFRM_Toolbars_Dock_Area_Bottom";
            this._TMDetailFRM_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(723, 0);
            this._TMDetailFRM_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.tbmMain;
            // 
            // improvedPanelCTRL2
            // 
            this.improvedPanelCTRL2.Controls.Add(this.improvedPanelCTRL2_Fill_Panel);
            this.improvedPanelCTRL2.Controls.Add(this._improvedPanelCTRL2_Toolbars_Dock_Area_Left);
            this.improvedPanelCTRL2.Controls.Add(this._improvedPanelCTRL2_Toolbars_Dock_Area_Right);
            this.improvedPanelCTRL2.Controls.Add(this._improvedPanelCTRL2_Toolbars_Dock_Area_Top);
            this.improvedPanelCTRL2.Controls.Add(this._improvedPanelCTRL2_Toolbars_Dock_Area_Bottom);
            this.improvedPanelCTRL2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.improvedPanelCTRL2.Location = new System.Drawing.Point(0, 145);
            this.improvedPanelCTRL2.Name = "improvedPanelCTRL2";
            this.improvedPanelCTRL2.Size = new System.Drawing.Size(723, 529);
            this.improvedPanelCTRL2.TabIndex = 5;
            // 
            // improvedPanelCTRL2_Fill_Panel
            // 
            this.improvedPanelCTRL2_Fill_Panel.Controls.Add(this.tabData);
            this.improvedPanelCTRL2_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            this.improvedPanelCTRL2_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.improvedPanelCTRL2_Fill_Panel.Location = new System.Drawing.Point(0, 17);
            this.improvedPanelCTRL2_Fill_Panel.Name = "improvedPanelCTRL2_Fill_Panel";
            this.improvedPanelCTRL2_Fill_Panel.Size = new System.Drawing.Size(723, 512);
            this.improvedPanelCTRL2_Fill_Panel.TabIndex = 0;
            // 
            // tabData
            // 
            this.tabData.Controls.Add(this.ultraTabSharedControlsPage1);
            this.tabData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabData.Location = new System.Drawing.Point(0, 0);
            this.tabData.Name = "tabData";
            this.tabData.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.tabData.Size = new System.Drawing.Size(723, 512);
            this.tabData.TabIndex = 1;
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(1, 20);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(719, 489);
            // 
            // _improvedPanelCTRL2_Toolbars_Dock_Area_Left
            // 
            this._improvedPanelCTRL2_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._improvedPanelCTRL2_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._improvedPanelCTRL2_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._improvedPanelCTRL2_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._improvedPanelCTRL2_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 17);
            this._improvedPanelCTRL2_Toolbars_Dock_Area_Left.Name = "_improvedPanelCTRL2_Toolbars_Dock_Area_Left";
            this._improvedPanelCTRL2_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 512);
            this._improvedPanelCTRL2_Toolbars_Dock_Area_Left.ToolbarsManager = this.tbmData;
            // 
            // tbmData
            // 
            this.tbmData.DesignerFlags = 1;
            this.tbmData.DockWithinContainer = this.improvedPanelCTRL2;
            this.tbmData.ImageSizeSmall = new System.Drawing.Size(24, 24);
            this.tbmData.MdiMergeable = false;
            this.tbmData.ShowFontNamesInFont = false;
            this.tbmData.ShowFullMenusDelay = 0;
            this.tbmData.ShowMenuShadows = Infragistics.Win.DefaultableBoolean.True;
            this.tbmData.ShowQuickCustomizeButton = false;
            ultraToolbar2.DockedColumn = 0;
            ultraToolbar2.DockedRow = 0;
            ultraToolbar2.Settings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            ultraToolbar2.Text = "tbData";
            this.tbmData.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar2});
            this.tbmData.ToolbarSettings.CaptionPlacement = Infragistics.Win.TextPlacement.BelowImage;
            controlContainerTool1.SharedProps.Caption = "tbData_cct";
            controlContainerTool1.SharedProps.CustomizerCaption = "Show Reps";
            controlContainerTool1.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.DefaultForToolType;
            controlContainerTool1.SharedProps.Width = 75;
            this.tbmData.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            controlContainerTool1});
            this.tbmData.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.tbmData_ToolClick);
            // 
            // _improvedPanelCTRL2_Toolbars_Dock_Area_Right
            // 
            this._improvedPanelCTRL2_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._improvedPanelCTRL2_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._improvedPanelCTRL2_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._improvedPanelCTRL2_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._improvedPanelCTRL2_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(723, 17);
            this._improvedPanelCTRL2_Toolbars_Dock_Area_Right.Name = "_improvedPanelCTRL2_Toolbars_Dock_Area_Right";
            this._improvedPanelCTRL2_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 512);
            this._improvedPanelCTRL2_Toolbars_Dock_Area_Right.ToolbarsManager = this.tbmData;
            // 
            // _improvedPanelCTRL2_Toolbars_Dock_Area_Top
            // 
            this._improvedPanelCTRL2_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._improvedPanelCTRL2_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._improvedPanelCTRL2_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._improvedPanelCTRL2_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._improvedPanelCTRL2_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._improvedPanelCTRL2_Toolbars_Dock_Area_Top.Name = "_improvedPanelCTRL2_Toolbars_Dock_Area_Top";
            this._improvedPanelCTRL2_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(723, 17);
            this._improvedPanelCTRL2_Toolbars_Dock_Area_Top.ToolbarsManager = this.tbmData;
            // 
            // _improvedPanelCTRL2_Toolbars_Dock_Area_Bottom
            // 
            this._improvedPanelCTRL2_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._improvedPanelCTRL2_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._improvedPanelCTRL2_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._improvedPanelCTRL2_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._improvedPanelCTRL2_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 529);
            this._improvedPanelCTRL2_Toolbars_Dock_Area_Bottom.Name = "_improvedPanelCTRL2_Toolbars_Dock_Area_Bottom";
            this._improvedPanelCTRL2_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(723, 0);
            this._improvedPanelCTRL2_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.tbmData;
            // 
            // TMDetailFRM
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(723, 674);
            this.Controls.Add(this.improvedPanelCTRL2);
            this.Controls.Add(this.improvedPanelCTRL1);
            this.Controls.Add(this._TMDetailFRM_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._TMDetailFRM_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._TMDetailFRM_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._TMDetailFRM_Toolbars_Dock_Area_Bottom);
            this.Name = "TMDetailFRM";
            this.Text = "TMDetailFRM";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TMDetailFRM_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.tbmMain)).EndInit();
            this.improvedPanelCTRL2.ResumeLayout(false);
            this.improvedPanelCTRL2_Fill_Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabData)).EndInit();
            this.tabData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tbmData)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL improvedPanelCTRL1;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager tbmMain;
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL improvedPanelCTRL2;
        private System.Windows.Forms.Panel improvedPanelCTRL2_Fill_Panel;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _improvedPanelCTRL2_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager tbmData;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _improvedPanelCTRL2_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _improvedPanelCTRL2_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _improvedPanelCTRL2_Toolbars_Dock_Area_Bottom;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _TMDetailFRM_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _TMDetailFRM_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _TMDetailFRM_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _TMDetailFRM_Toolbars_Dock_Area_Bottom;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl tabData;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
    }
}
