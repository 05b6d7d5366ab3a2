using System;
using System.Linq;
using Infragistics.Win;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects.Finance.Contract;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Values.Finance.Contract;

namespace TelsaVio.Client.Win.App.Controls.Finance.Contract
{
    /// <summary>
    /// Editor of one amount entry of a contract: the amount, the proposed amount, what it is for,
    /// the cost centre, the due date and a description. "Apply" writes the editors into the entry
    /// and raises AmountApplied; "New" asks the owner for a new entry through AmountCreated.
    /// </summary>
    public partial class ContractAmountCZCTRL : AppBaseUserControl
    {
        private CoEntryVO _coEntry;
        private ContractBO _contract;

        /// <summary>Raised after the editors were written into the entry.</summary>
        public event AmountAppliedHandler AmountApplied;

        /// <summary>Raised when the user asks for a new entry.</summary>
        public event AmountAppliedHandler AmountCreated;

        public ContractAmountCZCTRL()
        {
            InitializeComponent();
            FillLists();
            LocalizeLabels();
            ShowEntry();
        }

        /// <summary>
        /// The entry being edited. Setting it loads its values into the editors; null clears them
        /// and leaves only "New" usable.
        /// </summary>
        public CoEntryVO CoEntry
        {
            get { return _coEntry; }
            set
            {
                _coEntry = value;
                ShowEntry();
            }
        }

        /// <summary>The contract the entries belong to; it decides whether a new entry may be added.</summary>
        public ContractBO Contract
        {
            get { return _contract; }
            set
            {
                _contract = value;
                RefreshButtons();
            }
        }

        /// <summary>The cost centre chosen in the combo, or null.</summary>
        public CostCenterVO SelectedCostCenter
        {
            get { return cmbCostCenter.SelectedItem?.DataValue as CostCenterVO; }
            set { SelectItem(cmbCostCenter, value?.Id); }
        }

        private void FillLists()
        {
            cmbAmountFor.Items.Clear();
            foreach (CoEntryAmountForVO amountFor in CoEntryAmountForTypeSL.Instance.List)
            {
                cmbAmountFor.Items.Add(amountFor, amountFor.DisplayName);
            }

            cmbCostCenter.Items.Clear();
            foreach (CostCenterVO costCenter in CostCenterSL.Instance.List)
            {
                cmbCostCenter.Items.Add(costCenter, costCenter.DisplayName);
            }
        }

        private void LocalizeLabels()
        {
            lblAmount.Text = LocalizationHelper.Instance.getResString(this, "lblAmount", lblAmount.Text);
            lblAmountProposed.Text = LocalizationHelper.Instance.getResString(this, "lblAmountProposed", lblAmountProposed.Text);
            lblAmountFor.Text = LocalizationHelper.Instance.getResString(this, "lblAmountFor", lblAmountFor.Text);
            lblCostCenter.Text = LocalizationHelper.Instance.getResString(this, "lblCostCenter", lblCostCenter.Text);
            lblDueDate.Text = LocalizationHelper.Instance.getResString(this, "lblDueDate", lblDueDate.Text);
            lblAmountDesc.Text = LocalizationHelper.Instance.getResString(this, "lblAmountDesc", lblAmountDesc.Text);
            btnApply.Text = LocalizationHelper.Instance.getResString(this, "btnApply", btnApply.Text);
            btnNew.Text = LocalizationHelper.Instance.getResString(this, "btnNew", btnNew.Text);
        }

        private void ShowEntry()
        {
            bool hasEntry = _coEntry != null;
            numAmount.Value = hasEntry ? (object)_coEntry.Amount : null;
            numAmountProposed.Value = hasEntry ? (object)_coEntry.AmountProposed : null;
            SelectItem(cmbAmountFor, hasEntry ? _coEntry.AmountFor?.Id : null);
            SelectItem(cmbCostCenter, hasEntry ? _coEntry.CostCenter?.Id : null);
            dtDueDate.Value = hasEntry && _coEntry.DueDate != DateTime.MinValue ? (object)_coEntry.DueDate : null;
            txtAmountDesc.Text = hasEntry ? _coEntry.AmountDesc ?? "" : "";

            numAmount.Enabled = numAmountProposed.Enabled = cmbAmountFor.Enabled = cmbCostCenter.Enabled =
                dtDueDate.Enabled = txtAmountDesc.Enabled = hasEntry;
            RefreshButtons();
        }

        private void RefreshButtons()
        {
            btnApply.Enabled = _coEntry != null;
            btnNew.Enabled = _contract != null;
        }

        private static void SelectItem(Infragistics.Win.UltraWinEditors.UltraComboEditor combo, Guid? id)
        {
            ValueListItem item = id == null
                ? null
                : combo.Items.Cast<ValueListItem>().FirstOrDefault(i => i.DataValue is BaseVO vo && vo.Id.Equals(id.Value));
            combo.SelectedItem = item;
        }

        private static double ToDouble(object value)
        {
            return value == null || value == DBNull.Value ? 0 : Convert.ToDouble(value);
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            if (_coEntry == null)
            {
                return;
            }

            _coEntry.Amount = ToDouble(numAmount.Value);
            _coEntry.AmountProposed = ToDouble(numAmountProposed.Value);
            _coEntry.AmountFor = cmbAmountFor.SelectedItem?.DataValue as CoEntryAmountForVO;
            _coEntry.CostCenter = SelectedCostCenter;
            if (dtDueDate.Value is DateTime dueDate)
            {
                _coEntry.DueDate = dueDate;
            }
            _coEntry.AmountDesc = txtAmountDesc.Text;

            AmountApplied?.Invoke(_coEntry);
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            AmountCreated?.Invoke(_coEntry);
        }
    }
}
