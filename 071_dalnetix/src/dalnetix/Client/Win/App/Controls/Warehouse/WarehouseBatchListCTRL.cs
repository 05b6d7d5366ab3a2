/*
 * Shows the loaded product batches in a grid under a toolbar and lets the user refresh the list or
 * create, edit or delete a batch. The constructor builds the designer layout first. It then adds
 * the toolbar buttons, sets up the grid and finally sets a flag that lets toolbar clicks through.
 * The create, edit and successful delete paths all end in RefreshData. RefreshData loads the
 * batches in the background, wraps each one in a ProductBatchDisplay, binds the list to the grid
 * and then hides columns according to the module settings.
 */
using Welvolor.Helper.Utils;
using dalnetix.Client.Win.SharedResources;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.Base.Forms;
using dalnetix.Client.Win.App.Objects;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.Warehouse;
using welvolor.dalnetix.Core.Objects.Warehouse.DisplayObjects;
using dalnetix.Core.Values;
using dalnetix.Core.Values.Warehouse;
using dalnetix.Data.Sql.Warehouse;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinDataSource;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using dalnetix.Client.Win.SharedStrings.Resources;
using Syncfusion.UI.Xaml.Grid;


namespace dalnetix.Client.Win.App.Controls.Warehouse
{
    public partial class WarehouseBatchListCTRL : AppBaseUserControl
    {
        /// <summary>
        /// Set only at the end of the non-design-mode setup, so toolbar clicks are ignored in the
        /// designer and before setup completes.
        /// </summary>
        bool _isInitialized;
        /// <summary>
        /// These columns are hidden in every case; ApplyColumns adds more to this list depending on
        /// module settings.
        /// </summary>
        private static readonly string[] HiddenColumns = new[] { "ProductBatch", "SAP", "SUKL", "EAN", "Amount", "Price", "Description", "TransferAmount" };

        public WarehouseBatchListCTRL()
        {
            // Must run first, because InitializeComponents uses the toolbar manager and grid that
            // the designer code creates.
            InitializeComponent();
            InitializeComponents();
        }

        void InitializeComponents()
        {
            // Jestli jsme pouze v designeru, nemá význam provádět tento kód
            if (IsDesignMode) return;

            this.localizeUserControlControls(this);
            ultraToolbarsManager1.ImageListSmall = ImageListFRM.Instance.CommonImageListSmall;

            UltraToolbar tbList = ultraToolbarsManager1.Toolbars["ultraToolbar1"];
            // The keys passed here are the values matched in the ToolClick switch below.
            CommonGuiServices.addMenuItem(ultraToolbarsManager1, tbList, "tbData_Refresh", "Refresh", ImageListFRM.Instance.ilstGetIndexFromName("refresh.png"));
            CommonGuiServices.addMenuItem(ultraToolbarsManager1, tbList, "tbMain_New", "New", ImageListFRM.Instance.ilstGetIndexFromName("New.png"));
            CommonGuiServices.addMenuItem(ultraToolbarsManager1, tbList, "tbMain_Edit", "Edit", ImageListFRM.Instance.ilstGetIndexFromName("Edit.png"));
            CommonGuiServices.addStateButton(ultraToolbarsManager1, tbList, "tbTools_Groupping", "Group by", ImageListFRM.Instance.ilstGetIndexFromName("Group.png"));

            // Called only after all the tools have been added to the toolbar.
            loadToolbarPositions(ultraToolbarsManager1);
            ultraGrid1.HeaderTooltipMessage = Strings.toolHoldShiftForMultiSort;
            ultraGrid1.SelectionMode = GridSelectionMode.Single;
            // Double-clicking a row does the same as the Edit button.
            ultraGrid1.DoubleClickRow += (_, _) => EditBatch();

            _isInitialized = true;
        }

        private void ultraToolbarsManager1_ToolClick(object sender, ToolClickEventArgs e)
        {
            if (!_isInitialized) return;

            switch (e.Tool.Key)
            {
                case "tbTools_Groupping":
                    {
                        // When the button is unchecked, the drop area is hidden and any existing
                        // grouping is also cleared.
                        bool showGrouppingInfo = ((StateButtonTool)e.Tool).Checked;
                        ultraGrid1.ShowGroupDropArea = showGrouppingInfo;
                        if (!showGrouppingInfo) ultraGrid1.ClearGrouping();
                        break;
                    }
                case "tbMain_Edit":
                    EditBatch();
                    break;
                case "tbMain_Delete":
                    DeleteBatch();
                    break;
                case "tbMain_New":
                    CreateBatch();
                    break;
                case "tbData_Refresh":
                    RefreshData(null);
                    break;
            }
        }

        void CreateBatch()
        {
            // The grid reloads after the form call, whether or not a batch was saved.
            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.ProductBatch);
            RefreshData(null);
        }

        void DeleteBatch()
        {
            // Returns without doing anything unless the active row is a ProductBatchDisplay, for
            // example when no row is selected.
            if (ultraGrid1.ActiveRow is not ProductBatchDisplay selectedPB) return;

            // Only an explicit No cancels; any other result goes on to the delete.
            if (StyledMessageBoxFRM.Show(SharedStringsHelper.Text("MSGBOX_Warning", "Warning"), SharedStringsHelper.Text("DeleteBatchPrompt", "Do you really want to delete selected product batch?"), StyledMessageBoxFRM.StyledMessageBoxButton.YesNo, StyledMessageBoxFRM.StyledMessageBoxImage.Exclamation) == DialogResult.No) return;

            try
            {
                // If the delete throws, the error is shown and the grid keeps its old data,
                // because the refresh is skipped.
                new ProductBatchBO(selectedPB.ProductBatch).Delete(AppSession.Instance.CurrentUser.Values);
                RefreshData(null);
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        void EditBatch()
        {
            if (ultraGrid1.ActiveRow is not ProductBatchDisplay selectedPB) return;

            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.ProductBatch, selectedPB.ProductBatch);
            RefreshData(null);
        }

        /// <summary>
        /// The mutex is only handed on to LoadDataAsync; every call in this control passes null.
        /// </summary>
        public void RefreshData(Mutex _threadLock)
        {
            this.LoadDataAsync(
            () => ProductBatchBO.ListLoaded().Select(pb => new ProductBatchDisplay(pb)).ToList(),
            data =>
            {
                // The load finishes later, so the control may already be disposed; in that case
                // binding is skipped.
                if (ultraGrid1.IsDisposed || ultraGrid1.Disposing) return;
                ultraGrid1.DataSource = data;
                // Hiding runs after every bind, once the grid holds the new data.
                ApplyColumns();
            },
            null, _threadLock);
        }

        private void ApplyColumns()
        {
            var moduleSetting = AppSession.Instance.GetModuleSetting<WarehouseModuleSetting>();
            var columnsToHide = HiddenColumns.ToList();
            // Example: with extended information and checkpoint date off but SAP shown, 12 columns
            // are hidden: the 8 fixed ones, Package, Dosage, DosageForm and CheckpointDate.
            if (!moduleSetting.ShowExtendedProductInformation) columnsToHide.AddRange(new[] { "Package", "Dosage", "DosageForm" });
            if (!moduleSetting.ShowSAPNumberOnTransactions) columnsToHide.Add("TransactionSAPNumber");
            if (!moduleSetting.ShowCheckpointDate) columnsToHide.Add("CheckpointDate");
            foreach (var column in columnsToHide)
                ultraGrid1.SetColumnVisible(column, false);
        }
    }
}
