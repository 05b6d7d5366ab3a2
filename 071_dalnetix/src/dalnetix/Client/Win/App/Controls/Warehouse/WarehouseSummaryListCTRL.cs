using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Welvolor.Helper.Utils;
using welvolor.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using dalnetix.Core.Objects.Warehouse;

namespace dalnetix.Client.Win.App.Controls.Warehouse
{
    /// <summary>
    /// Summary tab of the warehouse form: the products of the warehouse summed for one year as
    /// balance, income or outcome (WarehouseBO.SummaryByProducts), optionally split by
    /// destination and by batch.
    /// </summary>
    public partial class WarehouseSummaryListCTRL : AppBaseUserControl
    {
        private WarehouseBO _warehouse;
        private bool _isInitialized;

        public WarehouseSummaryListCTRL()
        {
            InitializeComponent();
            InitializeComponents();
        }

        private void InitializeComponents()
        {
            if (IsDesignMode) return;
            localizeUserControlControls(this);
            WinFormStyleHelper.Instance.LoadResources(this);

            cboSummaryType.DataSource = Enum.GetValues(typeof(WarehouseSummaryType))
                .Cast<WarehouseSummaryType>()
                .Select(t => new { Value = t, Text = LocalizeKey("whSummary" + t, t.ToString()) })
                .ToList();
            cboSummaryType.DisplayMember = "Text";
            cboSummaryType.ValueMember = "Value";
            numYear.Maximum = DateTime.Today.Year + 1;
            numYear.Value = DateTime.Today.Year;
            grdSummary.AllowEditing = false;
            _isInitialized = true;
        }

        /// <summary>
        /// Warehouse whose summary is shown; the owner calls RefreshData after setting it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public WarehouseBO Warehouse
        {
            get { return _warehouse; }
            set { _warehouse = value; }
        }

        /// <summary>
        /// Reloads the summary with the chosen filters. The lock is passed straight through to
        /// LoadDataAsync; the filter controls pass null.
        /// </summary>
        public void RefreshData(Mutex threadLock)
        {
            if (!_isInitialized) return;
            var warehouse = _warehouse;
            if (warehouse == null)
            {
                grdSummary.DataSource = null;
                return;
            }

            var type = cboSummaryType.SelectedValue is WarehouseSummaryType t ? t : WarehouseSummaryType.Balance;
            int year = (int)numYear.Value;
            bool showDestination = chkShowDestination.Checked;
            bool showBatch = chkShowBatch.Checked;

            this.LoadDataAsync(
                () =>
                {
                    DataSet ds = warehouse.SummaryByProducts(showDestination, type, year, showBatch);
                    return ds != null && ds.Tables.Count > 0 ? ds.Tables[0] : null;
                },
                data =>
                {
                    // The load finishes asynchronously, so the control may already be closed.
                    if (grdSummary.IsDisposed || grdSummary.Disposing) return;
                    grdSummary.DataSource = data;
                },
                null, threadLock);
        }

        private void Filter_Changed(object sender, EventArgs e)
        {
            RefreshData(null);
        }

        private void cmdRefresh_Click(object sender, EventArgs e)
        {
            RefreshData(null);
        }
    }
}
