/*
 * Edits one expense entry of a diary: the date, payment type and expense type live here, and the
 * rest goes to a swappable detail panel. Setting ExpenseDiary fills the lists and clears the
 * editor. Setting ExpenseDiaryEntry loads that entry into the editors and the panel. save()
 * validates, has the panel write its values, then saves the entry and updates the diary totals.
 * The _isLoading flag is shared by every loading path and every change handler, so values set by
 * code are not counted as user edits. The car panel also carries tracking diary values, which are
 * saved and summed after the entry itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects.Finance;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using welvolor.dalnetix.Client.Win.App.Controls.Finance.ExpenseDiary;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary;
using welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary.StaticLists;
using welvolor.dalnetix.Core.Values.Finance.ExpenseDiary;
using dalnetix.Core.Objects.Tracking;

namespace TelsaVio.Client.Win.App.Controls.Finance.ExpenseDiary
{
    /// <summary>
    /// Editor of one expense entry of a diary: number, date, payment type and expense type here,
    /// the rest in an additional info panel. Types linked to the tracking diary (car expenses) get
    /// the car panel, all others the common panel.
    /// </summary>
    public partial class ExpenseEntryDetailCTRL : AppBaseUserControl
    {
        /// <summary>
        /// How amounts are entered: one amount, or net, gross and VAT (ED_PL_Customisation).
        /// </summary>
        public enum AmountsViews
        {
            AmountOnly,
            GrossNetVAT
        }

        #region Attributes

        /// <summary>
        /// The diary the entry belongs to; the type list, the date check and the totals all depend
        /// on it, and with it null save() refuses and refreshData() only resets.
        /// </summary>
        private DiaryBO _diary;
        private EntryBO _entry;
        /// <summary>
        /// Set only by the change handlers below and cleared after loading or saving; the panel
        /// keeps its own flag, which IsChanged combines with this one.
        /// </summary>
        private bool _isChanged;
        /// <summary>
        /// While true, the ValueChanged handlers return at once, so combos and the date can be set
        /// by code without swapping panels, refiltering types or marking the entry changed.
        /// </summary>
        private bool _isLoading;

        /// <summary>
        /// Both panels are created once and reused; the one not shown is only removed from
        /// pnlAddInfo, and both are disposed with this control.
        /// </summary>
        private readonly ExpenseEntryAdditionalInfoCommonCTRL _commonInfo = new ExpenseEntryAdditionalInfoCommonCTRL();
        private readonly ExpenseEntryAdditionalInfoCarCTRL _carInfo = new ExpenseEntryAdditionalInfoCarCTRL();
        /// <summary>
        /// The panel currently in pnlAddInfo, either _commonInfo or _carInfo; it is set from
        /// InitializeComponents onwards, so later code calls it without a null check.
        /// </summary>
        private ExpenseEntryAdditionalInfoBaseCTRL _additionalInfo;

        #endregion

        #region Properties

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DiaryBO ExpenseDiary
        {
            get { return _diary; }
            set
            {
                _diary = value;
                loadData();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public EntryBO ExpenseDiaryEntry
        {
            get { return _entry; }
            set
            {
                _entry = value;
                refreshData();
                // Cleared after refreshData so a freshly shown entry starts unchanged; the panel's
                // own IsChanged is not touched here.
                _isChanged = false;
            }
        }

        /// <summary>
        /// The entry is a copy of another one: it is shown and saved as a new entry.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsClonnning { get; set; }

        /// <summary>
        /// Tracking diary values linked to the entry; they are handed to the car panel.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<EDEntryTrackingEntryVO> EdTrackingEntry { get; set; }

        /// <summary>
        /// The panel showing the details that depend on the selected expense type.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ExpenseEntryAdditionalInfoBaseCTRL AdditionalInfoCTRL
        {
            get { return _additionalInfo; }
        }

        public bool IsChanged
        {
            get { return _isChanged || (_additionalInfo != null && _additionalInfo.IsChanged); }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public EntryTypeVO SelectedEntryType
        {
            get { return lstType.SelectedItem?.Tag as EntryTypeVO; }
            set { selectByTag(lstType, value?.Id); }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public EDPaymentTypeVO SelectedPaymentType
        {
            get { return lstPaymentType.SelectedItem?.Tag as EDPaymentTypeVO; }
            set { selectByTag(lstPaymentType, value?.Id); }
        }

        #endregion

        #region Constructor & methods

        public ExpenseEntryDetailCTRL()
        {
            // Exceptions are shown, not thrown, so a failing setup leaves a partly initialised
            // control rather than failing the form that creates it.
            try
            {
                InitializeComponent();
                InitializeComponents();
            }
            catch (Exception exc)
            {
                AppSession.showErrorMessage(exc);
            }
        }

        /// <summary>
        /// Fills the payment type and expense type lists for the diary and clears the editor.
        /// </summary>
        public void loadData()
        {
            try
            {
                // With no diary the lists keep their previous items; only the entry editors are
                // cleared.
                if (_diary == null)
                {
                    resetEntry();
                    return;
                }

                // Filling the combos fires their ValueChanged events, which must not run the
                // handlers here.
                _isLoading = true;
                initializeDropDowns();
                _isLoading = false;

                EnableEdit(ExpenseDiaryHelper.IsUserEditable(_diary));
                // Runs last, so after a diary change the editor always shows a blank new entry.
                resetEntry();
            }
            catch (Exception exc)
            {
                // Cleared here too, otherwise a failure during filling would leave every handler
                // permanently muted.
                _isLoading = false;
                AppSession.showErrorMessage(exc);
            }
        }

        /// <summary>
        /// Checks the input, lets the additional panel write its values into the entry, saves the
        /// entry (and its tracking diary values for car expenses) and updates the diary totals.
        /// </summary>
        /// <returns>True when saved.</returns>
        public bool save()
        {
            try
            {
                if (_diary == null) return false;

                if (SelectedEntryType == null)
                {
                    AppMessageBox.Show(LocalizeKey("valmsgType", "Please select expense 'Type' first!"), "Validation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // Both checks must pass: the period check, and no date before January 1 of the
                // year the period starts in, so an earlier date fails even if the period check
                // accepts it.
                if (valDate.Value == null || valDate.Value == DBNull.Value
                    || !new PeriodBO(_diary.Values.Period).IsDateInPeriodRangeOrOlder((DateTime)valDate.Value)
                    || (DateTime)valDate.Value < new DateTime(_diary.Values.Period.DateStart.Year, 1, 1))
                {
                    AppMessageBox.Show(string.Format(LocalizeKey("valmsgDate", "The date doesn't fall into the diary period '{0}'!"), _diary.Values.Period.DisplayName), "Validation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // A new entry is created only now, and handed to the panel before PopulateObjects
                // so the panel writes into the same object that gets saved.
                if (_entry == null)
                {
                    _entry = _diary.CreateNewEntry(SelectedEntryType, null, SelectedPaymentType);
                    _additionalInfo.Entry = _entry;
                }

                _entry.Values.Type = SelectedEntryType;
                _entry.Values.PaymentType = SelectedPaymentType;
                _entry.Values.Date = (DateTime)valDate.Value;

                if (!_additionalInfo.PopulateObjects())
                {
                    // Nothing is saved when the panel rejects its input; the entry keeps the
                    // values already copied above.
                    return false;
                }

                if (!_entry.save(AppSession.Instance.CurrentUser.Values, AppSession.Instance.IsImpersonating))
                {
                    AppMessageBox.Show(LocalizeKey("errmsgSaveFailed", "Save failed!"));
                    return false;
                }

                // Runs after the entry is saved, because each tracking value is linked to the
                // saved entry values.
                if (_additionalInfo == _carInfo)
                {
                    saveTrackingEntries();
                }

                // The currency code is taken for the period's start date, not the entry date.
                _entry.Values.Currency = CurrencyBO.getPrimaryCurrencyForDate(_diary.Values.Period.DateStart).Code;
                _diary.addEntry(_entry.Values);
                _diary.SaveMirrorIncome(_entry);

                _diary.updateTotals(true,
                    AppSession.Instance.CurrentUser.Values,
                    AppSession.Instance.SystemInfo.Values.ED_PL_Customisation,
                    AppSession.Instance.IsImpersonating, AppSession.Instance.SystemInfo.Values);

                // A cloned entry counts as an ordinary saved entry from now on, and both change
                // flags are cleared so the owner sees no pending edits.
                IsClonnning = false;
                _isChanged = false;
                _additionalInfo.IsChanged = false;
                return true;
            }
            catch (Exception exc)
            {
                AppSession.showErrorMessage(exc);
                return false;
            }
        }

        /// <summary>
        /// Stores the car panel's values with the entry and writes their new sums into the
        /// tracking diary; the forms showing it are told, with this control as sender.
        /// </summary>
        private void saveTrackingEntries()
        {
            // With no tracking values nothing is saved and no global event is raised.
            if (_carInfo.edTrackingEntry == null || _carInfo.edTrackingEntry.Count == 0)
            {
                return;
            }
            foreach (EDEntryTrackingEntryVO edEntry in _carInfo.edTrackingEntry)
            {
                edEntry.EDEntry = _entry.Values;
                EDEntryTrackingEntryBO.Save(edEntry, AppSession.Instance.DataOwnerUser.Values);

                // The sum is recomputed per value after saving the link; NaN is stored as "0", and
                // other sums use the invariant culture, so 12.5 becomes "12.5" regardless of the
                // user's locale.
                double sum = TrackingDiaryBO.GetTrackingValuesSum(edEntry.TrackingValue, edEntry.Id);
                edEntry.TrackingValue.Value = double.IsNaN(sum) ? "0" : sum.ToString(System.Globalization.CultureInfo.InvariantCulture);
                TrackingDiaryBO.saveTrackingValueVO(edEntry.TrackingValue, AppSession.Instance.DataOwnerUser.Values);
            }
            // Keeps the saved list, so the next refreshData reuses it instead of reloading it from
            // storage.
            EdTrackingEntry = _carInfo.edTrackingEntry;
            GlobalEvents.Instance.OnTrackingDiaryChanged(this, new GlobalEvents.TrackingDiaryChangedEventArgs(null));
        }

        private void EnableEdit(bool isEditable)
        {
            valDate.Enabled = isEditable;
            lstType.Enabled = isEditable;
            lstPaymentType.Enabled = isEditable;
            // The null check covers calls before a panel has been placed in pnlAddInfo.
            _additionalInfo?.EnableEdit(isEditable);
        }

        /// <summary>
        /// Shows the entry; a cloned entry is shown as new.
        /// </summary>
        private void refreshData()
        {
            try
            {
                if (_diary == null || _entry == null)
                {
                    resetEntry();
                    return;
                }

                _isLoading = true;
                // All value setting below runs under _isLoading, released in the finally block
                // even on errors.
                _entry.ensureLoaded();

                // The number is shown with a trailing dot, e.g. No 3 becomes "3.".
                valItemNo.Text = _entry.Values.No.ToString() + ".";
                valDate.Value = _entry.Values.Date;
                // The payment type handler is muted here, so the type list is not refiltered; if
                // the entry's type is missing from the current list, selectByTag leaves no item
                // selected.
                SelectedPaymentType = _entry.Values.PaymentType;
                SelectedEntryType = _entry.Values.Type;

                showAdditionalInfo(_entry.Values.Type);
                // Set again because showAdditionalInfo returns early when the panel does not
                // change, and would then leave the previous entry in the panel.
                _additionalInfo.Diary = _diary;
                _additionalInfo.Entry = _entry;
                _additionalInfo.SelectedPaymentType = _entry.Values.PaymentType;
                _additionalInfo.SelectedDate = _entry.Values.Date;
                if (_additionalInfo == _carInfo)
                {
                    // A cloned entry gets DateTime.MinValue as its original date, so the car panel
                    // treats it as having none.
                    _carInfo.OriginalDate = IsClonnning ? DateTime.MinValue : _entry.Values.Date;
                    // Uses the list given by the owner first; otherwise a new entry gets an empty
                    // list and a stored entry gets its saved values, with an empty list if the
                    // lookup returns null.
                    _carInfo.edTrackingEntry = EdTrackingEntry ??
                        (_entry.Values.IsNew ? new List<EDEntryTrackingEntryVO>() : EDEntryTrackingEntryBO.FindForEDEntry(_entry.Values))
                        ?? new List<EDEntryTrackingEntryVO>();
                }
                // Passes true on loading, while the user-driven type handler passes false.
                _additionalInfo.SelectedTypeChanged(true, _entry.Values.Type);
                _additionalInfo.EnableEdit(ExpenseDiaryHelper.IsUserEditable(_diary));

                lblNewEntry.Visible = _entry.Values.IsNew || IsClonnning;
            }
            catch (Exception exc)
            {
                AppSession.showErrorMessage(exc);
            }
            finally
            {
                _isLoading = false;
            }
        }

        /// <summary>
        /// Puts the panel for the type into the additional info area: the car panel for types
        /// linked to the tracking diary, the common panel otherwise.
        /// </summary>
        private void showAdditionalInfo(EntryTypeVO pType)
        {
            // A null type, as after a reset, picks the common panel.
            ExpenseEntryAdditionalInfoBaseCTRL wanted = pType != null && pType.IsLinkedToTrackingDiary() ? _carInfo : _commonInfo;
            if (wanted == _additionalInfo)
            {
                return;
            }

            pnlAddInfo.SuspendLayout();
            if (_additionalInfo != null)
            {
                pnlAddInfo.Controls.Remove(_additionalInfo);
            }
            _additionalInfo = wanted;
            _additionalInfo.Dock = DockStyle.Fill;
            _additionalInfo.Visible = true;
            _additionalInfo.Diary = _diary;
            _additionalInfo.Entry = _entry;
            pnlAddInfo.Controls.Add(_additionalInfo);
            pnlAddInfo.ResumeLayout();
        }

        private void initializeDropDowns()
        {
            lstPaymentType.Items.Clear();
            foreach (EDPaymentTypeVO paymentType in EDPaymentTypeSL.Instance.list())
            {
                // Each item holds the Id as its value and the value object in Tag; selectByTag
                // matches on the Id and the Selected* properties read the Tag.
                lstPaymentType.Items.Add(paymentType.Id, paymentType.DisplayName).Tag = paymentType;
            }
            fillTypes(SelectedPaymentType);
        }

        /// <summary>
        /// Lists the expense types the data owner may use in the diary period with the payment type.
        /// </summary>
        private void fillTypes(EDPaymentTypeVO pPaymentType)
        {
            EntryTypeVO selected = SelectedEntryType;
            lstType.Items.Clear();
            // The "(none)" placeholder with a null value always sits at index 0, which selectByTag
            // relies on for a null id.
            lstType.Items.Add(null, LocalizeKey("valNoType", "(none)"));
            if (_diary == null)
            {
                return;
            }
            foreach (EntryTypeVO entryType in ExpenseDiaryEntryTypeSL.Instance.ListExpensesForPerson(
                         pPaymentType, true, null, AppSession.Instance.DataOwnerUser.Values,
                         _diary.Values.Period.DateStart, _diary.Values.Period.DateEnd))
            {
                lstType.Items.Add(entryType.Id, entryType.DisplayName).Tag = entryType;
            }
            // Restores the earlier choice; if that type is not in the new list, selectByTag
            // selects nothing at all rather than "(none)".
            SelectedEntryType = selected;
        }

        private void resetEntry()
        {
            _isLoading = true;
            _entry = null;
            valItemNo.Text = "1.";
            // Only the entry parts are reset; the payment type selection and the lists are kept.
            valDate.Value = DateTime.Today;
            SelectedEntryType = null;
            showAdditionalInfo(null);
            _additionalInfo.Entry = null;
            // The panel is cleared explicitly, because showAdditionalInfo does nothing when the
            // common panel is already shown.
            _additionalInfo.ResetEntry();
            lblNewEntry.Visible = true;
            _isLoading = false;
        }

        private static void selectByTag(Infragistics.Win.UltraWinEditors.UltraComboEditor combo, Guid? id)
        {
            if (id == null)
            {
                // A null id selects the "(none)" placeholder when the list has one; otherwise it
                // selects nothing.
                combo.SelectedIndex = combo.Items.Count > 0 && combo.Items[0].DataValue == null ? 0 : -1;
                return;
            }
            foreach (Infragistics.Win.ValueListItem item in combo.Items)
            {
                if (item.DataValue is Guid itemId && itemId.Equals(id.Value))
                {
                    combo.SelectedItem = item;
                    return;
                }
            }
            // An id not in the list clears the selection instead of keeping the old item.
            combo.SelectedIndex = -1;
        }

        #endregion

        #region Event handling

        private void InitializeComponents()
        {
            // In the designer no panel is placed and no session services are touched.
            if (IsDesignMode)
            {
                return;
            }
            localizeUserControlControls(this);
            valDate.Value = DateTime.Today;
            showAdditionalInfo(null);
            // Only the common panel's description change is wired to mark this control as changed.
            _commonInfo.DescriptionChanged += event_ValueChanged;
        }

        private void lstType_ValueChanged(object sender, EventArgs e)
        {
            if (_isLoading) return;
            EntryTypeVO type = SelectedEntryType;
            showAdditionalInfo(type);
            // A car panel that has not yet got tracking values gets the owner's list, or an empty
            // one, before it is told about the type.
            if (_additionalInfo == _carInfo && _carInfo.edTrackingEntry == null)
            {
                _carInfo.edTrackingEntry = EdTrackingEntry ?? new List<EDEntryTrackingEntryVO>();
            }
            _additionalInfo.SelectedTypeChanged(false, type);
            _isChanged = true;
        }

        private void lstPaymentType_ValueChanged(object sender, EventArgs e)
        {
            if (_isLoading) return;
            // The type list is refilled with handlers muted, so restoring the type selection does
            // not swap panels or call SelectedTypeChanged a second time.
            _isLoading = true;
            fillTypes(SelectedPaymentType);
            _isLoading = false;
            _additionalInfo.SelectedPaymentTypeChanged(SelectedPaymentType);
            _isChanged = true;
        }

        private void valDate_ValueChanged(object sender, EventArgs e)
        {
            if (_isLoading) return;
            // Only a real date is passed to the panel; a cleared date still marks the entry as
            // changed.
            if (valDate.Value is DateTime date)
            {
                _additionalInfo.SelectedDateChanged(date);
            }
            _isChanged = true;
        }

        private void event_ValueChanged(object sender, EventArgs e)
        {
            if (_isLoading) return;
            _isChanged = true;
        }

        #endregion
    }
}
