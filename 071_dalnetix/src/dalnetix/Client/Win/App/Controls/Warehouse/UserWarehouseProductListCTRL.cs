/*
 * Shows a two-level grid of warehouses, each expandable into its product rows, under a toolbar
 * with an optional export button and a filter box. The host assigns DataSource a list of
 * WarehouseDisplay objects, switches editing with Edit and Noedit, and calls
 * RefreshExpansionIndicators so that only warehouses whose values are dirty can be expanded.
 * Typing in the filter box reapplies a StartsWith filter on warehouse names. Cell edits pass
 * through the before-update and data-error handlers. Toolbar layout is restored at setup and saved
 * whenever the user changes it.
 */
using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Core.Objects.Warehouse.DisplayObjects;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;

using TelsaVio.Core.Values;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Values;
using System.Collections.Generic;
using dalnetix.Client.Win.SharedResources;

namespace dalnetix.Client.Win.App.Controls.Warehouse
{
    /// <summary>
    /// Does not have Presenter since it populates from Warehouse DisplayObjects.
    /// </summary>
    public class UserWarehouseProductListCTRL : AppBaseUserControl
    {
        #region Initialization

        public UserWarehouseProductListCTRL()
        {
            InitializeComponent();
            // Runs after the designer code because it reads utlmMain and ugrdData, which
            // InitializeComponent creates.
            InitializeComponents();
        }

