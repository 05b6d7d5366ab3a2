/*
 * Edits one ContractCommissionDto. Assigning the ContractCommissionDto property fills the controls
 * through RefreshData, and SaveData copies the control values back into the same object. Both
 * contract selector controls share one CommissionContractSelector, whose SearchingProfiting flag
 * follows the Is Profiting checkbox. ThisContract must be set before a non-null DTO is assigned,
 * because RefreshData reads ThisContract.Id. The constructor already reads MS, which calls
 * ContractService, so that service has to be available by the time InitializeComponents runs.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using TelsaVio.Client.Win.Base.Services;
using Infragistics.Win;
using WinClient.Core;
using welvolor.dalnetix.Core.Objects.Finance.Contract;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Common.Service.Contract.Dto;

namespace welvolor.dalnetix.Client.Win.App.Controls.Finance.Contract
{
    /// <summary>
    /// Detail panel for a single commission row.
    /// </summary>
    public partial class ContractCommissionDetailCTRL : AppBaseUserControl
    {
        #region Declaration

        /// <summary>
        /// A null value means no commission is shown, and every control is reset.
        /// </summary>
        private ContractCommissionDto _ContractCommissionDto;

        #endregion

        #region Public Properties

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ContractCommissionDto ContractCommissionDto
        {
            get { return _ContractCommissionDto; }
            // The setter refreshes the controls at once, so callers set ThisContract first.
            set { _ContractCommissionDto = value; RefreshData(); }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ContractDto ThisContract { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [SpringObject("ContractService")]
        public IContractService ContractService { get; set; }

        public ContractModuleSettingDto MS
        {
            // Calls the service on every read; this control keeps no copy of the settings.
            get { return ContractService.GetSetting(); }
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// The selector shared by both contract controls of this panel.
        /// </summary>
        private CommissionContractSelector ContractSelector { get; set; }

        #endregion

        #region .ctor

        public ContractCommissionDetailCTRL()
        {
            InitializeComponent();
            InitializeComponents();
        }

        private void InitializeComponents()
        {
            numCommissionBase.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            numCommissionBase.MaskInput = MS.DoubleMaskInput;
            numAmount.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            // The amount mask gets a leading minus sign so amounts accept one, while the
            // commission base mask does not.
            numAmount.MaskInput = "-" + MS.DoubleMaskInput;

            // Create a selector for this detail form.
            ContractSelector = new CommissionContractSelector { ContractService = ContractService };

            // Both controls point at the same selector object, so a change to SearchingProfiting
            // affects both lookups.
            thisContractSelectorCTRL.ContractSelector = ContractSelector;
            CommissionContractSelectorCTRL.ContractSelector = ContractSelector;

            // Populate commission type combo from the enumeration table
            cmbCommissionType.Clear();
            foreach (var t in ContractCommissionTypes.ET)
            {
                // The item's DataValue is the type Id and its Tag is the DTO; getCommissionType
                // and saveCommissionType match items by the Id's string form.
                cmbCommissionType.Items.Add(t.Id, t.Name).Tag = t;
            }

            localizeUserControlControls(this);
        }

        #endregion

        #region Public Methods

        public void SetEnabled(bool Enabled)
        {
            // thisContractSelectorCTRL is never enabled
            thisContractSelectorCTRL.SetEnabled(false);

            // Is Profiting is editable only when the panel is enabled and the contract type allows
            // the flag to flip.
            chIsProfiting.Enabled = Enabled && CanIsProfitingBeChanged();
            CommissionContractSelectorCTRL.SetEnabled(Enabled);
            numCommissionBase.ReadOnly = !Enabled;
            numAmount.ReadOnly = !Enabled;
            dtDate.ReadOnly = !Enabled;
            cmbCommissionType.ReadOnly = !Enabled;
            txtNote.ReadOnly = !Enabled;
            // System Generated and currency are never editable here, whatever Enabled is.
            chkSystemGenerated.Enabled = false;
            txtCurrency.Enabled = false;
        }

        private bool CanIsProfitingBeChanged()
        {
            // With no contract loaded, any change is allowed.
            if (this.ThisContract == null)
            {
                return true;
            }
            else if (!chIsProfiting.Checked)
            {
                // Unchecked can become checked only if this contract's type is a key (source side)
                // of some pair; for example, with the pair (A, B) and a type-A contract this
                // returns true.
                return MS.CommissionSourceProfitingTypePairs.Any(kvp => kvp.Key == ThisContract.Type.Key);
            }
            else
            {
                // Checked can become unchecked only if this contract's type appears as a value
                // (profiting side) of some pair.
                return MS.CommissionSourceProfitingTypePairs.Any(kvp => kvp.Value == ThisContract.Type.Key);
            }
        }


        #endregion

        #region Private Methods

        private void RefreshData()
        {
            if (_ContractCommissionDto == null)
            {
                ResetControls();
                return;
            }

            // True when this contract is the source, meaning the other selector looks for the
            // profiting contract.
            ContractSelector.SearchingProfiting = ContractCommissionDto.SourceContract?.Id == ThisContract.Id;
            ContractSelector.Contract = ThisContract;
            thisContractSelectorCTRL.Contract = ThisContract;
            // The second selector always shows the counterpart: the profiting contract if this one
            // is the source, otherwise the source.
            CommissionContractSelectorCTRL.Contract = (ContractCommissionDto.SourceContract?.Id == ThisContract.Id) ? ContractCommissionDto.ProfitingContract : ContractCommissionDto.SourceContract;

            // Setting Checked raises CheckedChanged, which assigns the same SearchingProfiting
            // value again.
            chIsProfiting.Checked = ContractSelector.SearchingProfiting;
            chkSystemGenerated.Checked = ContractCommissionDto.SystemCalculated;
            numAmount.Value = ContractCommissionDto.Amount;
            numCommissionBase.Value = ContractCommissionDto.CommissionBase;
            txtCurrency.Text = ContractCommissionDto.Currency;
            dtDate.Value = ContractCommissionDto.Date;
            // getCommissionType dereferences the type, so the DTO's CommissionType is expected to
            // be set.
            cmbCommissionType.SelectedItem = getCommissionType(ContractCommissionDto.CommissionType);
            txtNote.Text = ContractCommissionDto.Note;
        }

        private void ResetControls()
        {
            thisContractSelectorCTRL.Contract = null;
            CommissionContractSelectorCTRL.Contract = null;
            chIsProfiting.Checked = false;
            chkSystemGenerated.Checked = false;
            numAmount.Value = 0;
            numCommissionBase.Value = 0;
            txtCurrency.Text = null;
            // A cleared date is caught by the Validating handler.
            dtDate.Value = null;
            cmbCommissionType.SelectedItem = null;
            txtNote.Text = null;
        }

        /// <summary>
        /// Mirrors RefreshData: checked means this contract is the source and the selected contract
        /// is the profiting one; unchecked swaps the roles.
        /// </summary>
        public void SaveData()
        {
            _ContractCommissionDto.CommissionType = saveCommissionType();
            _ContractCommissionDto.SourceContract = chIsProfiting.Checked
                ? thisContractSelectorCTRL.Contract
                : CommissionContractSelectorCTRL.Contract;
            _ContractCommissionDto.ProfitingContract = chIsProfiting.Checked
                ? CommissionContractSelectorCTRL.Contract
                : thisContractSelectorCTRL.Contract;
            // Value holds a boxed double (NumericType is Double), so it is unboxed to double first
            // and then converted to decimal.
            _ContractCommissionDto.CommissionBase = (decimal)(double)numCommissionBase.Value;
            _ContractCommissionDto.Amount = (decimal)(double)numAmount.Value;
            _ContractCommissionDto.Currency = txtCurrency.Text;
            // The value is unboxed to DateTime, so an empty date must be rejected by Validating
            // before this runs.
            _ContractCommissionDto.Date = (DateTime)dtDate.Value;
            _ContractCommissionDto.SystemCalculated = chkSystemGenerated.Checked;
            // An empty note is stored as null rather than as an empty string.
            _ContractCommissionDto.Note = string.IsNullOrEmpty(txtNote.Text) ? null : txtNote.Text;
        }



        /// <summary>
        /// Looks up the selected commission type from the static enumeration table by its Id.
        /// </summary>
        private DramerexTypeDto saveCommissionType()
        {
            foreach (var t in ContractCommissionTypes.ET)
            {
                // SelectedItem is dereferenced, so a commission type must be selected before
                // SaveData.
                if (cmbCommissionType.SelectedItem.DataValue.ToString() == t.Id.ToString())
                {
                    return t;
                }
            }
            return null;
        }

        private ValueListItem getCommissionType(DramerexTypeDto commissionType)
        {
            foreach (ValueListItem one in cmbCommissionType.Items)
            {
                if (one.DataValue.ToString() == commissionType.Id.ToString())
                {
                    return one;
                }
            }
            // No matching item leaves the combo with nothing selected.
            return null;
        }

        #endregion

        #region Events

        private void chIsProfiting_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the shared selector's search direction in step with the checkbox.
            ContractSelector.SearchingProfiting = chIsProfiting.Checked;
        }

        private void ContractCommissionDetailCTRL_Validating(object sender, CancelEventArgs e)
        {
            // Both checks run independently, so the user may see two messages; either one sets
            // Cancel and keeps focus in this control.
            if (CommissionContractSelectorCTRL.Contract == null)
            {
                AppMessageBox.Show(LocalizeKey("valmsgCommissionContractMissing", "Please select a contract for the commission."), LocalizeKey("msgValidation", "Validation"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }
            if (dtDate.Value == null)
            {
                AppMessageBox.Show(LocalizeKey("valmsgCommissionDateMissing", "Please enter a commission date."), LocalizeKey("msgValidation", "Validation"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }
        }


        #endregion
    }
}
