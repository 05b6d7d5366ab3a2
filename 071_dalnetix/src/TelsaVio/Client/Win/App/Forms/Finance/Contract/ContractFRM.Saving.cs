/*
 * Turns the contract form's custom-field controls into stored string values and saves the
 * contract. GetStringValueFromControl reads each control according to its field type and also
 * fills the field value's Label for lookup-style fields. saveContract copies the selected type,
 * signer and product into the contract and recalculates entries to the primary currency. It then
 * either hands the contract to a configured custom processor or saves it directly together with
 * its attachments. SaveAttachments saves the attachment control, reloads the attachments with the
 * current rights and clears the pending flag.
 */
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.dalnetix.Client.Win.Base.Forms;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Contract.Service.Contract.Dto;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance;
using TelsaVio.Core.Objects.Finance.Contract;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Values.Finance.Contract;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;

using Microsoft.Data.SqlClient;
using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace TelsaVio.Client.Win.App.Forms.Finance.Contract
{
    public partial class ContractFRM : AppBaseForm, IObjectSelector
    {
        /// <summary> Visszaadja a control értékét string formában
        /// <param name="ctrlCoField">ControlCoField típusú objektum</param>
        /// </summary>
        private string GetStringValueFromControl(ControlCoField ctrlCoField)
        {
            // Starts empty, so a null or empty control and any unknown field type all yield an
            // empty string.
            string value = "";
            // Each case casts the control to the editor type expected for that field type; a
            // control of another type makes the cast throw an InvalidCastException.
            switch (ctrlCoField.FieldValue.COField.Type)
            {
                case "person_from_database":
                case "institution_from_database":
                    // For lookup fields the stored value is the selected item's Id and the Label
                    // keeps its display name; with nothing selected both are cleared.
                    if (((PersInstSelectorCTRL)ctrlCoField.Ctrl).SelectedItem == null)
                    {
                        ctrlCoField.FieldValue.Label = "";
                        value = "";
                    }
                    else
                    {
                        ctrlCoField.FieldValue.Label = ((PersInstSelectorCTRL)ctrlCoField.Ctrl).SelectedItem.DisplayName;
                        value = ((PersInstSelectorCTRL)ctrlCoField.Ctrl).SelectedItem.Id.ToString();
                    }
                    break;
                case "targets_from_database":
                    ctrlCoField.FieldValue.Label = ((UltraTextEditorWithEditorCTRL)ctrlCoField.Ctrl).Text;
                    // A null editor value becomes an empty string, while the Label still takes the
                    // editor's visible text.
                    value = ((UltraTextEditorWithEditorCTRL)ctrlCoField.Ctrl).Value?.ToString() ?? "";
                    break;
                case "string":
                    // Plain string and url fields store only the text and leave the Label
                    // untouched.
                    value = ((UltraTextEditorWithEditorCTRL)ctrlCoField.Ctrl).Text;
                    break;
                case "url":
                    value = ((LinkLabelWithEditorCTRL)ctrlCoField.Ctrl).Text;
                    break;
                case "combo_workplaces":
                case "valuelist":
                    if (((UltraComboEditor)ctrlCoField.Ctrl).SelectedItem == null)
                    {
                        ctrlCoField.FieldValue.Label = "";
                        value = "";
                    }
                    else
                    {
                        ctrlCoField.FieldValue.Label = ((UltraComboEditor)ctrlCoField.Ctrl).SelectedItem.DisplayText;
                        value = ((UltraComboEditor)ctrlCoField.Ctrl).SelectedItem.DataValue.ToString();
                    }
                    break;
                case "multivalue":
                    if (((MultiSelectComboCTRL)ctrlCoField.Ctrl).SelectedValueMembers == null)
                    {
                        ctrlCoField.FieldValue.Label = "";
                        value = "";
                    }
                    else
                    {
                        // Labels and values are joined with "|" in the same item order, so
                        // selected items with values 3 and 7 store "3|7" and their labels line up
                        // position by position.
                        ctrlCoField.FieldValue.Label = String.Join("|",
                            ((MultiSelectComboCTRL)ctrlCoField.Ctrl).SelectedValueMembers.Cast<CoFieldValueListItemVO>().Select(p => p.Label).ToArray());
                        value = String.Join("|",
                            ((MultiSelectComboCTRL)ctrlCoField.Ctrl).SelectedValueMembers.Cast<CoFieldValueListItemVO>().Select(p => p.Value).ToArray());
                    }
                    break;
                case "integer":
                    // An empty integer editor leaves the value as an empty string.
                    if (((UltraNumericEditor)ctrlCoField.Ctrl).Value != null)
                    {
                        value = ((UltraNumericEditor)ctrlCoField.Ctrl).Value.ToString();
                    }
                    break;
                case "double":
                    if (((UltraNumericEditor)ctrlCoField.Ctrl).Value != null)
                    {
                        var culture = CultureInfo.InvariantCulture;
                        var doubleValue = Double.NaN;
                        // A value that is not a Double stays NaN and is stored as an empty string.
                        if (((UltraNumericEditor)ctrlCoField.Ctrl).Value is Double)
                            doubleValue = (Double)((UltraNumericEditor)ctrlCoField.Ctrl).Value;

                        // Double.Equals treats NaN as equal to NaN, so this test works where ==
                        // would not; invariant culture gives 1234.5 as "1234.5" whatever the
                        // user's locale.
                        if (!doubleValue.Equals(Double.NaN))
                            value = doubleValue.ToString(culture);
                        else
                            value = "";
                    }
                    break;
                case "date":
                case "datetime":
                    if (((UltraDateTimeEditor)ctrlCoField.Ctrl).Value != null)
                    {
                        var dateValue = DateTime.MinValue;
                        if (((UltraDateTimeEditor)ctrlCoField.Ctrl).Value is DateTime)
                            dateValue = (DateTime)((UltraDateTimeEditor)ctrlCoField.Ctrl).Value;

                        // MinValue marks "no usable date". Both date and datetime fields are
                        // stored with minutes but without seconds, using invariant formatting.
                        if (dateValue != DateTime.MinValue)
                            value = dateValue.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
                        else
                            value = "";
                    }
                    break;
                default:
                    // Unknown field types return early without touching the Label.
                    return value;
            }
            return value;
        }

        private bool saveContract()
        {
            try
            {
                // Beleteszem a kurrens típust a szerződésbe
                _contract.Values.Type = SelectedCoType;
                // With no contract type selected nothing is saved and the caller gets false.
                if (_contract.Values.Type == null)
                {
                    return false;
                }
                // If only attachments changed on an existing, unmodified contract with no save
                // request, only the attachments are saved, and the later refresh steps are
                // skipped.
                if (this._attachmentSaveDemanded && !_contract.Values.IsNew && !_contract.Values.IsDirty && !this.saveDemanded)
                {
                    SaveAttachments();
                    return true;
                }

                // The `as` casts give null when nothing is selected or the item is of another
                // type, which clears the signer or product.
                _contract.Values.Signator = lstSigners.SelectedItem?.DataValue as ContractSignerVO;
                _contract.Values.Product = lstCoProduct.SelectedItem?.ListObject as ProductVO;

                // An unset signature date (MinValue) falls back to the creation date as the
                // currency conversion date.
                _date = _contract.Values.SignatureDate == DateTime.MinValue ? _contract.Values.CreatedDate : _contract.Values.SignatureDate;
                _contract.RecalculateEntriesToPrimaryCurrency(_date);

                this.populateCF();

                foreach (var cfControl in _addedControls)
                {
                    // Only fields with a write-through type are passed, with the contract, to
                    // ContractBO.HandleWriteThroughCF.
                    if (cfControl.FieldValue.COField.WriteThroughType != null)
                    {
                        ContractBO.HandleWriteThroughCF(_contract, cfControl.FieldValue);
                    }
                }

                // Replaces the contract's custom fields with the field values of every added
                // control, in control order.
                _contract.CustomFields = _addedControls.Select(p => p.FieldValue).ToList();

                //Ha custom processálóval számolja feles processelni akkor elágazunk
                if (!String.IsNullOrEmpty(this.MS.CustomContractCalculatorClass))
                {
                    // GetType is called with throwOnError and ignoreCase set, so an unknown class
                    // name throws and ends in the catch block below.
                    var cusProcessor = (Activator.CreateInstance(Type.GetType(this.MS.CustomContractCalculatorClass, true, true)) as Dalnetix.CustomDataProcessor.ICustomDataProcessor);
                    cusProcessor.ChangeUser = AppSession.Instance.DataOwnerUser.Values;
                    cusProcessor.HandleSingleContract(_contract, _contract.TrialQuestionairesForDisplay.Select(p => p.Result).ToList(), _priCur, false);
                }
                else
                {
                    // On a failed save the localized message is shown. False is returned before
                    // the dirty flags and saveDemanded are reset, so the data can be saved again.
                    if (!_contract.save(AppSession.Instance.CurrentUser.Values, true))
                    {
                        AppMessageBox.Show(this.LocalizeKey("msgSaveFailed", "Save failed!"));
                        return false;
                    }
                    else
                    {
                        this.SaveAttachments();

                        saveDemanded = false;
                    }
                }
                //Originális mezők nem dirty
                _addedControls.ForEach(p => { p.FieldValue.ResetDirty(); });
                saveDemanded = false;
                _temporaryClone = false;

                AppSession.Instance.RefreshDynamicProfiles();

                this.RefreshAttachments();

                return true;
            }
            catch (Exception ex)
            {
                // Any exception, including one from the custom processor, is shown to the user and
                // reported as false. Changes already made to the contract object stay in place.
                AppSession.showErrorMessage(ex);
                return false;
            }
        }

        private void SaveAttachments()
        {
            // Attachments are saved before they are reloaded. If saving throws, the pending flag
            // below stays set.
            attachmentCTRL1.SaveAttachments();

            LoadAttachment(GetRightsForSectionAndState());

            _attachmentSaveDemanded = false;
        }
    }
}