        private void InitializeComponents()
        {
            // Called before the design-mode check, so the grid is read-only in the designer as
            // well as at run time.
            Noedit();
            if (IsDesignMode)
                return;

            localizeUserControlControls(this);

            utlmMain.ImageListSmall = ImageListFRM.Instance.CommonImageListSmall;
            var mainToolbar = utlmMain.Toolbars["utlbMain"];
            // The export button exists only for users with the Warehouse Export role.
            // utlmMain_ToolClick matches it by the same key, "tbData_Export".
            if (AppSession.Instance.IsUserInRole(SectionType.Warehouse, ActionType.Export))
            {
                addMenuItem(utlmMain, mainToolbar, "tbData_Export", "Export", ImageListFRM.Instance.ilstGetIndexFromName("Export.png"));
                utlmMain.Tools["tbData_Export"].SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;
            }
            // The label and text box are registered with the manager's Tools collection first,
            // then placed on the main toolbar. utlmMain_ToolValueChanged finds the text box by the
            // key "tbFilter".
            LabelTool lb = new LabelTool("lbFilter");
            TextBoxTool tb = new TextBoxTool("tbFilter");
            lb.SharedProps.Caption = SharedStringsHelper.Text("tbCfg_Filter_Label", "Filter:");
            utlmMain.Tools.Add(lb);
            utlmMain.Tools.Add(tb);
            mainToolbar.Tools.Add(lb);
            mainToolbar.Tools.Add(tb);
            // Restored last, so the saved layout also applies to the tools added above.
            loadToolbarPositions(utlmMain);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<WarehouseDisplay> DataSource
        {
            get { return (List<WarehouseDisplay>)ugrdData.DataSource; }
            set
            {
                // Assigning null hides the grid instead of showing an empty one.
                ugrdData.DataSource = value;
                ugrdData.Visible = (value != null);
            }
        }

        /// <summary>
        /// Walks only the top-level warehouse rows. A dirty warehouse keeps the default indicator,
        /// and a clean one gets Never, so it shows no expand arrow. Any row whose object is not a
        /// WarehouseDisplay raises an exception.
        /// </summary>
        public void RefreshExpansionIndicators()
        {
            foreach (var row in ugrdData.DisplayLayout.Rows)
            {
                if (row.ListObject is WarehouseDisplay)
                {
                    var warehouseDisplay = (WarehouseDisplay)row.ListObject;
                    row.ExpansionIndicator = (warehouseDisplay.Warehouse.Values.IsDirty) ? ShowExpansionIndicator.Default : ShowExpansionIndicator.Never;    
                }
                else
                    throw new System.Exception();
            }
        }

        public void RefreshData()
        {
            // Repaints cell text from the bound objects. The true argument also applies the
            // refresh to child rows.
            ugrdData.Rows.Refresh(RefreshRow.RefreshDisplay, true);
        }

        public void Edit()
        {
            ugrdData.DisplayLayout.Override.AllowUpdate = DefaultableBoolean.True;
        }

        public void Noedit()
        {
            ugrdData.DisplayLayout.Override.AllowUpdate = DefaultableBoolean.False;
        }

        /// <summary>
        /// Band 0 holds the warehouses and band 1 their products. When band 1 has no columns, the
        /// method returns before the child-column lookups by key.
        /// </summary>
        private void ugrdData_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            ugrdData.DisplayLayout.Bands[0].Columns["WarehouseName"].Header.Caption = SharedStringsHelper.Text("whctWarehouse", "WarehouseName");
            if (ugrdData.DisplayLayout.Bands[1].Columns.Count == 0)
                return;
            ugrdData.DisplayLayout.Bands[1].Columns["ProductName"].Header.Caption = SharedStringsHelper.Text("whgrdProductName", "Product Name");
            ugrdData.DisplayLayout.Bands[1].Columns["ExpirationDate"].Header.Caption = SharedStringsHelper.Text("whgrdExpDate", "ExpirationDate");
            ugrdData.DisplayLayout.Bands[1].Columns["ExpirationDate"].CellAppearance.TextHAlign = HAlign.Right;
            // Format "d" shows the expiration date as a short date in the current culture, without
            // the time.
            ugrdData.DisplayLayout.Bands[1].Columns["ExpirationDate"].Format = "d";
            ugrdData.DisplayLayout.Bands[1].Columns["Amount"].Header.Caption = SharedStringsHelper.Text("whAmount", "Amount");
            ugrdData.DisplayLayout.Bands[1].Columns["Price"].Header.Caption = SharedStringsHelper.Text("whPrice", "Price");
            ugrdData.DisplayLayout.Bands[1].Columns["BrandName"].Header.Caption = SharedStringsHelper.Text("whgrdBrandName", "ProductBrandName");
            ugrdData.DisplayLayout.Bands[1].Columns["TransferAmount"].Header.Caption = SharedStringsHelper.Text("whgrdAmountTransfer", "AmountToTransfer");                
            ugrdData.DisplayLayout.Bands[1].Columns["TransferAmount"].CellClickAction = CellClickAction.EditAndSelectText;
            ugrdData.DisplayLayout.Bands[1].Columns["ProductBatch"].Hidden = true;
            ugrdData.DisplayLayout.Bands[1].Columns["Package"].Hidden = true;
            ugrdData.DisplayLayout.Bands[1].Columns["Dosage"].Hidden = true;
            ugrdData.DisplayLayout.Bands[1].Columns["DosageForm"].Hidden = true; 
        }

        /// <summary>
        /// Clears earlier conditions first, so each call filters by the latest text alone. For
        /// example, "Ma" keeps warehouses whose name starts with "Ma".
        /// </summary>
        public void Filter(string filterText)
        {
            ColumnFiltersCollection filters = ugrdData.DisplayLayout.Bands[0].ColumnFilters;
            filters.ClearAllFilters();
            // Checks that the column exists before the filters indexer is used with it.
            if (ugrdData.DisplayLayout.Bands[0].Columns.Exists("WarehouseName"))
                filters["WarehouseName"].FilterConditions.Add(FilterComparisionOperator.StartsWith, filterText);
        }

        private void utlmMain_ToolValueChanged(object sender, ToolEventArgs e)
        {
            // Raised when the text box value changes, so the filter follows the text as it
            // changes.
            if(e.Tool.Key.Equals("tbFilter"))
            {
                Filter(((TextBoxTool)e.Tool).Text);
            }
        }
        private void utlmMain_ToolClick(object sender, ToolClickEventArgs e)
        {
            if (e.Tool.Key == "tbData_Export")
            {
                ExportToExcel(ugrdData);
            }
        }

