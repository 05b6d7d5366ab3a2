using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinToolbars;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrder;

namespace Dalnetix.WinClient.Controls.TransferOrder
{
    /// <summary>
    /// Members of the order detail that its pieces use and that no piece holds: the selections of
    /// the header combos, the distributor list, the pieces-in-package toggle, the close request and
    /// the grid and stock state flags.
    /// </summary>
    public partial class TOdetailCTRL
    {
        /// <summary>
        /// Set when the edited pieces cell may be left (value confirmed, empty or unchanged).
        /// </summary>
        private bool _canGoToNextCell;

        /// <summary>
        /// Signalled while no offline stock load runs; reset during a load so the stock display
        /// waits for it.
        /// </summary>
        private readonly ManualResetEvent _offlineStockLoaded = new ManualResetEvent(true);

        /// <summary>
        /// Raised when the order was deleted or saved and closed, so the hosting form closes.
        /// </summary>
        public event EventHandler CloseFormHandler;

        protected virtual void OnCloseForm(EventArgs e)
        {
            CloseFormHandler?.Invoke(this, e);
        }

        /// <summary>
        /// A double-click on a pieces-per-package cell copies it into the pieces cell; toggled by the
        /// toolbar button.
        /// </summary>
        public bool PcsInPackageDoubleClick { get; set; }

        /// <summary>
        /// A checkable toolbar button, checked as given.
        /// </summary>
        private StateButtonTool addStateButton(UltraToolbarsManager pManager, object pParentItem, string pKey, string pCaption,
            object pImage, bool pChecked)
        {
            var button = CommonGuiServices.addStateButton(pManager, pParentItem, pKey, pCaption, pImage);
            button.Checked = pChecked;
            return button;
        }

        /// <summary>
        /// Fills the distributor combo with the distributors active on the order date (only those the
        /// order's template allows, when it lists any), keeping the selected distributor.
        /// </summary>
        private void LoadDistributors()
        {
            var selected = cmbDistributor.SelectedItem?.DataValue as DistributorVO;
            IEnumerable<DistributorVO> distributors = DistributorSL.Instance.GetActiveListForTransferOrders(dteDate.DateTime)
                                                      ?? Enumerable.Empty<DistributorVO>();
            if (TOinstance != null && TOinstance.Values.TOtemplate != null)
            {
                var template = AppSession.Instance.TransferOrderTemplates.FirstOrDefault(x => x.Id == TOinstance.Values.TOtemplate.Id);
                if (template != null && template.AllowedDistributorsId.Count > 0)
                {
                    distributors = distributors.Where(x => template.AllowedDistributorsId.Contains(x.Id));
                }
            }

            cmbDistributor.ValueChanged -= cmbDistributor_ValueChanged;
            cmbDistributor.Items.Clear();
            foreach (var distributor in distributors)
            {
                var item = cmbDistributor.Items.Add(distributor, distributor.Name);
                if (selected != null && distributor.Id == selected.Id)
                {
                    cmbDistributor.SelectedItem = item;
                }
            }
            cmbDistributor.ValueChanged += cmbDistributor_ValueChanged;
        }

        /// <summary>
        /// Selects the combo item matching the value, adding an item when the value is not listed;
        /// null clears the selection. The change handler is not raised.
        /// </summary>
        private void selectComboValue(UltraComboEditor combo, EventHandler valueChanged, object value,
            Func<object, bool> matches, string displayText)
        {
            combo.ValueChanged -= valueChanged;
            try
            {
                if (value == null)
                {
                    combo.SelectedIndex = -1;
                    return;
                }
                var item = combo.Items.Cast<ValueListItem>().FirstOrDefault(i => i.DataValue != null && matches(i.DataValue));
                combo.SelectedItem = item ?? combo.Items.Add(value, displayText);
            }
            finally
            {
                combo.ValueChanged += valueChanged;
            }
        }

        private static bool sameId(object item, BaseVO value) => item is BaseVO vo && vo.Id == value.Id;

        public string SelectedPriority
        {
            get { return cmbPriority.SelectedItem?.DataValue as string; }
            set
            {
                if (TOinstance == null) return;
                selectComboValue(cmbPriority, cmbPriority_ValueChanged, string.IsNullOrEmpty(value) ? null : value,
                    i => Equals(i, value), value);
            }
        }

        public string SelectedPaymentDueDate
        {
            get { return cmbPayDay.SelectedItem?.DataValue as string; }
            set
            {
                if (TOinstance == null) return;
                selectComboValue(cmbPayDay, cmbPayDay_ValueChanged, string.IsNullOrEmpty(value) ? null : value,
                    i => Equals(i, value), value);
            }
        }

        public string SelectedIncident
        {
            get { return cmbIncident.SelectedItem?.DataValue as string; }
            set
            {
                if (TOinstance == null) return;
                selectComboValue(cmbIncident, cmbIncident_ValueChanged, string.IsNullOrEmpty(value) ? null : value,
                    i => Equals(i, value), value);
            }
        }

        public TOtemplateInstanceVO SelectedParent
        {
            get { return cmbParentTO.SelectedItem?.DataValue as TOtemplateInstanceVO; }
            set
            {
                if (TOinstance == null) return;
                selectComboValue(cmbParentTO, cmbParentTO_ValueChanged, value,
                    i => sameId(i, value), value?.ComboDisplayValue);
            }
        }

        public TOTemplateInstancePaymentTypeVO SelectedPayment
        {
            get { return cmbPaymentType.SelectedItem?.DataValue as TOTemplateInstancePaymentTypeVO; }
            set
            {
                if (TOinstance == null) return;
                selectComboValue(cmbPaymentType, cmbPaymentType_ValueChanged, value,
                    i => sameId(i, value), value?.TypeName);
            }
        }

        public TOTemplateInstanceChannelTypeVO SelectedChannel
        {
            get { return cmbChannelType.SelectedItem?.DataValue as TOTemplateInstanceChannelTypeVO; }
            set
            {
                if (TOinstance == null) return;
                selectComboValue(cmbChannelType, cmbChannelType_ValueChanged, value,
                    i => sameId(i, value), value?.TypeName);
            }
        }

        public TypeVO SelectedPlatform
        {
            get { return cmbPlatformType.SelectedItem?.DataValue as TypeVO; }
            set
            {
                if (TOinstance == null) return;
                selectComboValue(cmbPlatformType, cmbPlatformType_ValueChanged, value,
                    i => sameId(i, value), value?.TypeName);
            }
        }

        public InstitutionVO SelectedBillToInstitution
        {
            get { return cmbBillToAddress.SelectedItem?.DataValue as InstitutionVO; }
            set
            {
                if (TOinstance == null) return;
                selectComboValue(cmbBillToAddress, cmbBillToAddress_ValueChanged, value,
                    i => sameId(i, value), value?.ToString());
            }
        }
    }
}
