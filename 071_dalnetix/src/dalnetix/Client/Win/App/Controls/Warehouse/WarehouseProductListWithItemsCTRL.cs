/*
 * A WinForms user control that lists product batches in a sortable, filterable grid, with a
 * toolbar for refresh, export and grouping, and lets the user enter a transfer amount for each
 * batch. Setting DataSource rebinds the grid through RefreshData. Edit, InventoryLoad and HideIds
 * set mode flags that ApplyColumns reads to decide which columns are visible and editable, and how
 * TransferAmount is captioned and placed. Each TransferAmount entry is validated cell by cell and
 * then raises CurrentCellChanged. Selected, TotalAmount and TotalPrice read the entered amounts
 * back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using welvolor.dalnetix.Client.Win.App.Controls;
using TelsaVio.Client.Win.Base.Services;
using Seltevan.Common.Utils;
using dalnetix.Client.Win.SharedResources;
using welvolor.dalnetix.Client.Win.Base.Controls;
using Infragistics.Win.UltraWinToolbars;
using Syncfusion.UI.Xaml.Grid;

using welvolor.dalnetix.Core.Objects.Warehouse.DisplayObjects;
using welvolor.dalnetix.Core.Values;
using dalnetix.Core.Values.Warehouse;

namespace dalnetix.Client.Win.App.Controls.Warehouse
{
    public class WarehouseProductListWithItemsCTRL : AppBaseUserControl
    {
        /// <summary>
        /// Hidden in every mode. ApplyColumns copies this array into a new list before adding
        /// names, so the shared static array itself is not changed.
        /// </summary>
        private static readonly String[] HiddenColumns = new[]
                                                            {
                                                                "ProductBatch",
                                                                "SAP",
                                                                "SUKL",
                                                                "EAN"
                                                            };

        /// <summary>
        /// Set only by Edit and never cleared here. It makes TransferAmount visible and the only
        /// editable column.
        /// </summary>
        private Boolean _editing;
        /// <summary>
        /// Set by InventoryLoad. Its only effect is the NewAmount caption on TransferAmount.
        /// </summary>
        private Boolean _inventory;
        /// <summary>
        /// Set by HideIds. The Batch column is hidden only when this flag is set and ShowBatch is
        /// also off.
        /// </summary>
        private Boolean _hideIds;

        private System.ComponentModel.IContainer components = null;
        private SfMultiSortGrid ugrdData;
        private ImprovedPanelCTRL panBody;
        private UltraToolbarsManager utlmMain;
        private UltraToolbarsDockArea _AppBaseUserControl_Toolbars_Dock_Area_Top;
        private BindingSource bsProductForDisplay;
        private SfGridCounterCTRL gridCounterCTRL1;

        /// <summary>
        /// Raised with null event args after each cell edit ends.
        /// </summary>
        public event EventHandler CurrentCellChanged;

        /// <summary>
        /// Raised by the Refresh button. The control does not reload its data itself, so the host
        /// must handle this event and reassign DataSource.
        /// </summary>
        public event EventHandler RefreshDataRequested;       

        /// <summary>
        /// When true, validation rejects a transfer amount larger than the batch's Amount.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Boolean CheckAmount { get; set; }

        public WarehouseProductListWithItemsCTRL()
        {
            InitializeComponent();
            // Must run after InitializeComponent, because it uses the grid and the toolbar manager
            // that the designer code creates.
            InitializeComponents();
        }

        private void InitializeComponents()
        {
            // Runtime-only setup, such as session roles and shared image lists, is skipped inside
            // the designer.
            if (IsDesignMode) return;

            ugrdData.HeaderTooltipMessage = SharedStrings.Resources.Strings.toolHoldShiftForMultiSort;
            ugrdData.Grid.EditTrigger = EditTrigger.OnTap;
            ugrdData.Grid.CurrentCellValidating += ugrdData_CurrentCellValidating;
            ugrdData.Grid.CurrentCellEndEdit += (sender, args) => OnCurrentCellChanged();

            localizeUserControlControls(this);

            utlmMain.ImageListSmall = ImageListFRM.Instance.CommonImageListSmall;
            // This is the toolbar that InitializeComponent created under the same key.
            UltraToolbar utlbMain = utlmMain.Toolbars["utlbMain"];

            //Nahrat obrazky
            addMenuItem(utlmMain, utlbMain, "tbData_Refresh", "Refresh", ImageListFRM.Instance.ilstGetIndexFromName("refresh.png"));
            utlmMain.Tools["tbData_Refresh"].SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;

            // The Export button exists only for users with the grid export role, so the export
            // case in utlmMain_ToolClick can only fire for them.
            if (AppSession.Instance.IsUserInRole(SectionType.Warehouse, ActionType.GridExport))
            {
                addMenuItem(utlmMain, utlbMain, "tbData_Export", "Export", ImageListFRM.Instance.ilstGetIndexFromName("Export.png"));
                utlmMain.Tools["tbData_Export"].SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;
            }
            CommonGuiServices.addStateButton(utlmMain, utlbMain, "tbTools_Groupping", "Group by",
                ImageListFRM.Instance.ilstGetIndexFromName("Group.png"));

            // Each tool is registered with the manager and then placed on the toolbar. RefreshData
            // and utlmMain_ToolValueChanged find the text box by the key "tbFilter".
            LabelTool lbFilter = new LabelTool("lbFilter");

            TextBoxTool tbFilter = new TextBoxTool("tbFilter");

            lbFilter.SharedProps.Caption = SharedStringsHelper.Text("tbCfg_Filter_Label", "Filter:");
            lbFilter.SharedProps.AppearancesSmall.Appearance.Image = ImageListFRM.Instance.ilstGetIndexFromName("Filter.png");

            utlmMain.Tools.Add(lbFilter);
            utlmMain.Tools.Add(tbFilter);
            utlbMain.Tools.Add(lbFilter);
            utlbMain.Tools.Add(tbFilter);

            // Runs after every tool has been added, so the saved layout can position all of them.
            loadToolbarPositions(utlmMain);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<ProductBatchDisplay> DataSource
        {
            get
            {
                // The getter never returns null. InitializeComponent assigns a Type here, so the
                // first read replaces it with an empty list.
                if (this.bsProductForDisplay.DataSource == null ||
                    !(this.bsProductForDisplay.DataSource is List<ProductBatchDisplay>))
                    this.bsProductForDisplay.DataSource = new List<ProductBatchDisplay>();

                return this.bsProductForDisplay.DataSource as List<ProductBatchDisplay>;
            }
            set
            {
                // Assigning null does not break the control: the binding source is set to null,
                // RefreshData reads the getter, gets a fresh empty list, and the grid shows no
                // rows.
                this.bsProductForDisplay.DataSource = value;
                RefreshData();
            }
        }

        public List<ProductBatchDisplay> Selected
        {
            get
            {
                if (this.DataSource == null || DataSource == null) return new List<ProductBatchDisplay>();

                // Reads the bound list. For example, batches with amounts 0, 3 and 0 give a
                // one-item list.
                return DataSource.FindAll(p => p.TransferAmount > 0);
            }
        }

        public void Edit()
        {
            _editing = true;
            // Columns are reconfigured immediately because they may already be bound.
            this.ApplyColumns();
        }

        public void InventoryLoad()
        {
            _inventory = true;
            this.ApplyColumns();
        }

        private void OnCurrentCellChanged()
        {
            if (CurrentCellChanged != null)
            {
                CurrentCellChanged(this, null);
            }
        }

        private void OnRefreshDataRequested()
        {
            if (RefreshDataRequested != null)
            {
                RefreshDataRequested(this, null);
            }
        }

        public void RefreshData()
        {
            if (DataSource == null) return;

            // The current sort is captured before rebinding and replayed afterwards, so the user's
            // sort order survives a refresh.
            var sortedList = ugrdData.Grid.SortColumnDescriptions.ToList();

            ugrdData.DataSource = this.DataSource;

            ApplyColumns();

            foreach (var description in sortedList)
            {
                ugrdData.SortBy(description.ColumnName, description.SortDirection, true);
            }

            // Reapplies the text currently in the filter box to the newly bound data.
            ugrdData.SetQuickFilter(((TextBoxTool)utlmMain.Tools["tbFilter"]).Text);

            // RefreshLabels is marshalled onto the counter's UI thread when RefreshData is called
            // from another thread.
            if (gridCounterCTRL1.InvokeRequired)
            {
                gridCounterCTRL1.Invoke(new Action(gridCounterCTRL1.RefreshLabels));    
            }
            else
            {
                gridCounterCTRL1.RefreshLabels();        
            }
            
        }

        /// <summary>
        /// Rebuilds the hide list from scratch on every call, so it can be repeated safely after
        /// each mode change or rebind.
        /// </summary>
        private void ApplyColumns()
        {
            var settings = AppSession.Instance.GetModuleSetting<WarehouseModuleSetting>();
            var toHide = HiddenColumns.ToList();

            if (!settings.ShowExtendedProductInformation) toHide.AddRange(new[]
                                                                            {
                                                                                "Package",
                                                                                "Dosage",
                                                                                "DosageForm"
                                                                            });

            if (!settings.ShowSAPNumberOnTransactions) toHide.Add("TransactionSAPNumber");
            if (!settings.ShowCheckpointDate) toHide.Add("CheckpointDate");
            if( _hideIds && !settings.ShowBatch) toHide.Add("Batch");

            if (!this._editing) toHide.Add("TransferAmount");
            // Description is hidden for users without the AllowToSellItem role.
            if (!AppSession.Instance.IsUserInRole(SectionType.Warehouse, ActionType.AllowToSellItem)) toHide.Add("Description");

            // N0 shows whole numbers, N2 shows two decimals, and d shows a short date.
            ugrdData.SetColumnFormat("Amount", "N0");
            ugrdData.SetColumnFormat("Price", "N2");
            ugrdData.SetColumnFormat("ExpirationDate", "d");

            foreach (GridColumn col in ugrdData.Columns)
            {
                // Visibility and editability are set on every column each time, so a column hidden
                // earlier becomes visible again once its setting allows it.
                col.IsHidden = toHide.Contains(col.MappingName);
                col.AllowEditing =
                    _editing &&
                    col.MappingName == "TransferAmount";
            }

            ugrdData.AllowEditing = _editing;

            if (_inventory)
            {
                ugrdData.SetColumnCaption("TransferAmount", SharedStringsHelper.Text("whNewAmount", "NewAmount"));
            }

            if (this._editing)
            {
                var amount = ugrdData.GetColumn("Amount");
                if (amount != null)
                {
                    // Places TransferAmount immediately after Amount. If Amount is at index 3,
                    // TransferAmount moves to index 4. Nothing moves when there is no Amount
                    // column.
                    ugrdData.SetColumnPosition("TransferAmount", ugrdData.Columns.IndexOf(amount) + 1);
                    ugrdData.SetColumnBackColor("TransferAmount", Color.Khaki);
                }
            }
        }

        public int TotalAmount
        {
            get
            {
                // OfType skips any row object that is not a ProductBatchDisplay. The LINQ int Sum
                // throws OverflowException if the total exceeds the int range.
                return ugrdData.Rows.OfType<ProductBatchDisplay>().Sum(batch => batch.TransferAmount);
            }
        }

        public decimal TotalPrice
        {
            get
            {
                // For example, 3 units at 2.50 plus 2 units at 1.00 gives 9.50.
                return ugrdData.Rows.OfType<ProductBatchDisplay>().Sum(batch => batch.TransferAmount * batch.Price);
            }
        }

        private void utlmMain_ToolValueChanged(object sender, ToolEventArgs e)
        {
            if (e.Tool.Key.Equals("tbFilter"))
            {
                // The filter is applied on each change to the box's text, and the counter labels
                // are refreshed to match.
                ugrdData.SetQuickFilter(((TextBoxTool)e.Tool).Text);
                gridCounterCTRL1.RefreshLabels();
            }
        }

        private void utlmMain_ToolClick(object sender, ToolClickEventArgs e)
        {
            switch (e.Tool.Key)
            {
                case "tbData_Refresh":
                    OnRefreshDataRequested();
                    break;
                case "tbData_Export":
                    ugrdData.ExportToExcel(null);
                    break;
                case "tbTools_Groupping":
                    // The drop area follows the button state. Unchecking the button also removes
                    // any grouping already applied.
                    ugrdData.ShowGroupDropArea = ((StateButtonTool)e.Tool).Checked;
                    if (!((StateButtonTool)e.Tool).Checked)
                    {
                        ugrdData.ClearGrouping();
                    }
                    gridCounterCTRL1.RefreshLabels();
                    break;
            }
        }

        private void ugrdData_CurrentCellValidating(object sender, CurrentCellValidatingEventArgs e)
        {
            // Only TransferAmount is validated. Edits to any other column pass unchecked.
            if (e.Column.MappingName != "TransferAmount") return;

            var str = Convert.ToString(e.NewValue)?.Trim();
            if (string.IsNullOrEmpty(str))
            {
                // A blank or whitespace entry is stored as 0 instead of being rejected.
                e.NewValue = 0;
                return;
            }

            int num;
            // "-1" and "2.5" are rejected, while "007" is accepted as 7.
            if (!int.TryParse(str, out num) || num < 0)
            {
                e.IsValid = false;
                e.ErrorMessage = SharedStringsHelper.Text("whMsgOnlyNumbers", "You can input only positive integer (whole number)");
                return;
            }

            if (CheckAmount)
            {
                // With Amount 5, an entry of 6 is rejected with the product's name in the message,
                // while 5 is accepted.
                if (e.RowData is ProductBatchDisplay batch && batch.Amount < num)
                {
                    e.IsValid = false;
                    e.ErrorMessage = string.Format(SharedStringsHelper.Text("whMsgOverValueForProducts", "You cannot transfer more items than you have on your warehouse for products: {0}"), batch.ProductName);
                }
            }
        }

        public void HideIds()
        {
            _hideIds = true;
            this.ApplyColumns();
        }

        private void utlmMain_ToolbarModified(object sender, ToolbarModifiedEventArgs e)
        {
            // Saves the toolbar layout whenever the user changes it, so that loadToolbarPositions
            // can restore it next time.
            saveToolbarPositions(utlmMain, e);
        }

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
            UltraToolbar ultraToolbar1 = new UltraToolbar("utlbMain");
            this.panBody = new ImprovedPanelCTRL(this.components);
            this.gridCounterCTRL1 = new SfGridCounterCTRL();
            this.ugrdData = new SfMultiSortGrid();
            this.bsProductForDisplay = new BindingSource(this.components);
            this._AppBaseUserControl_Toolbars_Dock_Area_Top = new UltraToolbarsDockArea();
            this.utlmMain = new UltraToolbarsManager(this.components);
            this.panBody.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bsProductForDisplay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.utlmMain)).BeginInit();
            this.SuspendLayout();
            // 
            // panBody
            // 
            this.panBody.AutoScroll = true;
            this.panBody.Controls.Add(this.gridCounterCTRL1);
            this.panBody.Controls.Add(this.ugrdData);
            this.panBody.Cursor = Cursors.Default;
            this.panBody.Dock = DockStyle.Fill;
            this.panBody.Location = new Point(0, 23);
            this.panBody.Name = "panBody";
            this.panBody.Size = new Size(988, 484);
            this.panBody.TabIndex = 0;
            // 
            // gridCounterCTRL1
            // 
            this.gridCounterCTRL1.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.gridCounterCTRL1.AsociatedGrid = this.ugrdData;
            this.gridCounterCTRL1.BackgroundImageLayout = ImageLayout.Stretch;
            this.gridCounterCTRL1.Location = new Point(0, 461);
            this.gridCounterCTRL1.Name = "gridCounterCTRL1";
            this.gridCounterCTRL1.Size = new Size(988, 23);
            this.gridCounterCTRL1.TabIndex = 1;
            // 
            // ugrdData
            // 
            this.ugrdData.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.ugrdData.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
            this.ugrdData.Location = new Point(0, 0);
            this.ugrdData.Name = "ugrdData";
            this.ugrdData.Size = new Size(988, 455);
            this.ugrdData.TabIndex = 0;
            // 
            // bsProductForDisplay
            // 
            this.bsProductForDisplay.DataSource = typeof(ProductBatchDisplay);
            // 
            // _AppBaseUserControl_Toolbars_Dock_Area_Top
            // 
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.AccessibleRole = AccessibleRole.Grouping;
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.BackColor = SystemColors.Control;
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.ForeColor = SystemColors.ControlText;
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.Location = new Point(0, 0);
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.Name = "_AppBaseUserControl_Toolbars_Dock_Area_Top";
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.Size = new Size(988, 23);
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.ToolbarsManager = this.utlmMain;
            // 
            // utlmMain
            // 
            this.utlmMain.DesignerFlags = 1;
            this.utlmMain.DockWithinContainer = this;
            this.utlmMain.ImageSizeSmall = new Size(24, 24);
            this.utlmMain.ShowFullMenusDelay = 500;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.Text = "utlbMain";
            this.utlmMain.Toolbars.AddRange(new UltraToolbar[] {
            ultraToolbar1});
            this.utlmMain.ToolbarSettings.CaptionPlacement = Infragistics.Win.TextPlacement.BelowImage;
            this.utlmMain.ToolbarSettings.ToolDisplayStyle = ToolDisplayStyle.ImageAndText;
            this.utlmMain.ToolbarModified += new ToolbarModifiedEventHandler(this.utlmMain_ToolbarModified);
            this.utlmMain.ToolClick += new ToolClickEventHandler(this.utlmMain_ToolClick);
            this.utlmMain.ToolValueChanged += new ToolEventHandler(this.utlmMain_ToolValueChanged);
            // 
            // WarehouseProductListWithItemsCTRL
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.panBody);
            this.Controls.Add(this._AppBaseUserControl_Toolbars_Dock_Area_Top);
            this.Name = "WarehouseProductListWithItemsCTRL";
            this.Size = new Size(988, 507);
            this.panBody.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bsProductForDisplay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.utlmMain)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