        #endregion

        #region Must be implented if grid values can be changed (edited, new row or row deleted)

        private void ugrdData_AfterCellUpdate(object sender, CellEventArgs e)
        {
            // Redraws the whole grid after any committed cell change, so displays that depend on
            // the changed value stay current.
            ugrdData.Refresh();
        }

        #endregion

        #region Selection, new and delete row, if needed

        /// <summary>
        /// Holds the WarehouseDisplay behind each selected warehouse row, in selection order; empty
        /// when no warehouse row is selected.
        /// </summary>
        public List<WarehouseDisplay> SelectedRows
        {
            get
            {
                List<WarehouseDisplay> lst = new List<WarehouseDisplay>();
                foreach (UltraGridRow row in ugrdData.Selected.Rows)
                    if (row.ListObject is WarehouseDisplay)
                        lst.Add((WarehouseDisplay)row.ListObject);
                return lst;
            }
        }

        public void deleteSelected()
        {
            ugrdData.DeleteSelectedRows();
        }
 
        /// <summary>
        /// Suppresses the grid's own confirmation prompt, so deleteSelected removes the selected
        /// rows without asking.
        /// </summary>
        private void ugrdData_BeforeRowsDeleted(object sender, BeforeRowsDeletedEventArgs e){ e.DisplayPromptMsg = false; }

        #endregion

        #region CellDataError handling

        private void ugrdData_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e)
        {
            // A cleared cell is not committed. "0" goes into the editor's selected text and the
            // update is cancelled. For example, if the user erases 12, the stored value stays 12
            // and the editor shows 0.
            if (e.NewValue.ToString() == string.Empty)
            {
                e.Cell.SelText = "0";
                e.Cancel = true;
            }
        }

        private void ugrdData_CellDataError(object sender, CellDataErrorEventArgs e)
        {
            // Replaces the grid's built-in error message with the application's own localized
            // message box.
            e.RaiseErrorEvent = false;
            AppMessageBox.Show("whMsgOnlyNumbers", "You can input only positive integer (whole number)");
        }

        #endregion

        #region Dispose

        private void utlmMain_ToolbarModified(object sender, ToolbarModifiedEventArgs e)
        {
            // Saves the layout after each toolbar change. loadToolbarPositions reads it back at
            // setup.
            saveToolbarPositions(utlmMain, e);
        }


