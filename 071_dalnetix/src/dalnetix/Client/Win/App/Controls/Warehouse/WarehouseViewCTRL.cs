/*
 * Displays a warehouse's name, owner and status, with optional change and remove buttons. Every
 * path that changes the shown warehouse goes through the Warehouse setter, which calls
 * refreshData, and BrowseWarehouses also assigns through it. The remove button only raises an
 * event, and the owner decides what happens next.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using welvolor.Common.Utils;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;
using dalnetix.Core.Values.Warehouse;
using dalnetix.Client.Win.App.Forms.Warehouse;
using dalnetix.Core.Objects.Warehouse;

namespace dalnetix.Client.Win.App.Controls.Warehouse
{
    /// <summary>
    /// Shows one warehouse (name, type and state) with optional change and remove buttons, like
    /// PersonViewCTRL does for a person. Change raises OnChangeRequestMessageHandler when the
    /// owner listens to it; otherwise the control opens the warehouse search itself.
    /// </summary>
    public partial class WarehouseViewCTRL : AppBaseUserControl
    {
        /// <summary>
        /// A null reference and a business object whose Values is null both count as "no warehouse
        /// selected".
        /// </summary>
        private WarehouseBO _warehouseBO;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public WarehouseBO Warehouse
        {
            get => _warehouseBO;
            set
            {
                _warehouseBO = value;
                // The labels are redrawn on every assignment, even when the same instance is
                // assigned again.
                refreshData();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DisplayChangeButton
        {
            // The button's own Visible flag is the stored state, so this property has no backing
            // field.
            get { return cmdChange.Visible; }
            set { cmdChange.Visible = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DisplayRemoveButton
        {
            get { return cmdRemove.Visible; }
            set { cmdRemove.Visible = value; }
        }

        /// <summary>
        /// When at least one handler is attached, a change click goes only to the handlers and the
        /// built-in search never opens.
        /// </summary>
        public event EventHandler OnChangeRequestMessageHandler;
        public event EventHandler OnRemoveRequestMessageHandler;

        public WarehouseViewCTRL()
        {
            InitializeComponent();
            InitializeComponents();
        }

        private void InitializeComponents()
        {
            if (IsDesignMode) return;
            // The transparent background lets the parent's backdrop show behind the labels.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
            localizeUserControlControls(this);
            WinFormStyleHelper.Instance.LoadResources(this);
            refreshData();
        }

        public void refreshData()
        {
            if (IsDesignMode) return;
            // When nothing is selected, only the placeholder label stays visible and the other
            // labels are emptied.
            bool selected = _warehouseBO != null && _warehouseBO.Values != null;
            lblNotSelected.Visible = !selected;
            lblWarehouseName.Visible = selected;
            lblOwner.Visible = selected;
            lblStatus.Visible = selected;
            if (!selected)
            {
                lblWarehouseName.Text = "";
                lblOwner.Text = "";
                lblStatus.Text = "";
                return;
            }

            var vo = _warehouseBO.Values;
            lblWarehouseName.Text = _warehouseBO.WarehouseName;
            lblOwner.Text = vo.Owner == null ? "" : vo.Owner.DisplayName;
            // The lookup key is "WhStatus_" followed by the status's ToString text.
            lblStatus.Text = SharedStringsHelper.Text("WhStatus_" + vo.Status, vo.Status.ToString());
        }

        /// <summary>
        /// Opens the warehouse search (admins see every warehouse) and shows the chosen one.
        /// Returns false when the search is cancelled; the previous warehouse then stays.
        /// </summary>
        public bool BrowseWarehouses()
        {
            bool isAdmin = AppSession.Instance.IsUserInRole(SectionType.Warehouse, ActionType.WarehouseViewAll);
            var sel = WarehouseSearchDialog.ShowSingle(FindForm(), _warehouseBO?.Values, isAdmin);
            if (sel == null) return false;
            // Assigning through the property, not the field, refreshes the labels.
            Warehouse = new WarehouseBO(sel);
            return true;
        }

        private void cmdChange_Click(object sender, EventArgs e)
        {
            if (OnChangeRequestMessageHandler != null)
                OnChangeRequestMessageHandler(this, e);
            else
                BrowseWarehouses();
        }

        private void cmdRemove_Click(object sender, EventArgs e)
        {
            // The control keeps its warehouse after this event, so a listener must set Warehouse
            // to null itself to clear the display.
            OnRemoveRequestMessageHandler?.Invoke(this, EventArgs.Empty);
        }
    }
}
