using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Welvolor.Helper.Utils;
using welvolor.Common.Utils;
using welvolor.dalnetix.Core.Objects.Warehouse.DisplayObjects;
using TelsaVio.Client.Win.Base.Services;
using dalnetix.Core.Objects.Warehouse;
using dalnetix.Core.Values.Warehouse;

namespace dalnetix.Client.Win.App.Controls.Warehouse
{
    /// <summary>
    /// Shows the transaction chosen in the warehouse transaction list: its header (operation,
    /// state, source, destination, number, transfer date, description) and its items. The items
    /// can be exported to Excel on the list's request.
    /// </summary>
    public partial class WarehouseTransactionSummaryCTRL : AppBaseUserControl
    {
        private WarehouseTransactionVO _transaction;

        public WarehouseTransactionSummaryCTRL()
        {
            InitializeComponent();
            InitializeComponents();
        }

        private void InitializeComponents()
        {
            // Skip localization and style loading in the designer.
            if (IsDesignMode) return;
            base.localizeUserControlControls(this);
            WinFormStyleHelper.Instance.LoadResources(this);
            grdItems.AllowEditing = false;
            ShowTransaction();
        }

        /// <summary>
        /// Write-only, so the designer must not serialize it. Null clears the header and the items.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public WarehouseTransactionVO DataSource
        {
            set
            {
                _transaction = value;
                ShowTransaction();
            }
        }

        private void ShowTransaction()
        {
            if (IsDesignMode) return;
            if (_transaction == null)
            {
                txtOperation.Text = txtSource.Text = txtDestination.Text = txtTrnNo.Text = txtTransferDate.Text = txtDescription.Text = "";
                grdItems.DataSource = null;
                return;
            }

            var display = new TransactionDisplay(_transaction);
            txtOperation.Text = display.Operation + " (" + display.Status + ")";
            txtSource.Text = _transaction.SourceWarehouse != null ? display.Source : "";
            txtDestination.Text = _transaction.Target != null ? display.Destination : "";
            txtTrnNo.Text = _transaction.TrnNo ?? "";
            txtTransferDate.Text = _transaction.TransferDate.HasValue ? _transaction.TransferDate.Value.ToShortDateString() : "";
            txtDescription.Text = _transaction.Description ?? "";

            // Items are loaded in the background; a later selection wins because the result is
            // only shown while its transaction is still the current one.
            var transaction = _transaction;
            this.LoadDataAsync(
                () => WarehouseTransactionBO.GetTransactionItems(transaction).Select(i => new TransactionItemDisplay(i)).ToList(),
                items =>
                {
                    if (grdItems.IsDisposed || grdItems.Disposing || !ReferenceEquals(transaction, _transaction)) return;
                    grdItems.DataSource = items;
                });
        }

        /// <summary>
        /// Exports the items of the shown transaction to Excel; nothing happens while no
        /// transaction is shown.
        /// </summary>
        public void ExportItemsRequired(object sender, EventArgs e)
        {
            if (_transaction == null) return;
            try
            {
                grdItems.ExportToExcel();
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }
    }
}