        protected override void Dispose(bool disposing)
        {
            // components owns the panel and the toolbars manager, so disposing it releases them
            // with the control.
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #endregion

        # region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("WarehouseDisplay", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Warehouse");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("WarehouseName");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ProductBatches");
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand2 = new Infragistics.Win.UltraWinGrid.UltraGridBand("ProductBatches", 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ProductName");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn5 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("BrandName");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn6 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ProductType");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn7 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Batch");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn9 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("SAP");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn10 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("SUKL");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn11 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("EAN");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn12 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Amount");
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn13 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Price");
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn14 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ExpirationDate");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn15 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("TransactionProductNumber");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn8 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("TransferAmount");
            Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.UltraToolbar _UserWarehouseProductListCTRL_UltraToolbarsManager_Toolbars_0 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("utlbMain");
            this.ugrdData = new welvolor.dalnetix.Client.Win.App.Controls.MultiSortGrid();
            this.panBody = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this._AppBaseUserControl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.utlmMain = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._AppBaseUserControl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._AppBaseUserControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            ((System.ComponentModel.ISupportInitialize)(this.ugrdData)).BeginInit();
            this.panBody.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.utlmMain)).BeginInit();
            this.SuspendLayout();
            // 
            // ugrdData
            // 
            ultraGridColumn1.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn1.Hidden = true;
            ultraGridColumn2.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn2.Header.VisiblePosition = 1;
            ultraGridColumn2.RowLayoutColumnInfo.PreferredCellSize = new System.Drawing.Size(258, 0);
            ultraGridColumn3.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn3.Header.VisiblePosition = 2;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3});
            ultraGridBand1.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            ultraGridBand1.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
            ultraGridBand1.ScrollTipField = "Flag";
            ultraGridBand1.UseRowLayout = true;
            ultraGridColumn4.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn4.Header.VisiblePosition = 0;
            ultraGridColumn5.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn5.Header.VisiblePosition = 1;
            ultraGridColumn6.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn6.Header.VisiblePosition = 2;
            ultraGridColumn6.Hidden = true;
            ultraGridColumn7.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn7.Header.VisiblePosition = 3;
            ultraGridColumn9.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn9.Header.VisiblePosition = 4;
            ultraGridColumn9.Hidden = true;
            ultraGridColumn10.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn10.Header.VisiblePosition = 5;
            ultraGridColumn10.Hidden = true;
            ultraGridColumn11.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn11.Header.VisiblePosition = 6;
            ultraGridColumn11.Hidden = true;
            ultraGridColumn12.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            appearance6.TextHAlignAsString = "Right";
            ultraGridColumn12.CellAppearance = appearance6;
            ultraGridColumn12.Format = "#,###";
            ultraGridColumn12.Header.VisiblePosition = 7;
            ultraGridColumn13.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            appearance7.TextHAlignAsString = "Right";
            ultraGridColumn13.CellAppearance = appearance7;
            ultraGridColumn13.Format = "#,##0.00";
            ultraGridColumn13.Header.VisiblePosition = 8;
            ultraGridColumn14.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn14.Header.VisiblePosition = 9;
            ultraGridColumn15.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn15.Header.VisiblePosition = 10;
            ultraGridColumn15.Hidden = true;
            ultraGridColumn8.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            appearance25.BackColor = System.Drawing.Color.Khaki;
            appearance25.TextHAlignAsString = "Right";
            ultraGridColumn8.CellAppearance = appearance25;
            ultraGridColumn8.Format = "#,###";
            ultraGridColumn8.Header.VisiblePosition = 11;
            ultraGridBand2.Columns.AddRange(new object[] {
            ultraGridColumn4,
            ultraGridColumn5,
            ultraGridColumn6,
            ultraGridColumn7,
            ultraGridColumn9,
            ultraGridColumn10,
            ultraGridColumn11,
            ultraGridColumn12,
            ultraGridColumn13,
            ultraGridColumn14,
            ultraGridColumn15,
            ultraGridColumn8});
            this.ugrdData.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.ugrdData.DisplayLayout.BandsSerializer.Add(ultraGridBand2);
            this.ugrdData.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.ugrdData.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.ugrdData.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
            this.ugrdData.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.ugrdData.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.ugrdData.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ugrdData.DisplayLayout.Override.GroupBySummaryDisplayStyle = Infragistics.Win.UltraWinGrid.GroupBySummaryDisplayStyle.SummaryCellsAlwaysBelowDescription;
            this.ugrdData.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ugrdData.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.ugrdData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ugrdData.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.ugrdData.Location = new System.Drawing.Point(0, 0);
            this.ugrdData.Name = "ugrdData";
            this.ugrdData.Size = new System.Drawing.Size(786, 484);
            this.ugrdData.TabIndex = 0;
            this.ugrdData.Text = "ultraGrid1";
            this.ugrdData.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.ugrdData_AfterCellUpdate);
            this.ugrdData.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ugrdData_InitializeLayout);
            this.ugrdData.BeforeCellUpdate += new Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventHandler(this.ugrdData_BeforeCellUpdate);
            this.ugrdData.BeforeRowsDeleted += new Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventHandler(this.ugrdData_BeforeRowsDeleted);
            this.ugrdData.CellDataError += new Infragistics.Win.UltraWinGrid.CellDataErrorEventHandler(this.ugrdData_CellDataError);
            // 
            // panBody
            // 
            this.panBody.Controls.Add(this.ugrdData);
            this.panBody.Cursor = System.Windows.Forms.Cursors.Default;
            this.panBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panBody.Location = new System.Drawing.Point(0, 23);
            this.panBody.Name = "panBody";
            this.panBody.Size = new System.Drawing.Size(786, 484);
            this.panBody.TabIndex = 0;
            // 
            // _AppBaseUserControl_Toolbars_Dock_Area_Left
            // 
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 23);
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.Name = "_AppBaseUserControl_Toolbars_Dock_Area_Left";
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 484);
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.ToolbarsManager = this.utlmMain;
            // 
            // utlmMain
            // 
            this.utlmMain.DesignerFlags = 1;
            this.utlmMain.DockWithinContainer = this;
            this.utlmMain.ImageSizeSmall = new System.Drawing.Size(24, 24);
            this.utlmMain.ShowFullMenusDelay = 500;
            _UserWarehouseProductListCTRL_UltraToolbarsManager_Toolbars_0.DockedColumn = 0;
            _UserWarehouseProductListCTRL_UltraToolbarsManager_Toolbars_0.DockedRow = 0;
            _UserWarehouseProductListCTRL_UltraToolbarsManager_Toolbars_0.Text = "utlbMain";
            this.utlmMain.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            _UserWarehouseProductListCTRL_UltraToolbarsManager_Toolbars_0});
            this.utlmMain.ToolbarSettings.CaptionPlacement = Infragistics.Win.TextPlacement.BelowImage;
            this.utlmMain.ToolbarSettings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            this.utlmMain.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.utlmMain_ToolClick);
            this.utlmMain.ToolValueChanged += new Infragistics.Win.UltraWinToolbars.ToolEventHandler(this.utlmMain_ToolValueChanged);
            this.utlmMain.ToolbarModified += new Infragistics.Win.UltraWinToolbars.ToolbarModifiedEventHandler(this.utlmMain_ToolbarModified);
            // 
            // _AppBaseUserControl_Toolbars_Dock_Area_Right
            // 
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(786, 23);
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.Name = "_AppBaseUserControl_Toolbars_Dock_Area_Right";
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 484);
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.ToolbarsManager = this.utlmMain;
            // 
            // _AppBaseUserControl_Toolbars_Dock_Area_Top
            // 
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.Name = "_AppBaseUserControl_Toolbars_Dock_Area_Top";
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(786, 23);
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.ToolbarsManager = this.utlmMain;
            // 
            // _AppBaseUserControl_Toolbars_Dock_Area_Bottom
            // 
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 507);
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.Name = "_AppBaseUserControl_Toolbars_Dock_Area_Bottom";
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(786, 0);
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.utlmMain;
            // 
            // UserWarehouseProductListCTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panBody);
            this.Controls.Add(this._AppBaseUserControl_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._AppBaseUserControl_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._AppBaseUserControl_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._AppBaseUserControl_Toolbars_Dock_Area_Bottom);
            this.Name = "UserWarehouseProductListCTRL";
            this.Size = new System.Drawing.Size(786, 507);
            ((System.ComponentModel.ISupportInitialize)(this.ugrdData)).EndInit();
            this.panBody.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.utlmMain)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region MultiSortGrid ugrdData
        /// <summary>
        /// The container given to the panel and toolbars manager so that Dispose can release them
        /// together.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private MultiSortGrid ugrdData;
        private ImprovedPanelCTRL panBody;
        #endregion

        #region UltraToolbarsManager  <br/>

        /// <summary>
        /// Hosts the "utlbMain" toolbar, which InitializeComponents looks up by key to add the
        /// export and filter tools.
        /// </summary>
        private UltraToolbarsManager utlmMain;
        private UltraToolbarsDockArea _AppBaseUserControl_Toolbars_Dock_Area_Left;
        private UltraToolbarsDockArea _AppBaseUserControl_Toolbars_Dock_Area_Right;
        private UltraToolbarsDockArea _AppBaseUserControl_Toolbars_Dock_Area_Top;
        private UltraToolbarsDockArea _AppBaseUserControl_Toolbars_Dock_Area_Bottom;

        #endregion
    }
}
