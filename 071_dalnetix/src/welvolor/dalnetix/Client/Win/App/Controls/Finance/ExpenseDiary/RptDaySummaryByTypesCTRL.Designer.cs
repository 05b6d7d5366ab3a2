using Infragistics.Win;
using Infragistics.Win.UltraWinCalcManager;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinToolbars;

namespace welvolor.dalnetix.Client.Win.App.Controls.Finance.ExpenseDiary
{
    partial class RptDaySummaryByTypesCTRL
    {
        private System.ComponentModel.IContainer components;

        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager tbmMain;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Bottom;
        private Infragistics.Win.UltraWinGrid.UltraGrid grdMain;
        private UltraCalcManager calcManager;
		private UltraGridExcelExporter excelExporter;

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();

            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance32 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance33 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance34 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.UltraToolbar tbMain = new Infragistics.Win.UltraWinToolbars.UltraToolbar("tbMain");

            _RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.tbmMain = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            _RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            _RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            _RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.grdMain = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.calcManager = new Infragistics.Win.UltraWinCalcManager.UltraCalcManager(this.components);
            this.excelExporter = new Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter(this.components);

            ((System.ComponentModel.ISupportInitialize)(this.tbmMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.calcManager)).BeginInit();
            this.SuspendLayout();

            _RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            _RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            _RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            _RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            _RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 23);
            _RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Left.Name = "_RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Left";
            _RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 486);
            _RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Left.ToolbarsManager = this.tbmMain;

            this.tbmMain.ImageSizeSmall = new System.Drawing.Size(24, 24);
            this.tbmMain.ToolbarSettings.CaptionPlacement = Infragistics.Win.TextPlacement.LeftOfTools;
            this.tbmMain.DesignerFlags = 1;
            this.tbmMain.DockWithinContainer = this;
            tbMain.DockedColumn = 0;
            tbMain.DockedRow = 0;
            tbMain.Settings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            tbMain.Text = "tbMain";
            this.tbmMain.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            tbMain});
            this.tbmMain.ToolbarSettings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;

            _RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            _RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            _RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            _RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            _RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(687, 23);
            _RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Right.Name = "_RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Right";
            _RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 486);
            _RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Right.ToolbarsManager = this.tbmMain;

            _RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            _RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            _RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            _RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            _RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            _RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Top.Name = "_RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Top";
            _RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(687, 23);
            _RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Top.ToolbarsManager = this.tbmMain;

            _RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            _RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            _RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            _RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            _RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 509);
            _RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Bottom.Name = "_RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Bottom";
            _RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(687, 0);
            _RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.tbmMain;

            this.grdMain.CalcManager = this.calcManager;
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.grdMain.DisplayLayout.Appearance = appearance1;
            this.grdMain.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.grdMain.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance11.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance11.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance11.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance11.BorderColor = System.Drawing.SystemColors.Window;
            this.grdMain.DisplayLayout.GroupByBox.Appearance = appearance11;
            appearance12.ForeColor = System.Drawing.SystemColors.GrayText;
            this.grdMain.DisplayLayout.GroupByBox.BandLabelAppearance = appearance12;
            this.grdMain.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance13.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance13.BackColor2 = System.Drawing.SystemColors.Control;
            appearance13.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance13.ForeColor = System.Drawing.SystemColors.GrayText;
            this.grdMain.DisplayLayout.GroupByBox.PromptAppearance = appearance13;
            this.grdMain.DisplayLayout.MaxColScrollRegions = 1;
            this.grdMain.DisplayLayout.MaxRowScrollRegions = 1;
            appearance21.BackColor = System.Drawing.SystemColors.Window;
            appearance21.ForeColor = System.Drawing.SystemColors.ControlText;
            this.grdMain.DisplayLayout.Override.ActiveCellAppearance = appearance21;
            appearance22.BackColor = System.Drawing.SystemColors.Highlight;
            appearance22.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.grdMain.DisplayLayout.Override.ActiveRowAppearance = appearance22;
            this.grdMain.DisplayLayout.Override.AllowAddNew = AllowAddNew.No;
            this.grdMain.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.grdMain.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.grdMain.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.grdMain.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance27.BackColor = System.Drawing.SystemColors.Window;
            this.grdMain.DisplayLayout.Override.CardAreaAppearance = appearance27;
            appearance28.BorderColor = System.Drawing.Color.Silver;
            appearance28.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.grdMain.DisplayLayout.Override.CellAppearance = appearance28;
            this.grdMain.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.grdMain.DisplayLayout.Override.CellPadding = 0;
            appearance29.BackColor = System.Drawing.SystemColors.Control;
            appearance29.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance29.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance29.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance29.BorderColor = System.Drawing.SystemColors.Window;
            this.grdMain.DisplayLayout.Override.GroupByRowAppearance = appearance29;
            appearance30.TextHAlignAsString = "Left";
            this.grdMain.DisplayLayout.Override.HeaderAppearance = appearance30;
            this.grdMain.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.grdMain.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance31.BackColor = System.Drawing.SystemColors.Window;
            appearance31.BorderColor = System.Drawing.Color.Silver;
            this.grdMain.DisplayLayout.Override.RowAppearance = appearance31;
            this.grdMain.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.grdMain.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.grdMain.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.grdMain.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.grdMain.DisplayLayout.Override.SummaryDisplayArea = Infragistics.Win.UltraWinGrid.SummaryDisplayAreas.GroupByRowsFooter;
            appearance32.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(215)))), ((int)(((byte)(215)))), ((int)(((byte)(100)))));
            this.grdMain.DisplayLayout.Override.SummaryFooterAppearance = appearance32;
            appearance33.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(215)))), ((int)(((byte)(215)))), ((int)(((byte)(100)))));
            this.grdMain.DisplayLayout.Override.SummaryFooterCaptionAppearance = appearance33;
            appearance34.BackColor = System.Drawing.SystemColors.ControlLight;
            this.grdMain.DisplayLayout.Override.TemplateAddRowAppearance = appearance34;
            this.grdMain.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grdMain.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.grdMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdMain.Location = new System.Drawing.Point(0, 23);
            this.grdMain.Name = "grdMain";
            this.grdMain.Size = new System.Drawing.Size(687, 486);
            this.grdMain.TabIndex = 4;

            this.calcManager.ContainingControl = this;

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grdMain);
            this.Controls.Add(_RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Left);
            this.Controls.Add(_RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Right);
            this.Controls.Add(_RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Top);
            this.Controls.Add(_RptDaySummaryByTypesCTRL_Toolbars_Dock_Area_Bottom);
            this.Name = "RptDaySummaryByTypesCTRL";
            this.Size = new System.Drawing.Size(687, 509);

            ((System.ComponentModel.ISupportInitialize)(this.tbmMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.calcManager)).EndInit();
			this.ResumeLayout(false);
		}

    }
}
