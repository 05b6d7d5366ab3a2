/*
 * Fills one editor control of a contract's custom fields from its stored field value, or from the
 * field's default expression when nothing is stored, then applies any write-through rule and
 * reports whether the load worked. UpdateControlValue switches on the field type and casts the
 * control to the editor that type uses. Loading a stored value leaves the form unmodified.
 * Applying a default calls newControl_TextChanged, which sets saveDemanded and bolds the control.
 * The event handlers below share that marking through VisuallyMarkModified, and the combo and
 * multi-select handlers also run validateOnTheFly on the changed control.
 */
using Dalnetix.Contract.Service.Contract.Dto;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.dalnetix.Client.Win.Base.Services;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinToolTip;
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace TelsaVio.Client.Win.App.Forms.Finance.Contract
{

    public partial class ContractFRM : AppBaseForm, IObjectSelector
    {
        /// <summary>
        /// Returns false for a field type it does not handle, in which case the write-through step
        /// is skipped. It also returns false when a stored integer, double or date cannot be
        /// parsed, or a double or date default cannot be parsed. Otherwise it returns true. When
        /// InitialLoad is true, each event-driven editor has its change handler removed before
        /// values are set and added again at the end. Setting values in code therefore does not
        /// raise the handler, and repeated initial loads do not subscribe it twice. Defaults are
        /// only evaluated when pEnableEditor is true, except for multivalue fields.
        /// </summary>
        private bool UpdateControlValue(System.Windows.Forms.Control newControl, welvolor.dalnetix.Core.Values.Finance.Contract.CoFieldValueVO pCoFieldValue, ContractDto contractDto, bool InitialLoad, bool pEnableEditor)
        {
            // Only the parse-failure branches below clear this; every other handled path returns
            // true.
            bool bSuccess = true;
            // The control passed in must match the type's editor (PersInstSelectorCTRL,
            // UltraComboEditor, UltraNumericEditor and so on), because each case casts it
            // directly.
            switch (pCoFieldValue.COField.Type)
            {
                case "string":
                case "url":
                    // A stored value always wins over the default; an empty string counts as
                    // nothing stored.
                    if (!string.IsNullOrEmpty(pCoFieldValue.Value))
                    {
                        newControl.Text = pCoFieldValue.Value;
                    }
                    else
                    {
                        if (pEnableEditor && !string.IsNullOrEmpty(pCoFieldValue.COField.DefaultValue))
                        {
                            string oldValue = newControl.Text;
                            // The default is an expression evaluated against the contract DTO, and
                            // its result is turned into text.
                            newControl.Text = GetDefaultValueByExpressionEvaluator(pCoFieldValue.COField.DefaultValue, contractDto).ToString();
                            if (newControl.Text != oldValue)
                            {
                                // Called by hand because a default counts as a user-visible change
                                // that needs saving, even during the initial load.
                                newControl_TextChanged(newControl, null);
                            }
                        }
                    }
                    break;

                // The stored value is the person's Guid text; new Guid throws on any other format.
                case "person_from_database":
                    if (InitialLoad)
                    {
                        ((PersInstSelectorCTRL)newControl).ItemSelected -= newControl_TextChanged;
                    }
                    ((PersInstSelectorCTRL)newControl).SelectorType = PersInstSelectorCTRL.QuickSelectorType.Person;
                    ((PersInstSelectorCTRL)newControl).InstitutionButtonVisible = false;
                    // The display-name query is overridden only when one is configured; otherwise
                    // the control keeps its own.
                    if (!string.IsNullOrEmpty(MS.PersonFromDatabaseDisplayNameQuery))
                    {
                        ((PersInstSelectorCTRL)newControl).PersonDisplayNameQuery = MS.PersonFromDatabaseDisplayNameQuery;
                    }
                    if (!string.IsNullOrEmpty(pCoFieldValue.Value))
                    {
                        ((PersInstSelectorCTRL)newControl).SelectedItem = new PersonVO(new Guid(pCoFieldValue.Value));
                    }
                    else
                    {
                        if (pEnableEditor && !string.IsNullOrEmpty(pCoFieldValue.COField.DefaultValue))
                        {
                            // With no current selection the old id is Guid.Empty, so any non-empty
                            // default id counts as a change.
                            Guid oldValue = ((PersInstSelectorCTRL)newControl).SelectedItem?.Id ?? Guid.Empty;
                            ((PersInstSelectorCTRL)newControl).SelectedItem = new PersonVO(new Guid(GetDefaultValueByExpressionEvaluator(pCoFieldValue.COField.DefaultValue, contractDto).ToString()));
                            if (((PersInstSelectorCTRL)newControl).SelectedItem?.Id != oldValue)
                            {
                                newControl_TextChanged(newControl, null);
                            }
                        }
                    }
                    if (InitialLoad)
                    {
                        ((PersInstSelectorCTRL)newControl).ItemSelected += newControl_TextChanged;
                    }
                    break;

                // This mirrors the person case but shows only the institution button and uses the
                // institution display query.
                case "institution_from_database":
                    if (InitialLoad)
                    {
                        ((PersInstSelectorCTRL)newControl).ItemSelected -= newControl_TextChanged;
                    }
                    ((PersInstSelectorCTRL)newControl).SelectorType = PersInstSelectorCTRL.QuickSelectorType.Institution;
                    ((PersInstSelectorCTRL)newControl).PersonButtonVisible = false;
                    ((PersInstSelectorCTRL)newControl).InstitutionButtonVisible = true;
                    if (!string.IsNullOrEmpty(MS.InstitutionFromDatabaseDisplayNameQuery))
                    {
                        ((PersInstSelectorCTRL)newControl).InstitutionDisplayNameQuery = MS.InstitutionFromDatabaseDisplayNameQuery;
                    }
                    if (!string.IsNullOrEmpty(pCoFieldValue.Value))
                    {
                        ((PersInstSelectorCTRL)newControl).SelectedItem = new InstitutionVO(new Guid(pCoFieldValue.Value));
                    }
                    else
                    {
                        if (pEnableEditor && !string.IsNullOrEmpty(pCoFieldValue.COField.DefaultValue))
                        {
                            Guid oldValue = ((PersInstSelectorCTRL)newControl).SelectedItem?.Id ?? Guid.Empty;
                            ((PersInstSelectorCTRL)newControl).SelectedItem = new InstitutionVO(new Guid(GetDefaultValueByExpressionEvaluator(pCoFieldValue.COField.DefaultValue, contractDto).ToString()));
                            if (((PersInstSelectorCTRL)newControl).SelectedItem?.Id != oldValue)
                            {
                                newControl_TextChanged(newControl, null);
                            }
                        }
                    }
                    if (InitialLoad)
                    {
                        ((PersInstSelectorCTRL)newControl).ItemSelected += newControl_TextChanged;
                    }
                    break;

                // Stored label is shown as text while the stored value is kept separately as the
                // editor's Value.
                case "targets_from_database":
                    if (!string.IsNullOrEmpty(pCoFieldValue.Value))
                    {
                        ((UltraTextEditorWithEditorCTRL)newControl).Text = pCoFieldValue.Label;
                        ((UltraTextEditorWithEditorCTRL)newControl).Value = pCoFieldValue.Value;
                    }
                    else
                    {
                        if (pEnableEditor && !string.IsNullOrEmpty(pCoFieldValue.COField.DefaultValue))
                        {
                            string oldValue = ((UltraTextEditorWithEditorCTRL)newControl).Value.ToString();
                            ((UltraTextEditorWithEditorCTRL)newControl).Value = GetDefaultValueByExpressionEvaluator(pCoFieldValue.COField.DefaultValue, contractDto).ToString();
                            if (((UltraTextEditorWithEditorCTRL)newControl).Value != (object)oldValue)
                            {
                                newControl_TextChanged(newControl, null);
                            }
                        }
                    }
                    break;

                case "combo_workplaces":
                    // Workplaces are listed only when the supplier is a person. For any other
                    // supplier the combo is left untouched, no handler is reattached, and the
                    // method still returns true.
                    if (_contract.Values.BeSupplier is PersonVO)
                    {
                        if (InitialLoad)
                        {
                            ((UltraComboEditor)newControl).ValueChanged -= ContractFRM_ValueChanged;
                        }

                        // Each workplace of the supplier becomes one combo item. Its data value is
                        // the workplace Guid and its Tag is the workplace object.
                        foreach (WorkplaceVO wrkp in new PersonBO((PersonVO)_contract.Values.BeSupplier).ListAllWorkplaces(false).ToList())
                        {
                            ValueListItem newItem = new ValueListItem();
                            // The configured display format uses placeholders that are replaced in
                            // turn. For example, a format of "{INST_NAME}, {CITY}" would become
                            // the institution name, a comma and the city.
                            string displayText = MS.WorkplaceCustomFieldDisplayFormat;
                            displayText = displayText.Replace("{INST_NAME}", wrkp.Institution.DisplayName);
                            displayText = displayText.Replace("{CITY}", wrkp.Address.City);
                            displayText = displayText.Replace("{STREET}", wrkp.Address.AddressLine1);
                            displayText = displayText.Replace("{PRINT_ADDRESS}", wrkp.Address.PrintName);
                            // The city short form comes from the district lookup by city name.
                            displayText = displayText.Replace("{CITYSHORT}", GeoUnitSL.Instance.GetDistrictShortcutByName(wrkp.Address.City));
                            displayText = displayText.Replace("{DISTRICT}", wrkp.Address.Parish);
                            displayText = displayText.Replace("{ZIP}", wrkp.Address.Zip);
                            newItem.DisplayText = displayText;
                            newItem.DataValue = wrkp.Id;
                            newItem.Tag = wrkp;
                            ((UltraComboEditor)newControl).Items.Add(newItem);
                            // The stored Guid is parsed on every iteration and the matching
                            // workplace is selected as it is added.
                            if (!string.IsNullOrEmpty(pCoFieldValue.Value))
                            {
                                Guid wrkIdToSelect = new Guid(pCoFieldValue.Value);
                                if (wrkp.Id == wrkIdToSelect)
                                    ((UltraComboEditor)newControl).SelectedItem = newItem;
                            }
                        }
                        if (InitialLoad)
                        {
                            ((UltraComboEditor)newControl).ValueChanged += ContractFRM_ValueChanged;
                        }
                    }
                    break;

                // Combo items come from the field's value-list definition. A stored value is
                // matched by label when a label is stored, and by value otherwise.
                case "valuelist":
                    if (InitialLoad)
                    {
                        ((UltraComboEditor)newControl).ValueChanged -= ContractFRM_ValueChanged;
                    }
                    // With no item definitions nothing is added or selected, and only the handler
                    // is reattached.
                    if (pCoFieldValue.COField.ValueListItems != null)
                    {
                        foreach (var valueListItem in pCoFieldValue.COField.ValueListItems)
                        {
                            ValueListItem newItem = new ValueListItem();
                            newItem.DisplayText = valueListItem.Label;
                            newItem.DataValue = valueListItem.Value;
                            newItem.Tag = valueListItem.Value;
                            ((UltraComboEditor)newControl).Items.Add(newItem);
                            // A stored label, when present, is the key, so a label "Yes" selects
                            // the item labelled "Yes" whatever its value.
                            if ((!string.IsNullOrEmpty(pCoFieldValue.Label) && valueListItem.Label == pCoFieldValue.Label) ||
                                (string.IsNullOrEmpty(pCoFieldValue.Label) && valueListItem.Value == pCoFieldValue.Value))
                            {
                                ((UltraComboEditor)newControl).SelectedItem = newItem;
                            }
                            // The default is matched by label and applied only when nothing is
                            // stored and nothing has been selected yet.
                            if (((UltraComboEditor)newControl).SelectedItem == null &&
                                string.IsNullOrEmpty(pCoFieldValue.Label) && string.IsNullOrEmpty(pCoFieldValue.Value) &&
                                !string.IsNullOrEmpty(pCoFieldValue.COField.DefaultValue) &&
                                valueListItem.Label == pCoFieldValue.COField.DefaultValue)
                            {
                                ((UltraComboEditor)newControl).SelectedItem = newItem;
                            }
                        }
                        // A stored label or value that matched no defined item is still shown. A
                        // synthetic item is added and selected, so the stored data stays visible.
                        if (!string.IsNullOrEmpty(pCoFieldValue.Label) || !string.IsNullOrEmpty(pCoFieldValue.Value))
                        {
                            if (((UltraComboEditor)newControl).SelectedItem == null)
                            {
                                ValueListItem newItem = new ValueListItem();
                                // Each side falls back to the other. A stored value "X" with no
                                // label gives display text "X" and data value "X".
                                newItem.DisplayText = !string.IsNullOrEmpty(pCoFieldValue.Label) ? pCoFieldValue.Label : pCoFieldValue.Value;
                                newItem.DataValue = !string.IsNullOrEmpty(pCoFieldValue.Value) ? pCoFieldValue.Value : pCoFieldValue.Label;
                                newItem.Tag = pCoFieldValue.Value;
                                ((UltraComboEditor)newControl).ValueList.ValueListItems.Add(newItem);
                                ((UltraComboEditor)newControl).SelectedItem = newItem;
                            }
                        }
                    }
                    if (InitialLoad)
                    {
                        ((UltraComboEditor)newControl).ValueChanged += ContractFRM_ValueChanged;
                    }
                    break;

                // The stored text is parsed with int.Parse. A FormatException is logged with the
                // field name, type and contract id, and the editor is cleared.
                case "integer":
                    if (InitialLoad)
                    {
                        ((UltraNumericEditor)newControl).ValueChanged -= newControl_TextChanged;
                    }
                    // Null and empty both count as nothing stored.
                    if ((pCoFieldValue.Value != null) && (pCoFieldValue.Value != ""))
                    {
                        try
                        {
                            ((UltraNumericEditor)newControl).Value = int.Parse(pCoFieldValue.Value);
                        }
                        catch (FormatException e)
                        {
                            // The template placeholders are filled in order from the object array:
                            // value, field display name, field type, contract id.
                            Log.Error(e,"could not parse value '{value}' for contract field '{field}' of type '{type}' for contract id {id}",
                                new object[] {pCoFieldValue.Value, pCoFieldValue.COField.DisplayName,
                                pCoFieldValue.COField.Type, pCoFieldValue.IdContract }
                                );

                            ((UltraNumericEditor)newControl).Value = null;
                            bSuccess = false;
                        }
                    }
                    else
                    {
                        // With no usable default, or editing disabled, the editor is cleared so no
                        // earlier value lingers.
                        if (pEnableEditor && (pCoFieldValue.COField.DefaultValue != null) && (pCoFieldValue.COField.DefaultValue != ""))
                        {
                            try
                            {
                                // An empty editor gives a null old value, so any default counts
                                // as a change.
                                var oldValue = ((UltraNumericEditor)newControl).Value as int?;
                                ((UltraNumericEditor)newControl).Value = int.Parse(GetDefaultValueByExpressionEvaluator(pCoFieldValue.COField.DefaultValue, contractDto).ToString());
                                // The new value is compared with the previous one so that setting
                                // the same value does not mark the form modified.
                                if ((int)((UltraNumericEditor)newControl).Value != oldValue)
                                {
                                    newControl_TextChanged(newControl, null);
                                }
                            }
                            catch (FormatException)
                            {
                                ((UltraNumericEditor)newControl).Value = null;
                            }
                        }
                        else
                        {
                            ((UltraNumericEditor)newControl).Value = null;
                        }
                    }
                    if (InitialLoad)
                    {
                        ((UltraNumericEditor)newControl).ValueChanged += newControl_TextChanged;
                    }
                    break;

                // Doubles are stored and defaulted in invariant culture, so "1.5" reads as one and
                // a half whatever the user's locale.
                case "double":
                    if (InitialLoad)
                    {
                        ((UltraNumericEditor)newControl).ValueChanged -= newControl_TextChanged;
                    }
                    // An unparsable stored double clears the editor and makes the method return
                    // false.
                    if ((pCoFieldValue.Value != null) && (pCoFieldValue.Value != ""))
                    {
                        try
                        {
                            IFormatProvider fprovider = CultureInfo.InvariantCulture;
                            ((UltraNumericEditor)newControl).Value = double.Parse(pCoFieldValue.Value, fprovider);
                        }
                        catch (FormatException)
                        {
                            ((UltraNumericEditor)newControl).Value = null;

                            bSuccess = false;
                        }
                    }
                    else if (pEnableEditor && !string.IsNullOrEmpty(pCoFieldValue.COField.DefaultValue))
                    {
                        try
                        {
                            // The default result is parsed with the same invariant culture as
                            // stored values.
                            IFormatProvider fprovider = CultureInfo.InvariantCulture;
                            var oldValue = ((UltraNumericEditor)newControl).Value as double?;
                            ((UltraNumericEditor)newControl).Value = double.Parse(GetDefaultValueByExpressionEvaluator(pCoFieldValue.COField.DefaultValue, contractDto).ToString(), fprovider);
                            // A default equal to the current value does not mark the form
                            // modified.
                            if ((double)((UltraNumericEditor)newControl).Value != oldValue)
                            {
                                newControl_TextChanged(newControl, null);
                            }
                        }
                        catch (FormatException)
                        {
                            ((UltraNumericEditor)newControl).Value = null;

                            bSuccess = false;
                        }
                    }
                    else
                    {
                        ((UltraNumericEditor)newControl).Value = null;
                    }
                    if (InitialLoad)
                    {
                        ((UltraNumericEditor)newControl).ValueChanged += newControl_TextChanged;
                    }
                    break;

                // Date and datetime share the same editor and parsing.
                case "date":
                case "datetime":
                    if (InitialLoad)
                    {
                        ((UltraDateTimeEditor)newControl).ValueChanged -= newControl_TextChanged;
                    }
                    if ((pCoFieldValue.Value != null) && (pCoFieldValue.Value != ""))
                    {
                        try
                        {
                            // Although named oldValue, this variable receives the parsed stored
                            // date.
                            DateTime oldValue = DateTime.MinValue;
                            // Stored dates are parsed in invariant culture. A string that does not
                            // parse clears the editor but leaves bSuccess true, since TryParse
                            // does not throw.
                            if (DateTime.TryParse(pCoFieldValue.Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out oldValue))
                            {
                                ((UltraDateTimeEditor)newControl).DateTime = oldValue;
                            }
                            else
                            {
                                ((UltraDateTimeEditor)newControl).Value = null;
                            }
                        }
                        catch
                        {
                            ((UltraDateTimeEditor)newControl).Value = null;

                            bSuccess = false;
                        }
                    }
                    else
                    {
                        // As with the numeric types, no usable default or disabled editing clears
                        // the editor.
                        if (pEnableEditor && (pCoFieldValue.COField.DefaultValue != null) && (pCoFieldValue.COField.DefaultValue != ""))
                        {
                            try
                            {
                                // The editor's current date is kept so that only a different
                                // default marks the form modified.
                                DateTime oldValue = ((UltraDateTimeEditor)newControl).DateTime;
                                ((UltraDateTimeEditor)newControl).DateTime = DateTime.Parse(GetDefaultValueByExpressionEvaluator(pCoFieldValue.COField.DefaultValue, contractDto).ToString());
                                if (((UltraDateTimeEditor)newControl).DateTime != oldValue)
                                {
                                    newControl_TextChanged(newControl, null);
                                }
                            }
                            catch
                            {
                                ((UltraDateTimeEditor)newControl).Value = null;
                                bSuccess = false;
                            }
                        }
                        else
                        {
                            ((UltraDateTimeEditor)newControl).Value = null;
                        }
                    }
                    if (InitialLoad)
                    {
                        ((UltraDateTimeEditor)newControl).ValueChanged += newControl_TextChanged;
                    }
                    break;

                // Multi-select values are stored as pipe-separated text. With a stored label
                // "A|C", every defined item labelled A or C is selected.
                case "multivalue":
                    if (InitialLoad)
                    {
                        ((MultiSelectComboCTRL)newControl).SelectionChanged -= ContractFRM_SelectionChanged;
                    }
                    // The value-list items are bound as the data source and shown by their Label
                    // property.
                    if (pCoFieldValue.COField.ValueListItems != null)
                    {
                        ((MultiSelectComboCTRL)newControl).DataSource = pCoFieldValue.COField.ValueListItems;
                        ((MultiSelectComboCTRL)newControl).DisplayMember = "Label";
                    }
                    // Precedence is stored labels, then stored values, then the default. The
                    // default is matched by label and applied whether or not pEnableEditor is set.
                    if (!string.IsNullOrEmpty(pCoFieldValue.Label))
                    {
                        ((MultiSelectComboCTRL)newControl).SelectedValueMembers = pCoFieldValue.COField.ValueListItems
                            .Where(p => pCoFieldValue.Label.Split('|').ToList().Contains(p.Label)).ToList();
                    }
                    else if (!string.IsNullOrEmpty(pCoFieldValue.Value))
                    {
                        ((MultiSelectComboCTRL)newControl).SelectedValueMembers = pCoFieldValue.COField.ValueListItems
                            .Where(p => pCoFieldValue.Value.Split('|').ToList().Contains(p.Value)).ToList();
                    }
                    else if (!string.IsNullOrEmpty(pCoFieldValue.COField.DefaultValue))
                    {
                        ((MultiSelectComboCTRL)newControl).SelectedValueMembers = pCoFieldValue.COField.ValueListItems
                            .Where(p => GetDefaultValueByExpressionEvaluator(pCoFieldValue.COField.DefaultValue, contractDto).ToString().Split('|').ToList().Contains(p.Label)).ToList();
                        // Applying the default always marks the form modified; it is not compared
                        // with an earlier selection.
                        newControl_TextChanged(newControl, null);
                    }
                    ((MultiSelectComboCTRL)newControl).RefreshData();
                    if (InitialLoad)
                    {
                        ((MultiSelectComboCTRL)newControl).SelectionChanged += ContractFRM_SelectionChanged;
                    }
                    break;

                // Unknown field types end here, before the write-through rules run.
                default:
                    return false;

            }
            // Write-through rules run after the type switch for every handled type and can
            // overwrite the text just loaded.
            if (pCoFieldValue.COField.WriteThroughType != null)
            {
                switch(pCoFieldValue.COField.WriteThroughType.TypeKey)
                {
                    // An empty control is filled with the contract's supplier text; a non-empty
                    // one is left alone.
                    case ("CF_SUPPL_NAME"):
                        if (newControl.Text == "")
                            newControl.Text = _contract.Values.Supplier;
                        break;
                    case ("CF_AM_NAME"):
                        // An empty control gets the print name returned by findAMForUser for the
                        // data-owner user, or an empty string when none is found.
                        if (newControl.Text == "")
                            newControl.Text = AppSession.Instance.DataOwnerUser.findAMForUser()?.PrintName ?? "";
                        break;
                    case ("CF_RELATED_CONTRNUM"):
                        // The suffix is added only while the text still equals the field default,
                        // so a user-edited value is kept.
                        if (newControl.Text == pCoFieldValue.COField.DefaultValue)
                        {
                            // The cost center must be loaded before its number is read on the next
                            // line.
                            AppSession.Instance.DataOwnerUser.EnsureCostCenterLoaded();
                            // Padding to 20 characters and taking everything from index 13 keeps
                            // the last seven digits. Cost center "12345" becomes "0012345", so a
                            // default "K" becomes "K-0012345-".
                            newControl.Text = newControl.Text + "-" + AppSession.Instance.DataOwnerUser.Values.CostCenter.No.PadLeft(20, '0').Substring(13) + "-";
                        }
                        break;
                }
            }

            // True unless a parse failure above cleared it.
            return bSuccess;
        }

        /// <summary>
        /// Handles multi-select changes by requesting a save, validating the control and bolding
        /// it.
        /// </summary>
        private void ContractFRM_SelectionChanged(object sender, EventArgs e)
        {
            // saveDemanded records that the form has unsaved changes.
            saveDemanded = true;
            validateOnTheFly(sender);
            VisuallyMarkModified(sender as System.Windows.Forms.Control);
        }

        /// <summary>
        /// Bolds a control to show it was changed. A control that is not a Control, so arrives as
        /// null, is ignored.
        /// </summary>
        private void VisuallyMarkModified(System.Windows.Forms.Control ctrl)
        {
            // The new font copies the current one with its style set to Bold.
            if (ctrl != null)
                ctrl.Font = new System.Drawing.Font(ctrl.Font, FontStyle.Bold);
        }

        /// <summary>
        /// Opens the field-history form for the field value stored in the clicked picture box's
        /// Tag. A sender that is not an UltraPictureBox makes the cast throw.
        /// </summary>
        private void btnHistory_Click(object sender, EventArgs e)
        {
            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.CoFieldHistoryFRM,
                ((Infragistics.Win.UltraWinEditors.UltraPictureBox)sender).Tag as welvolor.dalnetix.Core.Values.Finance.Contract.CoFieldValueVO);
        }

        /// <summary>
        /// Shared change handler for text, selector, numeric and date editors. It is also called by
        /// hand after a default is applied. It marks the form as needing a save and bolds the
        /// control, without validating.
        /// </summary>
        private void newControl_TextChanged(object sender, EventArgs e)
        {
            saveDemanded = true;
            VisuallyMarkModified(sender as System.Windows.Forms.Control);
        }

        /// <summary>
        /// Validation of text-like editors is left until the control is validated, rather than
        /// running on every change.
        /// </summary>
        private void newControl_Validated(object sender, EventArgs e)
        {
            validateOnTheFly(sender);
        }

        /// <summary>
        /// Handles combo value changes by showing the new selection's data value as a tooltip and
        /// bolding the combo. Unlike the other change handlers, it does not set saveDemanded.
        /// </summary>
        private void ContractFRM_ValueChanged(object sender, EventArgs e)
        {
            UltraComboEditor ce = sender as UltraComboEditor;
            if (ce != null && ce.SelectedItem != null)
            {
                // The tooltip text is the DataValue cast to string. For workplace items the
                // DataValue is a Guid, so the tooltip text is null.
                UltraToolTipInfo ttInfo = new UltraToolTipInfo(ce.SelectedItem.DataValue as string, ToolTipImage.Info, null, DefaultableBoolean.True);
                ToolTipManager.SetUltraToolTip(ce, ttInfo);
                ToolTipManager.ShowToolTip(ce);
            }
            // Runs even when nothing is selected, so clearing a combo also bolds it.
            VisuallyMarkModified(sender as System.Windows.Forms.Control);
        }
    }
}
