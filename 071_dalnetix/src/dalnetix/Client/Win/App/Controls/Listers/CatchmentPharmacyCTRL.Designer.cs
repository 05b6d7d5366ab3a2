namespace dalnetix.Client.Win.App.Controls.Listers {
    partial class CatchmentPharmacyCTRL {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("tbarData");
            this.grdData = new welvolor.dalnetix.Client.Win.App.Controls.MultiSortGrid();
            this.panelButtons = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.btnRemove = new Infragistics.Win.Misc.UltraButton();
            this.btnAdd = new Infragistics.Win.Misc.UltraButton();
            this.AppBaseUserControl_Fill_Panel = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.gridCounterCTRL1 = new welvolor.dalnetix.Client.Win.App.Controls.GridCounterCTRL();
            this._AppBaseUserControl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.tbmData = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._AppBaseUserControl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._AppBaseUserControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            ((System.ComponentModel.ISupportInitialize)(this.grdData)).BeginInit();
            this.panelButtons.SuspendLayout();
            this.AppBaseUserControl_Fill_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbmData)).BeginInit();
            this.SuspendLayout();
            // 
            // grdData
            // 
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.grdData.DisplayLayout.Appearance = appearance1;
            this.grdData.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.grdData.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            this.grdData.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.grdData.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.grdData.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.grdData.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.grdData.DisplayLayout.MaxColScrollRegions = 1;
            this.grdData.DisplayLayout.MaxRowScrollRegions = 1;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.grdData.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.Highlight;
            appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.grdData.DisplayLayout.Override.ActiveRowAppearance = appearance6;
            this.grdData.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.grdData.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.grdData.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.grdData.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.grdData.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            this.grdData.DisplayLayout.Override.CardAreaAppearance = appearance7;
            appearance8.BorderColor = System.Drawing.Color.Silver;
            appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.grdData.DisplayLayout.Override.CellAppearance = appearance8;
            this.grdData.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
            this.grdData.DisplayLayout.Override.CellPadding = 0;
            appearance9.BackColor = System.Drawing.SystemColors.Control;
            appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance9.BorderColor = System.Drawing.SystemColors.Window;
            this.grdData.DisplayLayout.Override.GroupByRowAppearance = appearance9;
            appearance10.TextHAlignAsString = "Left";
            this.grdData.DisplayLayout.Override.HeaderAppearance = appearance10;
            this.grdData.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.grdData.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            appearance11.BorderColor = System.Drawing.Color.Silver;
            this.grdData.DisplayLayout.Override.RowAppearance = appearance11;
            this.grdData.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            appearance12.BackColor = System.Drawing.SystemColors.ControlLight;
            this.grdData.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
            this.grdData.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grdData.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.grdData.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grdData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdData.HeaderTooltipMessage = null;
            this.grdData.Location = new System.Drawing.Point(0, 0);
            this.grdData.Name = "grdData";
            this.grdData.Size = new System.Drawing.Size(504, 221);
            this.grdData.TabIndex = 0;
            this.grdData.Text = "multiSortGrid1";
            this.grdData.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.grdData_AfterSelectChange);
            this.grdData.DoubleClick += new System.EventHandler(this.grdData_DoubleClick);
            this.grdData.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grdData_InitializeRow);
            this.grdData.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grdData_AfterCellUpdate);
            this.grdData.CellListSelect += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grdData_CellListSelect);
            this.grdData.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.grdData_KeyPress);
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.btnRemove);
            this.panelButtons.Controls.Add(this.btnAdd);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelButtons.Location = new System.Drawing.Point(504, 0);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(130, 221);
            this.panelButtons.TabIndex = 2;
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(15, 46);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(100, 25);
            this.btnRemove.TabIndex = 1;
            this.btnRemove.Text = "Remove";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(15, 15);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(100, 25);
            this.btnAdd.TabIndex = 0;
            this.btnAdd.Text = "Add";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // AppBaseUserControl_Fill_Panel
            // 
            this.AppBaseUserControl_Fill_Panel.Controls.Add(this.grdData);
            this.AppBaseUserControl_Fill_Panel.Controls.Add(this.panelButtons);
            this.AppBaseUserControl_Fill_Panel.Controls.Add(this.gridCounterCTRL1);
            this.AppBaseUserControl_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            this.AppBaseUserControl_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AppBaseUserControl_Fill_Panel.Location = new System.Drawing.Point(0, 23);
            this.AppBaseUserControl_Fill_Panel.Name = "AppBaseUserControl_Fill_Panel";
            this.AppBaseUserControl_Fill_Panel.Size = new System.Drawing.Size(634, 241);
            this.AppBaseUserControl_Fill_Panel.TabIndex = 0;
            // 
            // gridCounterCTRL1
            // 
            this.gridCounterCTRL1.AsociatedGrid = this.grdData;
            this.gridCounterCTRL1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.gridCounterCTRL1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.gridCounterCTRL1.IGStyleSetName = "";
            this.gridCounterCTRL1.Location = new System.Drawing.Point(0, 221);
            this.gridCounterCTRL1.Name = "gridCounterCTRL1";
            this.gridCounterCTRL1.Size = new System.Drawing.Size(634, 20);
            this.gridCounterCTRL1.TabIndex = 0;
            // 
            // _AppBaseUserControl_Toolbars_Dock_Area_Left
            // 
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 23);
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.Name = "_AppBaseUserControl_Toolbars_Dock_Area_Left";
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 241);
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.ToolbarsManager = this.tbmData;
            // 
            // tbmData
            // 
            this.tbmData.DesignerFlags = 1;
            this.tbmData.DockWithinContainer = this;
            this.tbmData.ImageSizeSmall = new System.Drawing.Size(24, 24);
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.Text = "tbarData";
            this.tbmData.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
            this.tbmData.ToolbarSettings.CaptionPlacement = Infragistics.Win.TextPlacement.RightOfImage;
            this.tbmData.ToolbarModified += new Infragistics.Win.UltraWinToolbars.ToolbarModifiedEventHandler(this.tbmData_ToolbarModified);
            this.tbmData.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.tbmData_ToolClick);
            // 
            // _AppBaseUserControl_Toolbars_Dock_Area_Right
            // 
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(634, 23);
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.Name = "_AppBaseUserControl_Toolbars_Dock_Area_Right";
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 241);
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.ToolbarsManager = this.tbmData;
            // 
            // _AppBaseUserControl_Toolbars_Dock_Area_Top
            // 
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.Name = "_AppBaseUserControl_Toolbars_Dock_Area_Top";
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(634, 23);
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.ToolbarsManager = this.tbmData;
            // 
            // _AppBaseUserControl_Toolbars_Dock_Area_Bottom
            // 
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 264);
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.Name = "_AppBaseUserControl_Toolbars_Dock_Area_Bottom";
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(634, 0);
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.tbmData;
            // 
            // CatchmentPharmacyCTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.AppBaseUserControl_Fill_Panel);
            this.Controls.Add(this._AppBaseUserControl_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._AppBaseUserControl_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._AppBaseUserControl_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._AppBaseUserControl_Toolbars_Dock_Area_Bottom);
            this.Name = "CatchmentPharmacyCTRL";
            this.Size = new System.Drawing.Size(634, 264);
            ((System.ComponentModel.ISupportInitialize)(this.grdData)).EndInit();
            this.panelButtons.ResumeLayout(false);
            this.AppBaseUserControl_Fill_Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tbmData)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager tbmData;
        private welvolor.dalnetix.Client.Win.App.Controls.MultiSortGrid grdData;
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panelButtons;
        private Infragistics.Win.Misc.UltraButton btnRemove;
        private Infragistics.Win.Misc.UltraButton btnAdd;
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL AppBaseUserControl_Fill_Panel;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _AppBaseUserControl_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _AppBaseUserControl_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _AppBaseUserControl_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _AppBaseUserControl_Toolbars_Dock_Area_Bottom;
        private welvolor.dalnetix.Client.Win.App.Controls.GridCounterCTRL gridCounterCTRL1;
    }
}
