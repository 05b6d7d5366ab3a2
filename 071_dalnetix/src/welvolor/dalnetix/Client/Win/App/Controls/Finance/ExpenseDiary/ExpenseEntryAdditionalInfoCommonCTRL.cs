/*
 * Shows and edits the extra fields of one expense-diary entry: description, amounts, VAT rate,
 * invoice number and date, supplier, ZIP code, a VISA flag and targets. InitializeComponents
 * rearranges the designer layout according to AmountsView and module settings, and wires the
 * amount handlers. RefreshData copies the current Entry into the controls. PopulateObjects
 * validates the inputs and writes them back to Entry. SelectedTypeChanged and
 * SelectedPaymentTypeChanged rebuild the description list and switch the invoice, VISA and
 * add-target controls on or off. While _isChanging is set, programmatic updates don't mark the
 * control as edited.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using welvolor.dalnetix.Core.Values.Finance.ExpenseDiary;
using TelsaVio.Client.Win.App.Controls.Finance.ExpenseDiary;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinCalcManager;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinMaskedEdit;
using welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Objects.Finance;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Objects.StaticLists;
using Infragistics.Win.UltraWinSchedule;
using Rectangle = System.Drawing.Rectangle;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.Common.Utils;

namespace welvolor.dalnetix.Client.Win.App.Controls.Finance.ExpenseDiary
{
    /// <summary>
    /// Relies on the base control for Entry, Diary, SelectedEntryType, SelectedPaymentType,
    /// AmountsView, IsChanging, LocalizeKey and SetDescription, and overrides its refresh,
    /// populate, reset and type-change hooks.
    /// </summary>
    public class ExpenseEntryAdditionalInfoCommonCTRL : ExpenseEntryAdditionalInfoBaseCTRL
    {
        /// <summary>
        /// Set after the primary currency abbreviation has been added to the four amount labels, so
        /// a later RefreshData doesn't add it again; e.g. "Amount:" becomes "Amount EUR:" once, not
        /// "Amount EUR EUR:".
        /// </summary>
        bool currencyLocalized;

        /// <summary>
        /// Reads true when either this control or the target selector holds edits. Setting writes
        /// the same value to both, so one assignment clears the whole control.
        /// </summary>
        public override bool IsChanged
        {
            get => _isChanged || targetSelector.IsChanged;
            set
            {
                _isChanged = value;
                targetSelector.IsChanged = value;
            }
        }

        /// <summary>
        /// Hidden from designer serialization, so InitializeComponent never stores a VAT value. The
        /// getter returns null when no item is selected, and NaN when the "no VAT" item added by
        /// InitializeDropDowns is selected.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double? SelectedVAT
        {
            get
            {
                if (lstVAT.SelectedItem is null)
                    return null;

                return (double) lstVAT.SelectedItem.DataValue;
            }
            set
            {
                _isChanging = true;
                try
                {
                    if (lstVAT is null)
                    {
                        lstVAT.SelectedIndex = -1;
                        return;
                    }

                    // Matching uses double.Equals, which unlike == treats NaN as equal to NaN, so
                    // a value of NaN selects the first "no VAT" item. Items whose data value is
                    // null are skipped.
                    foreach (var itm in lstVAT.Items)
                    {
                        if (itm.DataValue is null)
                            continue;
                        if (((double) itm.DataValue).Equals(value))
                        {
                            lstVAT.SelectedItem = itm;
                            return;
                        }
                    }

                    // Reached only when no item matches, e.g. value 7.5 while the list holds only
                    // NaN, 10 and 20; the selection is then cleared.
                    lstVAT.SelectedIndex = -1;
                    _isChanging = false;
                }
                catch (Exception _ex)
                {
                    AppSession.showErrorMessage(_ex);
                }
            }
        }

        /// <summary>
        /// Set by event_ValueChanged when the user edits a field; read and written through
        /// IsChanged together with the target selector's flag.
        /// </summary>
        private bool _isChanged;

        public TargetSelectorCTRL TargetSelector
        {
            get { return targetSelector; }
        }

        /// <summary>
        /// Primary currency for the diary period's start date; its abbreviation is added to the
        /// amount labels.
        /// </summary>
        private CurrencyVO _priCur;
        private DateTime _date;
        /// <summary>
        /// While true, event_ValueChanged and lstDescription_ValueChanged ignore control events
        /// caused by code rather than by the user.
        /// </summary>
        private bool _isChanging;
        /// <summary>
        /// Keeps the invoice number cleared from txtInvNo when a cash payment type disables the
        /// field, so it can be put back when the field is enabled again.
        /// </summary>
        private string _originalInvoiceNum = "";

        /// <summary>
        /// Designer container released in Dispose. The controls below are created by
        /// InitializeComponent, and InitializeComponents later moves some of them between
        /// panAmountsAdv, panAmountsStd and tlpAdditionalInfo.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Infragistics.Win.Misc.UltraGroupBox grpAddInfo;
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedTableLayoutPanelCTRL tlpAdditionalInfo;
        private Infragistics.Win.Misc.UltraLabel lblDescription;
        private TargetSelectorCTRL targetSelector;
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panAmountsAdv;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkPaidVisa;
        private Infragistics.Win.Misc.UltraLabel lblVatAmount;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor valAmountVAT;
        private Infragistics.Win.UltraWinSchedule.UltraCalendarCombo valInvDate;
        private Infragistics.Win.Misc.UltraLabel lblInvNo;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtInvNo;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkUseGross;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor lstVAT;
        private Infragistics.Win.Misc.UltraLabel lblVAT;
        private Infragistics.Win.Misc.UltraLabel lblGrossAmount;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor valAmountGross;
        private Infragistics.Win.Misc.UltraLabel lblNetAmount;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor valAmountNet;
        private Infragistics.Win.Misc.UltraLabel lblTargets;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor lstDescription;
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panAmountsStd;
        private Infragistics.Win.Misc.UltraLabel lblAmount;
        private Infragistics.Win.UltraWinEditors.UltraWinCalc.UltraCalculatorDropDown valAmount;
        private Infragistics.Win.Misc.UltraLabel lblSupplierED;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor teSupplier;
        private Infragistics.Win.Misc.UltraLabel lblZIPCode;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor teZIPCode;

        /// <summary>
        /// The control starts hidden; nothing in this class makes it visible.
        /// </summary>
        public ExpenseEntryAdditionalInfoCommonCTRL()
        {
            Visible = false;
            InitializeComponent();
        }

        /// <summary>
        /// Turns all editors and the target selector on or off at once. Handlers such as
        /// chkUseGross_CheckedChanged and setEnableAfterPaymentTypeChange can later turn single
        /// editors off again.
        /// </summary>
        public override void EnableEdit(bool isEditable)
        {
            valAmount.Enabled = isEditable;
            valAmountNet.Enabled = isEditable;
            valAmountGross.Enabled = isEditable;
            valAmountVAT.Enabled = isEditable;
            chkUseGross.Enabled = isEditable;
            lstVAT.Enabled = isEditable;
            lstDescription.Enabled = isEditable;
            txtInvNo.Enabled = isEditable;
            valInvDate.Enabled = isEditable;
            chkPaidVisa.Enabled = isEditable;
            targetSelector.Enabled = isEditable;
            teSupplier.Enabled = isEditable;
        }

        /// <summary>
        /// Diary must be set, because its period start date picks the currency. Every control
        /// assignment runs with _isChanging set, so loading an entry does not count as an edit.
        /// </summary>
        public override void RefreshData()
        {
            _isChanging = true;

            _date = Diary.Values.Period.DateStart;
            _priCur = CurrencyBO.getPrimaryCurrencyForDate(_date);
            if (!currencyLocalized)
            {
                // TrimEnd drops the trailing colon before the abbreviation and a new colon are
                // added; e.g. "Net amount:" becomes "Net amount EUR:".
                this.lblAmount.Text = this.lblAmount.Text.TrimEnd(':');
                this.lblAmount.Text = lblAmount.Text + " " + _priCur.Abbreviation + ":";

                this.lblNetAmount.Text = this.lblNetAmount.Text.TrimEnd(':');
                this.lblNetAmount.Text = lblNetAmount.Text + " " + _priCur.Abbreviation + ":";

                this.lblVatAmount.Text = this.lblVatAmount.Text.TrimEnd(':');
                this.lblVatAmount.Text = lblVatAmount.Text + " " + _priCur.Abbreviation + ":";

                this.lblGrossAmount.Text = this.lblGrossAmount.Text.TrimEnd(':');
                this.lblGrossAmount.Text = lblGrossAmount.Text + " " + _priCur.Abbreviation + ":";
                currencyLocalized = true;
            }

            // Without an Entry, only the labels are updated and the editors keep whatever they
            // showed before.
            if (Entry != null)
            {
                // The supplier label and editor are shown or hidden together for the selected
                // entry type.
                bool supplierNameTeSupplierVisible = IsSupplierNameTeSupplierVisible();
                lblSupplierED.Visible = teSupplier.Visible = supplierNameTeSupplierVisible;

                valAmount.Value = Entry.Values.Amount;
                valAmountNet.Value = Entry.Values.AmountNet;
                valAmountGross.Value = Entry.Values.AmountGross;
                valAmountVAT.Value = Entry.Values.AmountVAT;
                chkUseGross.Checked = Entry.Values.UseGrossAmount;
                lstDescription.Text = Entry.Values.Description;
                txtInvNo.Text = Entry.Values.InvoiceNo;
                // DateTime.MinValue is the stored marker for "no invoice date". It is shown as an
                // empty calendar (DBNull), and PopulateObjects maps an empty calendar back to
                // MinValue.
                valInvDate.Value = Entry.Values.InvoiceDate.Equals(DateTime.MinValue) 
                    ? DBNull.Value : (object)Entry.Values.InvoiceDate;
                chkPaidVisa.Checked = Entry.Values.PaidVisa;
                teSupplier.Text = Entry.Values.Supplier;
                teZIPCode.Text = Entry.Values.ZIPCode;
                targetSelector.ExpenseDiary = Diary;
                targetSelector.ExpenseDiaryEntry = Entry;
                // Assigned last; the VAT setter runs its own _isChanging handling.
                SelectedVAT = Entry.Values.VAT;
            }

            _isChanging = false;
        }

        /// <summary>
        /// An empty Show_SupplierNameTeSupplierForExpenseTypes list shows the supplier field for
        /// every type. Otherwise the field is shown only when an entry type is selected and its
        /// TypeKey is in the list; e.g. list {"A"} with type "B" hides it.
        /// </summary>
        private bool IsSupplierNameTeSupplierVisible() =>
            AppSession.Instance.GetModuleSetting<ExpenseDiaryModuleSetting>().Show_SupplierNameTeSupplierForExpenseTypes.Count == 0 ||
            SelectedEntryType != null && AppSession.Instance.GetModuleSetting<ExpenseDiaryModuleSetting>().Show_SupplierNameTeSupplierForExpenseTypes.Contains(SelectedEntryType.TypeKey);

        /// <summary>
        /// Checks run in order. The first failure shows one message and returns false before Entry
        /// is changed. Only when every check passes are all fields copied to Entry and true
        /// returned.
        /// </summary>
        public override bool PopulateObjects()
        {
            if (AmountsView.Equals(ExpenseEntryDetailCTRL.AmountsViews.AmountOnly))
            {
                // In the AmountOnly view the check fails only when both the typed Amount and the
                // net amount are zero or less; e.g. Amount 0 with net 50 passes.
                if (AmountValue <= 0 && (double) valAmountNet.Value <= 0)
                {
                    AppMessageBox.Show(LocalizeKey("valmsgAmount", "Please enter the 'Amount'!"),
                        "Validation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // Because && binds tighter than ||, there are two separate cases. The invoice
                // number is required when ED_ShowInvoiceNumber is on and the payment type key is
                // PT_MONEY_TRANSFER, or when ED_ShowInvoiceNumberOnCASH is on and the payment type
                // is cash.
                if (AppSession.Instance.SystemInfo.Values.ED_ShowInvoiceNumber
                    && SelectedPaymentType != null && SelectedPaymentType.TypeKey == "PT_MONEY_TRANSFER"
                    || AppSession.Instance.SystemInfo.Values.ED_ShowInvoiceNumberOnCASH && SelectedPaymentType != null && EDPaymentTypeBO.IsCash(SelectedPaymentType))
                {
                    if (txtInvNo.Text.Trim().Equals(""))
                    {
                        AppMessageBox.Show(LocalizeKey("valmsgInvNo", "Please enter the 'Invoice Number'!"),
                            "Validation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }

                // The supplier is required only when both ShowSupplierNoControl and
                // IsMandatorySupplierNo are on; the test uses IsNullOrEmpty on the untrimmed text.
                if (AppSession.Instance.GetModuleSetting<ExpenseDiaryModuleSetting>().ShowSupplierNoControl &&
                    AppSession.Instance.GetModuleSetting<ExpenseDiaryModuleSetting>().IsMandatorySupplierNo &&
                    string.IsNullOrEmpty(teSupplier.Text))
                {
                    AppMessageBox.Show(LocalizeKey("valmsgSupplier", "Please enter the 'Supplier'!"),
                        "Validation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            else
            {
                // In the other views the description must match an item of the list, not just be
                // typed text.
                if (!lstDescription.IsItemInList())
                {
                    AppMessageBox.Show(LocalizeKey("valmsgSelectDescription", "Please select a description from the list."),
                        LocalizeKey("Validation", "Validation"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                if ((double) valAmountNet.Value <= 0)
                {
                    AppMessageBox.Show(LocalizeKey("valmsgNetAmount", "Please enter the net amount."),
                        LocalizeKey("Validation", "Validation"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // With "use gross" checked, the gross amount must be positive; e.g. gross 0 fails
                // even if net is 100. Without it, the net amount must be positive.
                if (chkUseGross.Checked && (double) valAmountGross.Value <= 0 || !chkUseGross.Checked && (double) valAmountNet.Value <= 0)
                {
                    AppMessageBox.Show(LocalizeKey("valmsgAmount", "Please enter the 'Amount'!"),
                        "Validation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // In these views an invoice number is required whatever the payment type.
                if (txtInvNo.Text.Trim().Equals(""))
                {
                    AppMessageBox.Show(LocalizeKey("valmsgInvNo", "Please enter the 'Invoice Number'!"),
                        "Validation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // The supplier name is required only when the setting asks for it and the field is
                // visible for the selected entry type.
                if (AppSession.Instance.GetModuleSetting<ExpenseDiaryModuleSetting>().IsMandatorySupplierName &&
                    IsSupplierNameTeSupplierVisible() && teSupplier.Text.Trim().Equals(""))
                {
                    AppMessageBox.Show(LocalizeKey("valmsgSupplierName", "Please enter the 'Supplier Name'!"),
                        "Validation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }

            // Applies to both views; blank or whitespace-only text fails.
            if (lstDescription.Text.Trim().Equals(""))
            {
                AppMessageBox.Show(LocalizeKey("valmsgDescr", "Please enter the 'Description'!"),
                    "Validation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // EntryDescription comes from the Tag that refreshDescriptionDropDown attaches to each
            // item; typed text with no selected item stores null.
            Entry.Values.Description = lstDescription.Text.Trim();
            Entry.Values.EntryDescription =
                lstDescription.SelectedItem == null ? null : 
                lstDescription.SelectedItem.Tag as EntryDescriptionVO;
            // Taken from the parsed text of the calculator editor, so text that won't parse stores
            // 0.
            Entry.Values.Amount = AmountValue;
            Entry.Values.AmountNet = (double) valAmountNet.Value;
            Entry.Values.AmountGross = (double) valAmountGross.Value;
            Entry.Values.AmountVAT = (double) valAmountVAT.Value;
            Entry.Values.UseGrossAmount = chkUseGross.Checked;
            Entry.Values.InvoiceNo = txtInvNo.Text.Trim();
            Entry.Values.InvoiceDate = valInvDate.Value == DBNull.Value 
                ? DateTime.MinValue : (System.DateTime)valInvDate.Value;
            Entry.Values.Supplier = teSupplier.Text;
            Entry.Values.ZIPCode = teZIPCode.Text;
            // No selection is stored as NaN, the same value the "no VAT" item carries.
            Entry.Values.VAT = SelectedVAT ?? double.NaN;
            // PaidVisa is written only under these two settings; otherwise the entry keeps its
            // previous value.
            if (AppSession.Instance.SystemInfo.Values.ED_CREATE_MIRROR_INCOME ||
                AppSession.Instance.SystemInfo.Values.ED_PL_Customisation)
                Entry.Values.PaidVisa = chkPaidVisa.Checked;
            return true;
        }

        /// <summary>
        /// The list is cleared first, so repeated calls don't add duplicates. Item 0 carries NaN
        /// for "no VAT". Each rate from DiaryBO.listVATs follows, formatted with "0.#" in the
        /// current culture; e.g. 19 shows as "19%" and 7.5 as "7.5%".
        /// </summary>
        public override void InitializeDropDowns()
        {
            lstVAT.Items.Clear();
            lstVAT.Items.Add(double.NaN, LocalizeKey("valNoVAT", "(??)"));
            var vats = DiaryBO.listVATs();
            if (vats != null && vats.Any())
                for (int i = 0; i < vats?.Length; i++)
                {
                    lstVAT.Items.Add(vats[i], vats[i].ToString("0.#") + "%");
                }
        }

        /// <summary>
        /// Builds the final layout from AmountsView and the module settings, then attaches the
        /// amount, VAT, gross-checkbox and target-selector handlers. Until this runs, the
        /// gross/net/VAT cross-check and gross locking are not active.
        /// </summary>
        public override void InitializeComponents()
        {
            if (AmountsView.Equals(ExpenseEntryDetailCTRL.AmountsViews.AmountOnly))
            {
                // Without advanced amounts only the single Amount editor remains. With them, the
                // single editor and its label are removed and the advanced panel stays.
                if (!AppSession.Instance.GetModuleSetting<ExpenseDiaryModuleSetting>().ShowAdvancedAmounts)
                {
                    this.tlpAdditionalInfo.Controls.Remove(panAmountsAdv);
                }
                else
                {
                    this.tlpAdditionalInfo.Controls.Remove(panAmountsStd);
                    this.tlpAdditionalInfo.Controls.Remove(lblAmount);
                }

                // The VISA checkbox is moved into the single-amount panel, 20 pixels right of the
                // amount editor. With designer sizes, valAmount at (2,3) and width 126 puts it at
                // (148,3).
                if (AppSession.Instance.SystemInfo.Values.ED_CREATE_MIRROR_INCOME)
                {
                    this.panAmountsAdv.Controls.Remove(chkPaidVisa);
                    this.panAmountsStd.Controls.Add(chkPaidVisa);
                    this.chkPaidVisa.Location = Point.Add(valAmount.Location,
                        new Size(valAmount.Width + 20, 0));
                }

                // The invoice label and editor are moved out of the advanced panel into the table
                // and placed to the right of the description. With designer sizes, lstDescription
                // at (73,3) and width 300 puts lblInvNo at (393,3).
                if (AppSession.Instance.SystemInfo.Values.ED_ShowInvoiceNumber)
                {
                    this.panAmountsAdv.Controls.Remove(lblInvNo);
                    this.panAmountsAdv.Controls.Remove(txtInvNo);
                    this.tlpAdditionalInfo.Controls.Add(lblInvNo);
                    this.tlpAdditionalInfo.Controls.Add(txtInvNo);

                    this.lblInvNo.Location = Point.Add(this.lstDescription.Location,
                        new Size(lstDescription.Width + 20, 0));
                    this.txtInvNo.Location = Point.Add(lblInvNo.Location,
                        new Size(lblInvNo.Width + 20, 0));
                }
            }

            // The advanced panel takes the place of the Amount row and is 6 pixels narrower than
            // the table. The targets label and selector move below it, and the selector fills the
            // remaining height less 10 pixels.
            if (AmountsView.Equals(ExpenseEntryDetailCTRL.AmountsViews.GrossNetVAT))
            {
                panAmountsAdv.Location = this.lblAmount.Location;
                panAmountsAdv.Width = tlpAdditionalInfo.Width - 6;
                this.lblTargets.Top = this.panAmountsAdv.Top + this.panAmountsAdv.Height;
                this.targetSelector.Top = this.lblTargets.Top;
                this.targetSelector.Height = this.Height - this.targetSelector.Top - 10;
                valInvDate.Visible = false;
                this.tlpAdditionalInfo.Controls.Remove(this.panAmountsStd);
                this.tlpAdditionalInfo.Controls.Remove(this.lblAmount);

                // Marks the fields PopulateObjects requires in this view.
                lstDescription.Appearance.BackColor = System.Drawing.Color.LightBlue;
                txtInvNo.Appearance.BackColor = System.Drawing.Color.LightBlue;
                teSupplier.Appearance.BackColor = System.Drawing.Color.LightBlue;

                // Only this view fills the VAT list here.
                InitializeDropDowns();
            }
            // Decides the final visibility of the invoice date in every view, including after the
            // GrossNetVAT branch hid it.
            valInvDate.Visible = AppSession.Instance.GetModuleSetting<ExpenseDiaryModuleSetting>().ShowInvoiceDateControl;

            if (AppSession.Instance.GetModuleSetting<ExpenseDiaryModuleSetting>().ShowSupplierNoControl)
            {
                this.panAmountsAdv.Controls.Remove(this.lblSupplierED);
                this.panAmountsAdv.Controls.Remove(this.teSupplier);
                this.tlpAdditionalInfo.Controls.Add(this.lblSupplierED);
                this.tlpAdditionalInfo.Controls.Add(this.teSupplier);
            }

            // When the ZIP setting is off, the ZIP label and editor are removed outright, so they
            // stay hidden in every view.
            if (AppSession.Instance.GetModuleSetting<ExpenseDiaryModuleSetting>().ShowZIPCodeControl)
            {
                this.panAmountsAdv.Controls.Remove(this.lblZIPCode);
                this.panAmountsAdv.Controls.Remove(this.teZIPCode);
                this.tlpAdditionalInfo.Controls.Add(this.lblZIPCode);
                this.tlpAdditionalInfo.Controls.Add(this.teZIPCode);
            }
            else
            {
                this.panAmountsAdv.Controls.Remove(this.lblZIPCode);
                this.panAmountsAdv.Controls.Remove(this.teZIPCode);
            }

            // Starts with an empty date, which PopulateObjects stores as DateTime.MinValue.
            valInvDate.Value = DBNull.Value;
            chkUseGross.Visible = AppSession.Instance.GetModuleSetting<ExpenseDiaryModuleSetting>().ShowUseGrossCheckBox;

            valAmountGross.ValueChanged += Amt_ValueChanged;
            valAmountNet.ValueChanged += Amt_ValueChanged;
            lstVAT.SelectionChangeCommitted += Amt_ValueChanged;
            chkUseGross.CheckedChanged += new EventHandler(chkUseGross_CheckedChanged);
            // Both focus and click select all text, so typing replaces the whole amount.
            valAmount.GotFocus += new EventHandler(valAmount_GotFocus);
            valAmount.Click += new EventHandler(valAmount_GotFocus);
            targetSelector.OnActionRequestedEventHandler += targetSelector_OnActionRequestedEventHandler;

            // Localization runs after the layout changes, so it also reaches controls moved into
            // the table.
            localizeUserControlControls(this);
            WinFormStyleHelper.Instance.LoadResources(this);
        }

        /// <summary>
        /// Clears the editors under _isChanging. When ED_PL_Customisation is on and the control is
        /// not in the designer, the invoice date becomes today. In that case the VAT, VISA and
        /// target resets in the else branch are skipped.
        /// </summary>
        public override void ResetEntry()
        {
            _isChanging = true;
            valAmount.Value = 0d;
            valAmountNet.Value = 0d;
            valAmountGross.Value = 0d;
            valAmountVAT.Value = 0d;
            chkUseGross.Checked = false;
            lstDescription.Text = "";
            lstDescription.Items.Clear();
            txtInvNo.Text = "";
            if (!IsDesignMode && AppSession.Instance.SystemInfo.Values.ED_PL_Customisation)
            {
                valInvDate.Value = DateTime.Today;
            }
            else
            {
                valInvDate.Value = DateTime.MinValue;
                lstVAT.SelectedIndex = -1;
                chkPaidVisa.Checked = false;
                targetSelector.ExpenseDiaryEntry = null;
                targetSelector.SelectedTarget = null;
            }

            _isChanging = false;
        }

        /// <summary>
        /// Null leaves everything unchanged. Payment types that are neither PT_MONEY_TRANSFER nor
        /// cash also change nothing. Example: with ED_ShowInvoiceNumber on and the other two flags
        /// off, typing "A-17" and switching to cash saves it and empties the field. Switching back
        /// to transfer restores "A-17".
        /// </summary>
        private void setEnableAfterPaymentTypeChange(EDPaymentTypeVO pPaymentType)
        {
            if (pPaymentType == null)
                return;
            _isChanging = true;

            if (pPaymentType.TypeKey == "PT_MONEY_TRANSFER")
            {
                //VISA Paid should not be enabled when the Payment type is set to bank transfer
                chkPaidVisa.Checked = false;
                chkPaidVisa.Enabled = false;

                if (AppSession.Instance.SystemInfo.Values.ED_ShowInvoiceNumber && !AppSession.Instance.SystemInfo.Values.ED_PL_Customisation)
                {
                    txtInvNo.Enabled = true;
                    if (_originalInvoiceNum != String.Empty)
                        txtInvNo.Text = _originalInvoiceNum;
                }

            }
            else if (EDPaymentTypeBO.IsCash(SelectedPaymentType))
            {
                chkPaidVisa.Enabled = true;

                if (AppSession.Instance.SystemInfo.Values.ED_ShowInvoiceNumber && 
                    !AppSession.Instance.SystemInfo.Values.ED_PL_Customisation &&
                    !AppSession.Instance.SystemInfo.Values.ED_ShowInvoiceNumberOnCASH)
                {
                    txtInvNo.Enabled = false;
                    _originalInvoiceNum = txtInvNo.Text;
                    txtInvNo.Text = "";
                }
                // ED_ShowInvoiceNumberOnCASH keeps the invoice number editable for cash and
                // restores any saved value.
                if (AppSession.Instance.SystemInfo.Values.ED_ShowInvoiceNumberOnCASH)
                {
                    txtInvNo.Enabled = true;
                    if (_originalInvoiceNum != String.Empty)
                        txtInvNo.Text = _originalInvoiceNum;
                }
            }
            _isChanging = false;
        }

        /// <summary>
        /// Refilling the list can change the text, so the current text is remembered and put back
        /// afterwards. Each item's Tag holds its EntryDescriptionVO for PopulateObjects.
        /// </summary>
        private void refreshDescriptionDropDown(EntryTypeVO pEntryType)
        {
            string currName = lstDescription.Text;
            lstDescription.Items.Clear();
            foreach (EntryDescriptionVO entryDescription in ExpenseDiaryEntryDescriptionSL.Instance
                .getListForEntryType(pEntryType))
            {
                lstDescription.Items.Add(entryDescription.Id, entryDescription.Description).Tag = entryDescription;
            }

            // When the current entry type and payment type match a
            // DisableEditDescTextForExpenseTypeAndPaymentType pair, the combo only accepts list
            // items; otherwise free text is allowed.
            if(SelectedEntryType != null && SelectedPaymentType != null && AppSession.Instance.GetModuleSetting<ExpenseDiaryModuleSetting>().DisableEditDescTextForExpenseTypeAndPaymentType.Any(p =>
                p.ExpenseTypeKey == SelectedEntryType.TypeKey && p.PaymentTypeKey == SelectedPaymentType.TypeKey))
                this.lstDescription.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            else
                this.lstDescription.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;

            if (lstDescription.Text != currName)
                lstDescription.Text = currName;
        }

        /// <summary>
        /// The description is cleared only when switching from one entry type to a different one,
        /// not when no type was selected before.
        /// </summary>
        public override void SelectedTypeChanged(bool pUserDefaultDescription, EntryTypeVO pEntryType)
        {
            if (SelectedEntryType != null && !SelectedEntryType.IsIdEqual(pEntryType))
                lstDescription.Text = "";
            chkPaidVisa.Enabled = true;
            base.SelectedTypeChanged(pUserDefaultDescription, pEntryType);
            refreshDescriptionDropDown(pEntryType);
            setEnableAfterPaymentTypeChange(SelectedPaymentType);
            // The DenyVisa check runs after setEnableAfterPaymentTypeChange, so it wins over the
            // cash rule that turns VISA on.
            if (pEntryType != null && pEntryType.Setting != null && pEntryType.Setting.DenyVisa)
            {
                chkPaidVisa.Enabled = false;
            }
            EnableAddTargetButtons();
        }

        /// <summary>
        /// In each rule an empty key matches any type; e.g. a rule with an empty ExpenseTypeKey and
        /// PaymentTypeKey "X" disables adding for payment X under every entry type. With no entry
        /// type selected, only rules with an empty expense key can match.
        /// </summary>
        private void EnableAddTargetButtons()
        {
            targetSelector.EnableAddInstitutions = !AppSession.Instance.GetModuleSetting<ExpenseDiaryModuleSetting>().DisableAddInstitutionsForExpenseTypeAndPaymentType
                .Any(p => ((SelectedEntryType != null && p.ExpenseTypeKey == SelectedEntryType.TypeKey) || string.IsNullOrEmpty(p.ExpenseTypeKey))
                          && ((SelectedPaymentType != null && p.PaymentTypeKey == SelectedPaymentType.TypeKey) || string.IsNullOrEmpty(p.PaymentTypeKey)));
            targetSelector.EnableAddPersons = !AppSession.Instance.GetModuleSetting<ExpenseDiaryModuleSetting>().DisableAddPersonsForExpenseTypeAndPaymentType
                .Any(p => ((SelectedEntryType != null && p.ExpenseTypeKey == SelectedEntryType.TypeKey) || string.IsNullOrEmpty(p.ExpenseTypeKey))
                          && ((SelectedPaymentType != null && p.PaymentTypeKey == SelectedPaymentType.TypeKey) || string.IsNullOrEmpty(p.PaymentTypeKey)));
        }

        /// <summary>
        /// The base hook runs first, so SelectedPaymentType is current when the rules run.
        /// </summary>
        public override void SelectedPaymentTypeChanged(EDPaymentTypeVO pPaymentType)
        {
            base.SelectedPaymentTypeChanged(pPaymentType);
            setEnableAfterPaymentTypeChange(pPaymentType);
        }

        /// <summary>
        /// Shared by most editors through InitializeComponent. It marks the control edited unless
        /// this control or the base is updating values in code.
        /// </summary>
        private void event_ValueChanged(object sender, EventArgs e)
        {
            if (_isChanging || IsChanging)
                return;
            _isChanged = true;
        }

        /// <summary>
        /// Besides marking an edit, checks gross, net and VAT with EntryBO.AreAmountsCorrect and
        /// shows the gross label red when they don't agree. Styling is turned off so the colour set
        /// here is not replaced by the application style. Any exception is swallowed, leaving the
        /// colour as it was.
        /// </summary>
        private void Amt_ValueChanged(object sender, EventArgs e)
        {
            event_ValueChanged(sender, e);
            try
            {
                bool valid = EntryBO.AreAmountsCorrect((double)valAmountGross.Value,
                    (double)valAmountNet.Value, SelectedVAT ?? double.NaN);
                lblGrossAmount.UseAppStyling = false;
                lblGrossAmount.ForeColor = valid ? Color.Black : Color.Red;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Checking selects item 0 (no VAT), copies gross into net and sets VAT to 0. Net, VAT and
        /// rate are then locked. Unchecking only unlocks them and leaves the copied values.
        /// </summary>
        private void chkUseGross_CheckedChanged(object sender, EventArgs e)
        {
            if (chkUseGross.Checked)
            {
                lstVAT.SelectedIndex = 0;
                valAmountNet.Value = valAmountGross.Value;
                valAmountVAT.Value = 0d;
            }
            lstVAT.Enabled = !chkUseGross.Checked;
            valAmountNet.Enabled = !chkUseGross.Checked;
            valAmountVAT.Enabled = !chkUseGross.Checked;
        }

        private void valAmount_GotFocus(object sender, EventArgs e)
        {
            valAmount.SelectAll();
        }

        /// <summary>
        /// When the selector asks to create an entry for a target and none exists yet, a new entry
        /// of the selected type is created on the diary and handed to the selector. Errors are
        /// shown together with the requested action.
        /// </summary>
        private void targetSelector_OnActionRequestedEventHandler(object sender, TargetSelectorCTRL.ActionRequestedEventArgs e)
        {
            try
            {
                if (e.Action == TargetSelectorCTRL.RequestedActions.CreateEntryForTarget
                    && Diary != null && Entry == null)
                {
                    Entry = Diary.CreateNewEntry(SelectedEntryType, null);
                    targetSelector.ExpenseDiaryEntry = Entry;
                }
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex, e.Action);
            }
        }

        /// <summary>
        /// Writes the parsed amount to Entry at once, before PopulateObjects runs.
        /// </summary>
        private void valAmount_ValueChanged(object sender, EventArgs e)
        {
            if (Entry != null)
                Entry.Values.Amount = AmountValue;
            event_ValueChanged(sender, e);
        }

        /// <summary>
        /// Ignored during programmatic updates. Otherwise the base SetDescription gets the selected
        /// item (null for typed text) and the text.
        /// </summary>
        private void lstDescription_ValueChanged(object sender, EventArgs e)
        {
            if (_isChanging || IsChanging)
                return;
            SetDescription(lstDescription.SelectedItem, lstDescription.Text);
            event_ValueChanged(sender, e);
        }

        /// <summary>
        /// Keeps Entry's invoice number in step with every keystroke, trimmed.
        /// </summary>
        private void txtInvNo_TextChanged(object sender, EventArgs e)
        {
            if (Entry != null)
                Entry.Values.InvoiceNo = txtInvNo.Text.Trim();
            event_ValueChanged(sender, e);
        }

        /// <summary>
        /// Parses the editor's text with the current culture rather than reading its Value; empty
        /// or invalid text gives 0.
        /// </summary>
        private double AmountValue
        {
            get
            {
                double amount;
                if (double.TryParse(valAmount.Text, out amount))
                    return amount;
                return 0d;
            }
        }

        /// <summary>
        /// Disposes the designer container, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a four-column table: description in row 0, single amount in row 1, advanced
        /// panel in row 2, targets in row 3. Most editors are attached to event_ValueChanged here,
        /// so user edits set _isChanged.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton dateButton27 = new Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExpenseEntryAdditionalInfoCommonCTRL));
            Infragistics.Win.UltraWinEditors.UltraWinCalc.CalculatorButton calculatorButton5 = new Infragistics.Win.UltraWinEditors.UltraWinCalc.CalculatorButton(15);
            this.grpAddInfo = new Infragistics.Win.Misc.UltraGroupBox();
            this.tlpAdditionalInfo = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedTableLayoutPanelCTRL(this.components);
            this.lblAmount = new Infragistics.Win.Misc.UltraLabel();
            this.targetSelector = new TargetSelectorCTRL();
            this.panAmountsAdv = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.lblZIPCode = new Infragistics.Win.Misc.UltraLabel();
            this.teZIPCode = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblSupplierED = new Infragistics.Win.Misc.UltraLabel();
            this.teSupplier = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.chkPaidVisa = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.lblVatAmount = new Infragistics.Win.Misc.UltraLabel();
            this.valAmountVAT = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.valInvDate = new Infragistics.Win.UltraWinSchedule.UltraCalendarCombo();
            this.lblInvNo = new Infragistics.Win.Misc.UltraLabel();
            this.txtInvNo = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.chkUseGross = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.lstVAT = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblVAT = new Infragistics.Win.Misc.UltraLabel();
            this.lblGrossAmount = new Infragistics.Win.Misc.UltraLabel();
            this.valAmountGross = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblNetAmount = new Infragistics.Win.Misc.UltraLabel();
            this.valAmountNet = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblTargets = new Infragistics.Win.Misc.UltraLabel();
            this.panAmountsStd = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.valAmount = new Infragistics.Win.UltraWinEditors.UltraWinCalc.UltraCalculatorDropDown();
            this.lblDescription = new Infragistics.Win.Misc.UltraLabel();
            this.lstDescription = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            ((System.ComponentModel.ISupportInitialize)(this.grpAddInfo)).BeginInit();
            this.grpAddInfo.SuspendLayout();
            this.tlpAdditionalInfo.SuspendLayout();
            this.panAmountsAdv.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.teZIPCode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teSupplier)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkPaidVisa)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.valAmountVAT)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.valInvDate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtInvNo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseGross)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstVAT)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.valAmountGross)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.valAmountNet)).BeginInit();
            this.panAmountsStd.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.valAmount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstDescription)).BeginInit();
            this.SuspendLayout();
            // 
            // grpAddInfo
            // 
            this.grpAddInfo.Controls.Add(this.tlpAdditionalInfo);
            this.grpAddInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpAddInfo.Location = new System.Drawing.Point(0, 0);
            this.grpAddInfo.Name = "grpAddInfo";
            this.grpAddInfo.Size = new System.Drawing.Size(776, 243);
            this.grpAddInfo.TabIndex = 10;
            this.grpAddInfo.Text = "Additional Info";
            // 
            // tlpAdditionalInfo
            // 
            this.tlpAdditionalInfo.AutoSize = true;
            this.tlpAdditionalInfo.ColumnCount = 4;
            this.tlpAdditionalInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tlpAdditionalInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tlpAdditionalInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tlpAdditionalInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tlpAdditionalInfo.Controls.Add(this.lblAmount, 0, 1);
            this.tlpAdditionalInfo.Controls.Add(this.targetSelector, 1, 3);
            this.tlpAdditionalInfo.Controls.Add(this.panAmountsAdv, 0, 2);
            this.tlpAdditionalInfo.Controls.Add(this.lblTargets, 0, 3);
            this.tlpAdditionalInfo.Controls.Add(this.panAmountsStd, 1, 1);
            this.tlpAdditionalInfo.Controls.Add(this.lblDescription, 0, 0);
            this.tlpAdditionalInfo.Controls.Add(this.lstDescription, 1, 0);
            this.tlpAdditionalInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpAdditionalInfo.Location = new System.Drawing.Point(3, 16);
            this.tlpAdditionalInfo.Name = "tlpAdditionalInfo";
            this.tlpAdditionalInfo.RowCount = 4;
            this.tlpAdditionalInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpAdditionalInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpAdditionalInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpAdditionalInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpAdditionalInfo.Size = new System.Drawing.Size(770, 224);
            this.tlpAdditionalInfo.TabIndex = 21;
            // 
            // lblAmount
            // 
            this.lblAmount.AutoSize = true;
            this.lblAmount.Location = new System.Drawing.Point(3, 34);
            this.lblAmount.Margin = new System.Windows.Forms.Padding(3, 7, 3, 3);
            this.lblAmount.Name = "lblAmount";
            this.lblAmount.Size = new System.Drawing.Size(46, 14);
            this.lblAmount.TabIndex = 15;
            this.lblAmount.Text = "Amount:";
            // 
            // targetSelector
            // 
            this.targetSelector.BackColor = System.Drawing.Color.Transparent;
            this.tlpAdditionalInfo.SetColumnSpan(this.targetSelector, 3);
            this.targetSelector.Dock = System.Windows.Forms.DockStyle.Fill;
            this.targetSelector.EnableAddInstitutions = true;
            this.targetSelector.EnableAddPersons = true;
            this.targetSelector.ExpenseDiary = null;
            this.targetSelector.ExpenseDiaryEntry = null;
            this.targetSelector.IGStyleSetName = "";
            this.targetSelector.IsChanged = false;
            this.targetSelector.Location = new System.Drawing.Point(73, 140);
            this.targetSelector.MaximumSize = new System.Drawing.Size(485, 0);
            this.targetSelector.Name = "targetSelector";
            this.targetSelector.SelectedTarget = null;
            this.targetSelector.Size = new System.Drawing.Size(485, 81);
            this.targetSelector.TabIndex = 50;
            // 
            // panAmountsAdv
            // 
            this.panAmountsAdv.AutoSize = true;
            this.tlpAdditionalInfo.SetColumnSpan(this.panAmountsAdv, 4);
            this.panAmountsAdv.Controls.Add(this.lblZIPCode);
            this.panAmountsAdv.Controls.Add(this.teZIPCode);
            this.panAmountsAdv.Controls.Add(this.lblSupplierED);
            this.panAmountsAdv.Controls.Add(this.teSupplier);
            this.panAmountsAdv.Controls.Add(this.chkPaidVisa);
            this.panAmountsAdv.Controls.Add(this.lblVatAmount);
            this.panAmountsAdv.Controls.Add(this.valAmountVAT);
            this.panAmountsAdv.Controls.Add(this.valInvDate);
            this.panAmountsAdv.Controls.Add(this.lblInvNo);
            this.panAmountsAdv.Controls.Add(this.txtInvNo);
            this.panAmountsAdv.Controls.Add(this.chkUseGross);
            this.panAmountsAdv.Controls.Add(this.lstVAT);
            this.panAmountsAdv.Controls.Add(this.lblVAT);
            this.panAmountsAdv.Controls.Add(this.lblGrossAmount);
            this.panAmountsAdv.Controls.Add(this.valAmountGross);
            this.panAmountsAdv.Controls.Add(this.lblNetAmount);
            this.panAmountsAdv.Controls.Add(this.valAmountNet);
            this.panAmountsAdv.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panAmountsAdv.Location = new System.Drawing.Point(1, 57);
            this.panAmountsAdv.Margin = new System.Windows.Forms.Padding(1);
            this.panAmountsAdv.Name = "panAmountsAdv";
            this.panAmountsAdv.Size = new System.Drawing.Size(768, 79);
            this.panAmountsAdv.TabIndex = 20;
            // 
            // lblZIPCode
            // 
            this.lblZIPCode.AutoSize = true;
            this.lblZIPCode.Location = new System.Drawing.Point(3, 55);
            this.lblZIPCode.Margin = new System.Windows.Forms.Padding(3, 7, 3, 3);
            this.lblZIPCode.Name = "lblZIPCode";
            this.lblZIPCode.Size = new System.Drawing.Size(25, 14);
            this.lblZIPCode.TabIndex = 32;
            this.lblZIPCode.Text = "ZIP:";
            // 
            // teZIPCode
            // 
            this.teZIPCode.Location = new System.Drawing.Point(95, 52);
            this.teZIPCode.Name = "teZIPCode";
            this.teZIPCode.Size = new System.Drawing.Size(88, 21);
            this.teZIPCode.TabIndex = 31;
            // 
            // lblSupplierED
            // 
            this.lblSupplierED.AutoSize = true;
            this.lblSupplierED.Location = new System.Drawing.Point(335, 57);
            this.lblSupplierED.Margin = new System.Windows.Forms.Padding(3, 7, 3, 3);
            this.lblSupplierED.Name = "lblSupplierED";
            this.lblSupplierED.Size = new System.Drawing.Size(49, 14);
            this.lblSupplierED.TabIndex = 30;
            this.lblSupplierED.Text = "Supplier:";
            // 
            // teSupplier
            // 
            this.teSupplier.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.teSupplier.Location = new System.Drawing.Point(440, 52);
            this.teSupplier.Name = "teSupplier";
            this.teSupplier.Size = new System.Drawing.Size(88, 21);
            this.teSupplier.TabIndex = 29;
            // 
            // chkPaidVisa
            // 
            this.chkPaidVisa.Location = new System.Drawing.Point(196, 52);
            this.chkPaidVisa.Name = "chkPaidVisa";
            this.chkPaidVisa.Size = new System.Drawing.Size(115, 24);
            this.chkPaidVisa.TabIndex = 28;
            this.chkPaidVisa.Text = "Paid by VISA";
            this.chkPaidVisa.CheckedChanged += new System.EventHandler(this.event_ValueChanged);
            // 
            // lblVatAmount
            // 
            this.lblVatAmount.AutoSize = true;
            this.lblVatAmount.Location = new System.Drawing.Point(335, 7);
            this.lblVatAmount.Name = "lblVatAmount";
            this.lblVatAmount.Size = new System.Drawing.Size(73, 14);
            this.lblVatAmount.TabIndex = 25;
            this.lblVatAmount.Text = " VAT amount:";
            // 
            // valAmountVAT
            // 
            this.valAmountVAT.Location = new System.Drawing.Point(440, 2);
            this.valAmountVAT.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeLiterals;
            this.valAmountVAT.Name = "valAmountVAT";
            this.valAmountVAT.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.valAmountVAT.Size = new System.Drawing.Size(88, 21);
            this.valAmountVAT.TabIndex = 27;
            this.valAmountVAT.ValueChanged += new System.EventHandler(this.event_ValueChanged);
            // 
            // valInvDate
            // 
            this.valInvDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.valInvDate.DateButtons.Add(dateButton27);
            this.valInvDate.Location = new System.Drawing.Point(538, 27);
            this.valInvDate.Name = "valInvDate";
            this.valInvDate.NonAutoSizeHeight = 21;
            this.valInvDate.Size = new System.Drawing.Size(86, 21);
            this.valInvDate.TabIndex = 25;
            this.valInvDate.Value = resources.GetObject("valInvDate.Value");
            this.valInvDate.TextChanged += new System.EventHandler(this.event_ValueChanged);
            // 
            // lblInvNo
            // 
            this.lblInvNo.AutoSize = true;
            this.lblInvNo.Location = new System.Drawing.Point(335, 31);
            this.lblInvNo.Margin = new System.Windows.Forms.Padding(3, 7, 3, 3);
            this.lblInvNo.Name = "lblInvNo";
            this.lblInvNo.Size = new System.Drawing.Size(43, 14);
            this.lblInvNo.TabIndex = 25;
            this.lblInvNo.Text = "Invoice:";
            // 
            // txtInvNo
            // 
            this.txtInvNo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtInvNo.Location = new System.Drawing.Point(440, 27);
            this.txtInvNo.Name = "txtInvNo";
            this.txtInvNo.Size = new System.Drawing.Size(88, 21);
            this.txtInvNo.TabIndex = 23;
            this.txtInvNo.TextChanged += new System.EventHandler(this.txtInvNo_TextChanged);
            // 
            // chkUseGross
            // 
            this.chkUseGross.Location = new System.Drawing.Point(196, 31);
            this.chkUseGross.Name = "chkUseGross";
            this.chkUseGross.Size = new System.Drawing.Size(144, 16);
            this.chkUseGross.TabIndex = 22;
            this.chkUseGross.Text = "Use Gross Amt";
            this.chkUseGross.CheckedChanged += new System.EventHandler(this.event_ValueChanged);
            // 
            // lstVAT
            // 
            this.lstVAT.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            this.lstVAT.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.lstVAT.Location = new System.Drawing.Point(269, 3);
            this.lstVAT.Name = "lstVAT";
            this.lstVAT.Size = new System.Drawing.Size(46, 21);
            this.lstVAT.TabIndex = 21;
            this.lstVAT.ValueChanged += new System.EventHandler(this.event_ValueChanged);
            // 
            // lblVAT
            // 
            this.lblVAT.AutoSize = true;
            this.lblVAT.Location = new System.Drawing.Point(191, 7);
            this.lblVAT.Name = "lblVAT";
            this.lblVAT.Size = new System.Drawing.Size(29, 14);
            this.lblVAT.TabIndex = 25;
            this.lblVAT.Text = "VAT:";
            // 
            // lblGrossAmount
            // 
            this.lblGrossAmount.AutoSize = true;
            this.lblGrossAmount.Location = new System.Drawing.Point(3, 31);
            this.lblGrossAmount.Name = "lblGrossAmount";
            this.lblGrossAmount.Size = new System.Drawing.Size(59, 14);
            this.lblGrossAmount.TabIndex = 25;
            this.lblGrossAmount.Text = "Gross amt:";
            // 
            // valAmountGross
            // 
            this.valAmountGross.Location = new System.Drawing.Point(95, 27);
            this.valAmountGross.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeLiterals;
            this.valAmountGross.Name = "valAmountGross";
            this.valAmountGross.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.valAmountGross.Size = new System.Drawing.Size(92, 21);
            this.valAmountGross.TabIndex = 19;
            this.valAmountGross.ValueChanged += new System.EventHandler(this.event_ValueChanged);
            // 
            // lblNetAmount
            // 
            this.lblNetAmount.AutoSize = true;
            this.lblNetAmount.Location = new System.Drawing.Point(3, 7);
            this.lblNetAmount.Name = "lblNetAmount";
            this.lblNetAmount.Size = new System.Drawing.Size(66, 14);
            this.lblNetAmount.TabIndex = 25;
            this.lblNetAmount.Text = "Net amount:";
            // 
            // valAmountNet
            // 
            this.valAmountNet.Location = new System.Drawing.Point(95, 2);
            this.valAmountNet.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeLiterals;
            this.valAmountNet.Name = "valAmountNet";
            this.valAmountNet.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.valAmountNet.Size = new System.Drawing.Size(92, 21);
            this.valAmountNet.TabIndex = 17;
            this.valAmountNet.ValueChanged += new System.EventHandler(this.event_ValueChanged);
            // 
            // lblTargets
            // 
            this.lblTargets.AutoSize = true;
            this.lblTargets.Location = new System.Drawing.Point(3, 144);
            this.lblTargets.Margin = new System.Windows.Forms.Padding(3, 7, 3, 3);
            this.lblTargets.Name = "lblTargets";
            this.lblTargets.Size = new System.Drawing.Size(46, 14);
            this.lblTargets.TabIndex = 15;
            this.lblTargets.Text = "Doctors:";
            // 
            // panAmountsStd
            // 
            this.tlpAdditionalInfo.SetColumnSpan(this.panAmountsStd, 3);
            this.panAmountsStd.Controls.Add(this.valAmount);
            this.panAmountsStd.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panAmountsStd.Location = new System.Drawing.Point(71, 28);
            this.panAmountsStd.Margin = new System.Windows.Forms.Padding(1);
            this.panAmountsStd.Name = "panAmountsStd";
            this.panAmountsStd.Size = new System.Drawing.Size(698, 27);
            this.panAmountsStd.TabIndex = 19;
            // 
            // valAmount
            // 
            calculatorButton5.Key = ".";
            calculatorButton5.KeyCodeAlternateValue = System.Windows.Forms.Keys.OemPeriod;
            calculatorButton5.KeyCodeValue = System.Windows.Forms.Keys.Decimal;
            calculatorButton5.Text = ",";
            this.valAmount.Buttons.AddRange(new Infragistics.Win.UltraWinEditors.UltraWinCalc.CalculatorButton[] {
            calculatorButton5});
            this.valAmount.CalculatorDropDownStyle = Infragistics.Win.UltraWinEditors.UltraWinCalc.CalculatorDropDownStyle.Standard;
            this.valAmount.Location = new System.Drawing.Point(2, 3);
            this.valAmount.Name = "valAmount";
            this.valAmount.Size = new System.Drawing.Size(126, 21);
            this.valAmount.TabIndex = 19;
            this.valAmount.TextChanged += new System.EventHandler(this.event_ValueChanged);
            this.valAmount.ValueChanged += new System.EventHandler(this.valAmount_ValueChanged);
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new System.Drawing.Point(3, 7);
            this.lblDescription.Margin = new System.Windows.Forms.Padding(3, 7, 3, 3);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(64, 14);
            this.lblDescription.TabIndex = 15;
            this.lblDescription.Text = "Description:";
            // 
            // lstDescription
            // 
            this.tlpAdditionalInfo.SetColumnSpan(this.lstDescription, 3);
            this.lstDescription.Location = new System.Drawing.Point(73, 3);
            this.lstDescription.Name = "lstDescription";
            this.lstDescription.Size = new System.Drawing.Size(300, 21);
            this.lstDescription.TabIndex = 18;
            this.lstDescription.ValueChanged += new System.EventHandler(this.lstDescription_ValueChanged);
            // 
            // ExpenseEntryAdditionalInfoCommonCTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpAddInfo);
            this.Name = "ExpenseEntryAdditionalInfoCommonCTRL";
            this.Size = new System.Drawing.Size(776, 243);
            ((System.ComponentModel.ISupportInitialize)(this.grpAddInfo)).EndInit();
            this.grpAddInfo.ResumeLayout(false);
            this.grpAddInfo.PerformLayout();
            this.tlpAdditionalInfo.ResumeLayout(false);
            this.tlpAdditionalInfo.PerformLayout();
            this.panAmountsAdv.ResumeLayout(false);
            this.panAmountsAdv.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.teZIPCode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teSupplier)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkPaidVisa)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.valAmountVAT)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.valInvDate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtInvNo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseGross)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstVAT)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.valAmountGross)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.valAmountNet)).EndInit();
            this.panAmountsStd.ResumeLayout(false);
            this.panAmountsStd.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.valAmount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstDescription)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
