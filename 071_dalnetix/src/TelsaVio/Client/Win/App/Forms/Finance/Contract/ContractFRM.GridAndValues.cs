/*
 * Configures the contract form's data grid and copies a chosen supplier, either an institution or
 * a person, into the contract being edited. applyGridConfig lays out band 0 of grdData: it hides
 * all but a fixed set of columns, localizes and orders the headers, and locks cells. When
 * MS.DisplayGridOnlyInAmounts is set, it also opens Amount for editing and adds a sum footer.
 * browseInstitution and browsePerson attach a handler to GuiRequestor and ask it to show the
 * search form with a fresh token. The worker methods take the chosen object, fill the contract
 * with it and run changeContractValues, which fills empty address and bank fields and custom
 * fields from the supplier's latest contract.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects.Finance.Contract;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance;
using TelsaVio.Core.Objects.Finance.Contract;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Values.Finance.Contract;
using Dalnetix.Contract.Service.Contract.Dto;

namespace TelsaVio.Client.Win.App.Forms.Finance.Contract
{
    public partial class ContractFRM : AppBaseForm, IObjectSelector
    {
        /// <summary>
        /// Only band 0 is touched. The first pass gives the four amount columns a space-grouped
        /// two-decimal format, which the DisplayGridOnlyInAmounts branch later overrides for
        /// Amount.
        /// </summary>
        private void applyGridConfig()
        {
            foreach (UltraGridColumn column in grdData.DisplayLayout.Bands[0].Columns)
            {
                if(column.Key == "Amount" || column.Key == "AmountProposed" || column.Key == "AmountSec" || column.Key == "AmountProposedSec")
                    column.Format = "# ##0.00";
            }

            // Every column outside these five keys is hidden, so AmountProposed and
            // AmountProposedSec stay hidden while AmountSec remains visible.
            foreach (UltraGridColumn column in grdData.DisplayLayout.Bands[0].Columns)
            {
                var key = column.Key;
                if (!key.Equals("No") 
                    && !key.Equals("Amount") 
                    && !key.Equals("AmountSec")
                    && !key.Equals("CostCenterNo")
                    && !key.Equals("CostCenterCaption"))
                {
                    column.Hidden = true;
                }
            }

            var columnsUsed = new List<string>();
            foreach (UltraGridColumn column in grdData.DisplayLayout.Bands[0].Columns)
            {
                // The localization key and its fallback are both the grid name, an underscore and
                // the column key; for a grid whose Name is grdData, column Amount gives
                // "grdData_Amount".
                column.Header.Caption = LocalizeKey(grdData.Name + "_" + column.Key, grdData.Name + "_" + column.Key);
                columnsUsed.Add(column.Key);
            }

            // Everything below looks up columns by key, so it runs only when the band has columns
            // at all.
            if (grdData.DisplayLayout.Bands[0].Columns.Count > 0)
            {
                if (!columnsUsed.Contains("CostCenterNo")) 
                    grdData.DisplayLayout.Bands[0].Columns["CostCenterNo"].Header.Caption = "Cost Center";
                if (!columnsUsed.Contains("CostCenterCaption")) 
                    grdData.DisplayLayout.Bands[0].Columns["CostCenterCaption"].Header.Caption = "Name";
                if (!columnsUsed.Contains("No")) 
                    grdData.DisplayLayout.Bands[0].Columns["No"].Header.Caption = "No";
                if (!columnsUsed.Contains("Amount")) 
                    grdData.DisplayLayout.Bands[0].Columns["Amount"].Header.Caption = "Amount";

                // Fixed left-to-right order: cost center number, cost center name, No, then
                // Amount.
                grdData.DisplayLayout.Bands[0].Columns["CostCenterNo"].Header.VisiblePosition = 0;
                grdData.DisplayLayout.Bands[0].Columns["CostCenterCaption"].Header.VisiblePosition = 1;
                grdData.DisplayLayout.Bands[0].Columns["No"].Header.VisiblePosition = 2;
                grdData.DisplayLayout.Bands[0].Columns["Amount"].Header.VisiblePosition = 3;

                // All four displayed columns start read-only; Amount may be reopened further down
                // when DisplayGridOnlyInAmounts is on.
                grdData.DisplayLayout.Bands[0].Columns["CostCenterNo"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
                grdData.DisplayLayout.Bands[0].Columns["CostCenterCaption"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
                grdData.DisplayLayout.Bands[0].Columns["No"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
                grdData.DisplayLayout.Bands[0].Columns["Amount"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
                grdData.DisplayLayout.Bands[0].Columns["Amount"].Nullable = Infragistics.Win.UltraWinGrid.Nullable.Nothing;

                // AmountSec moves to the fifth position only when a secondary currency is set and
                // the bound data actually has that column.
                if(_secCur != null && grdData.DisplayLayout.Bands[0].Columns.Exists("AmountSec"))
                    grdData.DisplayLayout.Bands[0].Columns["AmountSec"].Header.VisiblePosition = 4;

                var fieldsAmountInProp = new string[] { "Amount", "AmountProposed" };
                var fieldsAmountInSecProp = new string[] { "AmountSec", "AmountProposedSec" };
                 
                // Amount and AmountProposed are localized again, this time with the bare key as
                // fallback instead of the prefixed key used in the first captioning pass.
                foreach (var key in fieldsAmountInProp)
                {
                    grdData.DisplayLayout.Bands[0].Columns[key].Header.Caption = LocalizeKey(grdData.Name + "_" + key, key);
                }

                if(_secCur != null)
                foreach (var key in fieldsAmountInSecProp)
                {
                    // The Exists check lets the secondary-currency columns be absent. The currency
                    // abbreviation is appended, so a localized "Amount" with abbreviation EUR
                    // becomes "Amount EUR".
                    if (grdData.DisplayLayout.Bands[0].Columns.Exists(key))
                        grdData.DisplayLayout.Bands[0].Columns[key].Header.Caption = LocalizeKey(grdData.Name + "_" + key, key) + " " + (_secCur?.ToString() != null ? _secCur.Abbreviation : "");
                }
            }

            // Amount becomes editable only when the contract type is not listed in
            // MS.NoAmountsCoTypes and the user's role allows editing; a contract with no type
            // counts as an allowed type.
            if (MS.DisplayGridOnlyInAmounts)
            {
                if (_contract.Values.Type != null && MS.NoAmountsCoTypes.Contains(_contract.Values.Type.TypeKey))
                    grdData.DisplayLayout.Bands[0].Columns["Amount"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
                else
                    grdData.DisplayLayout.Bands[0].Columns["Amount"].CellActivation = _canEditByRole 
                        ? Infragistics.Win.UltraWinGrid.Activation.AllowEdit
                        : Infragistics.Win.UltraWinGrid.Activation.Disabled;

                // Updates are switched on at the layout level so that the per-column activation
                // chosen above decides whether Amount can be edited.
                grdData.DisplayLayout.Override.AllowUpdate = DefaultableBoolean.True;

                // Replaces the earlier "# ##0.00" format and edits Amount as a double.
                grdData.DisplayLayout.Bands[0].Columns["Amount"].Format = "N2";
                grdData.DisplayLayout.Bands[0].Columns["Amount"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.Double;
                // Summaries are cleared first so that calling this method again does not stack a
                // second sum row.
                grdData.DisplayLayout.Bands[0].Summaries.Clear();
                var summary = grdData.DisplayLayout.Bands[0].Summaries.Add(Infragistics.Win.UltraWinGrid.SummaryType.Sum, grdData.DisplayLayout.Bands[0].Columns["Amount"]);
                // The spaces in the format are literal group separators; with "." as the decimal
                // separator, a total of 1234567.5 shows as "1 234 567.50".
                summary.DisplayFormat = "{0:### ### ##0.00}";
                summary.Appearance.FontData.Bold = DefaultableBoolean.True;
                grdData.DisplayLayout.Override.SummaryFooterCaptionVisible = DefaultableBoolean.False;
            }
        }

        /// <summary>
        /// Opens the main search form in institution mode; the selected institution comes back
        /// through _browseInstDL, whose handler is attached here.
        /// </summary>
        void browseInstitution()
        {
            try
            {
                // A new token is made before the argument array reads _browseInstDL.Token, so the
                // search form receives the current token.
                _browseInstDL.NewToken();

                // otvorit browser a pockat na vratenie vysledku
                GuiRequestor.Instance.OnDialogCompletedExtMessageHandler += _browseInstDL.EventExtHandler;
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.MainSearchFRM, new object[] { 
                    true, 
                    _browseInstDL.Token, 
                    "institution",
                    GuiRequestor.DialogCompletedNotifyType.DialogCompletedExt
                });
            }
            catch (Exception exc)
            {
                GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
                AppSession.showErrorMessage(exc);
            }
            finally
            {
                // The busy indicator is hidden whether or not the request succeeded.
                GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
            }
        }

        /// <summary>
        /// Applies a picked institution to the contract; a null argument leaves the form unchanged.
        /// </summary>
        void browseInstitutionWorker(InstitutionBO inst)
        {
            try
            {
                if (inst != null)
                {
                    // The institution is fully loaded before its ValuesVO is handed to
                    // fillWithSupplier.
                    inst.ensureLoaded();

                    _contract.fillWithSupplier(inst.ValuesVO);

                    // Runs after fillWithSupplier, because changeContractValues reads the supplier
                    // and empty fields from the contract values that call has just set.
                    changeContractValues();

                    refreshData();

                    // Custom fields whose write-through type is CF_SUPPL_NAME receive the
                    // institution's print name. Both the stored field value and the control text
                    // are set so the two stay in step.
                    foreach (var ctrlCf in _addedControls)
                    {
                        if (ctrlCf.FieldValue.COField.WriteThroughType != null
                            && ctrlCf.FieldValue.COField.WriteThroughType.TypeKey == "CF_SUPPL_NAME")
                        {
                            ctrlCf.FieldValue.Value = inst.Values.PrintName;
                            ctrlCf.Ctrl.Text = inst.Values.PrintName;
                        }
                    }

                    // Only the institution path calls HandleRepOrCustomerChange; the person path
                    // moves focus to the contract type list instead.
                    HandleRepOrCustomerChange();
                }
            }
            catch (Exception exc)
            {
                AppSession.showErrorMessage(exc);
            }
        }

        /// <summary>
        /// Same request as browseInstitution, but in person mode and through _browsePersonDL.
        /// </summary>
        void browsePerson()
        {
            try
            {
                _browsePersonDL.NewToken();

                // otvorit browser a pockat na vratenie vysledku
                GuiRequestor.Instance.OnDialogCompletedExtMessageHandler += _browsePersonDL.EventExtHandler;
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.MainSearchFRM, new object[] { 
                    true, 
                    _browsePersonDL.Token, 
                    "person",
                    GuiRequestor.DialogCompletedNotifyType.DialogCompletedExt
                });
            }
            catch (Exception exc)
            {
                GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
                AppSession.showErrorMessage(exc);
            }
            finally
            {
                GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
            }
        }

        /// <summary>
        /// When the contract is a temporary clone, it first drops the copied address,
        /// identification, bank and contact fields. Then, if any of the eleven checked fields is
        /// still empty, it pulls them from the supplier's latest contract.
        /// </summary>
        private void changeContractValues()
        {
            if (_temporaryClone)
            {
                _contract.Values.Street = string.Empty;
                _contract.Values.City = string.Empty;
                _contract.Values.Zip = string.Empty;
                _contract.Values.Rc = string.Empty;
                _contract.Values.Ico = string.Empty;
                _contract.Values.Dic = string.Empty;
                _contract.Values.AccountNumber = string.Empty;
                _contract.Values.Bank = string.Empty;
                _contract.Values.SpecSymbol = string.Empty;
                _contract.Values.ConstSymbol = string.Empty;
                _contract.Values.Iban = string.Empty;
                _contract.Values.SpecialistDeputy = string.Empty;
                _contract.Values.Negotiator = string.Empty;
            }

            // The flag is cleared after the first run, so only the first supplier pick after
            // cloning wipes the fields.
            _temporaryClone = false;

            // SpecialistDeputy and Negotiator are wiped above but are not part of this check, so
            // they are never refilled from an older contract.
            if (_contract.Values.Street.Equals(string.Empty) || _contract.Values.City.Equals(string.Empty) || _contract.Values.Zip.Equals(string.Empty) || _contract.Values.Rc.Equals(string.Empty) 
                || _contract.Values.Ico.Equals(string.Empty) || _contract.Values.Dic.Equals(string.Empty) || _contract.Values.AccountNumber.Equals(string.Empty)
                || _contract.Values.Bank.Equals(string.Empty) || _contract.Values.SpecSymbol.Equals(string.Empty) || _contract.Values.ConstSymbol.Equals(string.Empty) || _contract.Values.Iban.Equals(string.Empty))
            {
                // A throwaway ContractBO is used only as the source for the lookup of the
                // supplier's latest contract.
                var cont = new ContractBO();
                if (_contract.Values.Type != null)
                {
                    // The lookup object carries the same contract type as the contract being
                    // edited, fetched by id from CoTypeSL.
                    cont.Values.Type = CoTypeSL.Instance.getItemById(_contract.Values.Type.Id);
                }
                // Values are copied only when getLatest reports success. Fields that already have
                // text keep it, so an existing Street stays while an empty City takes the older
                // contract's City.
                if (cont.getLatest(_contract.Values.BeSupplier.Id))
                {
                    if (_contract.Values.Street.Equals(string.Empty))
                        _contract.Values.Street = cont.Values.Street;
                    if (_contract.Values.City.Equals(string.Empty))
                        _contract.Values.City = cont.Values.City;
                    if (_contract.Values.Zip.Equals(string.Empty))
                        _contract.Values.Zip = cont.Values.Zip;
                    if (_contract.Values.Rc.Equals(string.Empty))
                        _contract.Values.Rc = cont.Values.Rc;
                    if (_contract.Values.Ico.Equals(string.Empty))
                        _contract.Values.Ico = cont.Values.Ico;
                    if (_contract.Values.Dic.Equals(string.Empty))
                        _contract.Values.Dic = cont.Values.Dic;
                    if (_contract.Values.AccountNumber.Equals(string.Empty))
                        _contract.Values.AccountNumber = cont.Values.AccountNumber;
                    if (_contract.Values.Bank.Equals(string.Empty))
                        _contract.Values.Bank = cont.Values.Bank;
                    if (_contract.Values.SpecSymbol.Equals(string.Empty))
                        _contract.Values.SpecSymbol = cont.Values.SpecSymbol;
                    if (_contract.Values.ConstSymbol.Equals(string.Empty))
                        _contract.Values.ConstSymbol = cont.Values.ConstSymbol;
                    if (_contract.Values.Iban.Equals(string.Empty))
                        _contract.Values.Iban = cont.Values.Iban;
                    // Custom field values are copied only when an earlier contract for the
                    // supplier was found.
                    changeContractValuesCF();
                }
            }
        }

        /// <summary>
        /// Fills empty custom field controls from the supplier's last stored values. It does
        /// nothing when the role cannot edit or no supplier is set.
        /// </summary>
        private void changeContractValuesCF()
        {
            if (!_canEditByRole || _contract.Values.BeSupplier == null)
                return;

            // The current supplier's last values are matched to the form's fields by COField id.
            List<CoFieldValueVO> olderFields = CoFieldBO.ListLastValuesForSupplier(_contract.Values.BeSupplier.Id);
            foreach (var cf in _addedControls)
            {
                // Only fields marked LoadFromPrevious are considered, and in every branch below a
                // field whose current value is non-empty is left alone.
                if (cf.FieldValue.COField.LoadFromPrevious)
                {
                    foreach (var coFldOld in olderFields)
                    {
                        if (cf.FieldValue.COField.Id == coFldOld.COField.Id)
                        {
                            switch (cf.FieldValue.COField.Type)
                            {
                                // Text and link fields simply take the stored text.
                                case "string":
                                    if (coFldOld.Value != null && cf.FieldValue.Value == "")
                                        ((UltraTextEditorWithEditorCTRL)cf.Ctrl).Text = coFldOld.Value;
                                    break;
                                case "url":
                                    if (coFldOld.Value != null && cf.FieldValue.Value == "")
                                        ((LinkLabelWithEditorCTRL)cf.Ctrl).Text = coFldOld.Value;
                                    break;
                                case "combo_workplaces":
                                case "valuelist":
                                    // A list field is set only if one of its items matches the old
                                    // entry on both value and label; the first match wins.
                                    if (cf.FieldValue.COField.ValueListItems != null && cf.FieldValue.Value == "")
                                    {
                                        foreach (var vli in cf.FieldValue.COField.ValueListItems)
                                        {
                                            if (vli.Value == coFldOld.Value && vli.Label == coFldOld.Label)
                                            {
                                                ((UltraComboEditor)cf.Ctrl).Text = vli.Label;
                                                break;
                                            }
                                        }
                                    }
                                    break;
                                case "multivalue":
                                    // The old value holds several item values joined by '|'; "A|C"
                                    // selects the items whose values are A and C. This is the only
                                    // branch that marks its control as modified.
                                    if (coFldOld.Value != null && cf.FieldValue.COField.ValueListItems != null && cf.FieldValue.Value == "")
                                    {
                                        ((MultiSelectComboCTRL)cf.Ctrl).SelectedValueMembers =
                                            cf.FieldValue.COField.ValueListItems.Where(p => coFldOld.Value.Split('|').ToList().Contains(p.Value)).ToList();

                                        ((MultiSelectComboCTRL)cf.Ctrl).RefreshData();
                                        VisuallyMarkModified(cf.Ctrl);
                                    }
                                    break;
                                case "integer":
                                    // Empty or unparsable integers leave the editor empty;
                                    // int.Parse here follows the current culture.
                                    if (coFldOld.Value != null && coFldOld.Value != "" && cf.FieldValue.Value == "")
                                        try
                                        {
                                            ((UltraNumericEditor)cf.Ctrl).Value = int.Parse(coFldOld.Value);
                                        }
                                        catch (FormatException)
                                        {
                                            ((UltraNumericEditor)cf.Ctrl).Value = null;
                                        }
                                    break;
                                case "double":
                                    if (coFldOld.Value != null && coFldOld.Value != "" && cf.FieldValue.Value == "")
                                        try
                                        {
                                            // Stored doubles are read with the invariant culture,
                                            // so "1.5" parses as one and a half whatever the
                                            // user's locale is.
                                            IFormatProvider culture = System.Globalization.CultureInfo.InvariantCulture;
                                            ((UltraNumericEditor)cf.Ctrl).Value = double.Parse(coFldOld.Value, culture);
                                        }
                                        catch (FormatException)
                                        {
                                            ((UltraNumericEditor)cf.Ctrl).Value = null;
                                        }
                                    break;
                                case "date":
                                case "datetime":
                                    // Dates are parsed with the current culture; if parsing fails,
                                    // the control keeps whatever it already shows.
                                    if (coFldOld.Value != null && coFldOld.Value != "" && cf.FieldValue.Value == "")
                                        try
                                        {
                                            ((UltraDateTimeEditor)cf.Ctrl).DateTime = DateTime.Parse(coFldOld.Value);
                                        }
                                        catch (FormatException) { }
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Person counterpart of browseInstitutionWorker; it loads the person with three flags set
        /// before copying, and it ends by focusing the contract type list.
        /// </summary>
        void browsePersonWorker(PersonBO per)
        {
            try
            {
                if (per != null)
                {
                    per.ensureLoaded(true, true, true);

                    _contract.fillWithSupplier(per.ValuesVO);

                    changeContractValues();

                    refreshData();

                    // As in the institution path, CF_SUPPL_NAME fields get the person's print name
                    // in both the stored value and the control text.
                    foreach (var ctrlCf in _addedControls)
                    {
                        if (ctrlCf.FieldValue.COField.WriteThroughType != null
                            && ctrlCf.FieldValue.COField.WriteThroughType.TypeKey == "CF_SUPPL_NAME")
                        {
                            ctrlCf.FieldValue.Value = per.Values.PrintName;
                            ctrlCf.Ctrl.Text = per.Values.PrintName;
                        }
                    }
  
                    lstCoType.Focus();
                }
            }
            catch (Exception exc)
            {
                AppSession.showErrorMessage(exc);
            }
        }
    }
}
