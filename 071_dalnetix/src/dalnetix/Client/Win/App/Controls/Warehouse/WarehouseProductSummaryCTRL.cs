/*
 * Shows one product batch in labels: the DataSource setter wraps a ProductBatchVO in a
 * ProductBatchDisplay for the binding source, which feeds the bold value labels.
 */
using Infragistics.Win;
using System.ComponentModel;
using System.Windows.Forms;
using welvolor.Common.Utils;
using welvolor.dalnetix.Core.Objects.Warehouse.DisplayObjects;
using TelsaVio.Client.Win.Base.Services;
using dalnetix.Core.Values.Warehouse;

namespace dalnetix.Client.Win.App.Controls.Warehouse
{
    public partial class WarehouseProductSummaryCTRL : AppBaseUserControl
    {
        public WarehouseProductSummaryCTRL()
        {
            InitializeComponent();
            // Runs after InitializeComponent so that localization and styling act on controls that
            // already exist.
            InitializeComponents();
        }

        private void InitializeComponents()
        {
            if (IsDesignMode) return;
            base.localizeUserControlControls(this);
            WinFormStyleHelper.Instance.LoadResources(this);
        }

        /// <summary>
        /// Write-only and hidden from designer serialization, so the designer never stores a value
        /// for it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ProductBatchVO DataSource
        {
            set
            {
                // A null value clears the binding source instead of wrapping null.
                if (value == null)
                    bndWarehouseProductVO.Clear();
                else
                    bndWarehouseProductVO.DataSource = new ProductBatchDisplay(value);
            }
        }
    }
}
