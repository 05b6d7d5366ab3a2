/*
 * Runs the action list of a state-machine shift against the contract open in this form, along with
 * the helpers those actions use. ExecuteFSMcommand splits the shift's action key into steps. Each
 * step is sent either to a local helper or to a static method on
 * ContractMultiChangeStateViewModel, and the run stops at the first step that fails. The local
 * helpers write calculated or generated values into the custom-field controls in _addedControls,
 * marking their FieldValue dirty. setStateForChildren validates every eligible child contract
 * before moving any of them to a new state.
 */
#region Using directives

using welvolor.dalnetix.Core.Values.Finance.Contract;
using welvolor.dalnetix.Client.Win.App.Forms.Finance.Contract;

#endregion

namespace TelsaVio.Client.Win.App.Forms.Finance.Contract
{

    #region Used namespaces

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using Dalnetix.Core.ServiceLocator;
    using welvolor.dalnetix.Core.Values;
    using welvolor.dalnetix.Core.Values.StateMachine;
    using MobileProxy = Welvolor.Dalnetix.Common.MobileProxy;
    using ContractBO = TelsaVio.Core.Objects.Finance.Contract.ContractBO;
    using ContractVO = TelsaVio.Core.Values.Finance.Contract.ContractVO;
    using dalnetix.Validation;
    using Spring.Validation;
    using welvolor.dalnetix.Client.Win.Base.Services;
    using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
    using TelsaVio.Client.Win.Base.Services;
    using Dalnetix.SYTEVIA.Service.Contract;
    using System.Threading.Tasks;
    using System.Globalization;
    using TelsaVio.Shared;
    using Dalnetix.Contract.Service.Contract.Dto;
    using Dalnetix.Common.Service.Contract.Dto;
    using welvolor.dalnetix.Core.Objects.Finance.Contract;
    using Infragistics.Win.UltraWinEditors;
    #endregion

    /// <summary>
    /// WinForm representation of Contract object
    /// </summary>
    public partial class ContractFRM : AppBaseForm, IObjectSelector
    {
        /// <summary>
        /// Runs the actions of one shift in order. For example, the key
        /// "VERIFY:grp|SAVE|SWITCH_STATE" gives three steps: "VERIFY" with param "grp", then "SAVE"
        /// and "SWITCH_STATE", both with a null param. Because the loop breaks after any failure,
        /// success is always true when a case is entered, so the "success &amp;&amp;" prefix never
        /// skips the call.
        /// </summary>
        private async Task ExecuteFSMcommand(StateShiftVO shift)
        {
            // A null shift returns at once: custom fields are not copied and the form is not
            // refreshed.
            if (shift == null)
                return;

            // Copy field values from controls to be validated and fields (required by vali)
            // CustomFields will be always refreshed
            _contract.CustomFields = _addedControls.Select(p => p.FieldValue).ToList();

            //If one action failed, we skip the other sequenced ones
            Boolean success = true;
            // Actions are separated by '|'. Empty segments between separators are kept and reach
            // the default branch as empty names.
            String[] actions = shift.ShiftActionKey.Split(new char[] { '|' });
            foreach (String action in actions)
            {
                // If action has associated variable parametr
                String[] parts = action.Split(new Char[] { ':' }, 2);
                // The split count of 2 keeps everything after the first ':' as the parameter, so
                // "SETFIELD:a:b" passes "a:b".
                String param = parts.Length > 1 ? parts[1] : null;

                // Matching is exact and case-sensitive. Any name not listed here goes to the
                // default branch.
                switch (parts[0])
                {
                    case "ASK_BEFORE_DISCARD":
                        // A "No" answer fails the step, so no later action in the shift runs.
                        success = success && askBeforeDiscard();
                        break;
                    case "SWITCH_STATE":
                        // This step never changes success. The new state is applied and then saved
                        // straight away through saveState, at this exact point in the sequence.
                        _contract.changeState(shift.StateTo, AppSession.Instance.CurrentUser.Values);
                        _contract.saveState(AppSession.Instance.CurrentUser.Values);
                        break;
                    case "VERIFY":
                        // The action parameter is passed through to checkDataComplete together
                        // with the flag true.
                        success = success && checkDataComplete(true, param);
                        break;
                    case "GET_CONTRNUM_CF_MED_CZ":
                        success = success && calculateContrnumMedCZ();
                        break;
                    case "CLEAR_TRIAL_CONNECTION":
                        success = success && _contract.ClearTrialConnection(AppSession.Instance.CurrentUser.Values);
                        break;
                    case "SYTEVIA_EXPORT":
                        // The two SYTEVIA export actions differ only in the boolean argument: true
                        // here, false for SYTEVIA_EXPORT_PDF.
                        success = success && await welvolor.dalnetix.Client.Win.App.Forms.Finance.Contract.ContractMultiChangeStateViewModel.SyteviaExport(_contract, true);
                        break;
                    case "SYTEVIA_EXPORT_PDF":
                        success = success && await welvolor.dalnetix.Client.Win.App.Forms.Finance.Contract.ContractMultiChangeStateViewModel.SyteviaExport(_contract, false);
                        break;
                    case "ATTACH_PDF":
                        success = success && await welvolor.dalnetix.Client.Win.App.Forms.Finance.Contract.ContractMultiChangeStateViewModel.AttachPdf(_contract, param);
                        break;
                    case "DELETEATTACHMENT":
                        success = success && await welvolor.dalnetix.Client.Win.App.Forms.Finance.Contract.ContractMultiChangeStateViewModel.DeleteAttachment(_contract, param);
                        break;
                    case "WRITEDF":
                        success = success && await welvolor.dalnetix.Client.Win.App.Forms.Finance.Contract.ContractMultiChangeStateViewModel.WriteDF(_contract,param);
                        break;
                    case "SYTEVIA_CALC":
                        success = success && calculateSYTEVIA();
                        break;
                    case "SYTEVIA_PROVIZE":
                        success = success && welvolor.dalnetix.Client.Win.App.Forms.Finance.Contract.ContractMultiChangeStateViewModel.SyteviaInputCommission(_contract);
                        break;
                    case "SAVE":
                        success = success && saveContract();
                        break;
                    case "SET_STATE_FOR_CHILDREN":
                        success = success && setStateForChildren(_contract, param);
                        break;
                    case "CHANGE_DISTRICT":
                        success = success && await welvolor.dalnetix.Client.Win.App.Forms.Finance.Contract.ContractMultiChangeStateViewModel.ChangeDistrict(_contract, param);
                        break;
                    case "SET_CURRENT_DATE_TO_PROFILE":
                        // This is the only step wrapped in a handler. Any exception is reported as
                        // a configuration error that quotes the shift id, and then counts as a
                        // failed step.
                        try
                        {
                            success = success && setCurrentDateToProfile(param);
                        }
                        catch (Exception ex)
                        {
                            // The error is tagged with the data-owner user's login name, not the
                            // current user's.
                            AppSession.showErrorMessage(new BaseException(this, "Invalid FSM configuration for Contracts. Shift id:" + shift.Id, ex, AppSession.Instance.DataOwnerUser.Values.LoginName));
                            success = false;
                        }
                        break;
                    case "SYTEVIA_STAV_COMMISSION":
                        success = success && welvolor.dalnetix.Client.Win.App.Forms.Finance.Contract.ContractMultiChangeStateViewModel.SyteviaStavCommission(_contract.Values.Id);
                        break;
                    case "SYTEVIA_NETTO_CALC":
                        success = success && welvolor.dalnetix.Client.Win.App.Forms.Finance.Contract.ContractMultiChangeStateViewModel.SyteviaNettoCalc(_contract);
                        break;
                    case "SYTEVIA_LICENCE_FEE":
                        success = success && welvolor.dalnetix.Client.Win.App.Forms.Finance.Contract.ContractMultiChangeStateViewModel.SyteviaLicenceFee(_contract);
                        break;
                    case "SYTEVIA_EMAIL":
                        success = success && await welvolor.dalnetix.Client.Win.App.Forms.Finance.Contract.ContractMultiChangeStateViewModel.SyteviaEmail(_contract, param , false);
                        break;
                    case "SYTEVIA_EMAIL_AGENT":
                        success = success && await welvolor.dalnetix.Client.Win.App.Forms.Finance.Contract.ContractMultiChangeStateViewModel.SyteviaEmail(_contract, param , true);
                        break;
                    case "SEND_EMAIL":
                        success = success && await welvolor.dalnetix.Client.Win.App.Forms.Finance.Contract.ContractMultiChangeStateViewModel.SendEmailActionOnline(_contract, shift, param);
                        break;
                    case "NOTE_SEND_EMAIL":
                        success = success && await welvolor.dalnetix.Client.Win.App.Forms.Finance.Contract.ContractMultiChangeStateViewModel.SendEmailWithNoteOnline(_contract, shift, param);
                        break;

                    // Calc returns an error text rather than a bool. Null means success; any other
                    // value is shown in a message box and stops the sequence.
                    case "CALC":
                        var error = await welvolor.dalnetix.Client.Win.App.Forms.Finance.Contract.ContractMultiChangeStateViewModel.Calc(_contract);
                        if(error != null)
                        {
                            success = false;
                            AppMessageBox.Show(error, dalnetix.Client.Win.SharedStrings.Resources.Strings.Contract_frmCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        break;
                    case "ONLINE":
                        // Works as a guard. When offline, the user is told to go online and the
                        // remaining actions are skipped.
                        if (!(await MobileProxy.IsOnline()))
                        {
                            AppMessageBox.Show(dalnetix.Client.Win.SharedStrings.Resources.Strings.GetOnline_frmCaption, dalnetix.Client.Win.SharedStrings.Resources.Strings.Contract_frmCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            success = false;
                        }
                        break;
                    case "SYNC":
                        // Awaits a full data sync. The result is not checked, so this step never
                        // stops the sequence.
                        await dalnetix.Client.Presentation.Synchronization.SyncViewModel.Instance.StartSync(dalnetix.Client.Presentation.Synchronization.Tasks.TaskType.DataSync);
                        break;
                    // From here on, the cases only set success to false when the call returns
                    // false. They do not read the previous value of success.
                    case "CHECK_ACTUAL":
                        if (!(await welvolor.dalnetix.Client.Win.App.Forms.Finance.Contract.ContractMultiChangeStateViewModel.CheckActualOnServer(_contract)))
                        {
                            success = false;
                        }
                        break;
                    case "CREATE_ACTIVITY":
                        if (!(await welvolor.dalnetix.Client.Win.App.Forms.Finance.Contract.ContractMultiChangeStateViewModel.CreateActivity(_contract,param)))
                        {
                            success = false;
                        }
                        break;
                    case "CREATE_CHILD":
                        if (!(await welvolor.dalnetix.Client.Win.App.Forms.Finance.Contract.ContractMultiChangeStateViewModel.CreateChildContractRequested(_contract,param)))
                        {
                            success = false;
                        }
                        break;
                    case "COPY_VALUES_FROM_PARENT":
                        if (!(await welvolor.dalnetix.Client.Win.App.Forms.Finance.Contract.ContractMultiChangeStateViewModel.CopyValuesFromParentContract(_contract,param)))
                        {
                            success = false;
                        }
                        break;
                    case "CHANGE_TYPE":
                        if (!(await welvolor.dalnetix.Client.Win.App.Forms.Finance.Contract.ContractMultiChangeStateViewModel.CopyValuesToNewTypeAndChangeType(_contract,param)))
                        {
                            success = false;
                        }
                        break;
                    case "STATENOTE":
                        if (!(await welvolor.dalnetix.Client.Win.App.Forms.Finance.Contract.ContractMultiChangeStateViewModel.HandleStateNoteRequested(_contract, shift)))
                        {
                            success = false; 
                        }
                        break;
                    case "MAILKIT_NOTIFY":
                        if (!(await welvolor.dalnetix.Client.Win.App.Forms.Finance.Contract.ContractMultiChangeStateViewModel.MailkitNotify(_contract)))
                        {
                            success = false;
                        }
                        break;
                    case "DIGISIGN":
                        if (!(await welvolor.dalnetix.Client.Win.App.Forms.Finance.Contract.ContractMultiChangeStateViewModel.DigisignActionRequested(_contract, shift, param)))
                        {
                            success = false;
                        }
                        break;
                    case "DIGISIGN_CANCEL_ENVELOPE":
                        if(!(await welvolor.dalnetix.Client.Win.App.Forms.Finance.Contract.ContractMultiChangeStateViewModel.DigisignCancelEnvelopeActionRequested(_contract,shift,param)))
                        {
                            success = false;
                        }
                        break;
                    case "CHANGEOWNER":
                        if (!(await welvolor.dalnetix.Client.Win.App.Forms.Finance.Contract.ContractMultiChangeStateViewModel.ChangeOwner(_contract, shift, param)))
                        {
                            success = false;
                        }
                        break;
                    case "SETFIELD":
                        if (!(await welvolor.dalnetix.Client.Win.App.Forms.Finance.Contract.ContractMultiChangeStateViewModel.SetFieldOnline(_contract, param)))
                        {
                            success = false;
                        }
                        break;
                    case "CLONE":
                        if (!(await welvolor.dalnetix.Client.Win.App.Forms.Finance.Contract.ContractMultiChangeStateViewModel.CloneOnline(_contract, param)))
                        {
                            success = false;
                        }
                        break;

                    case "SIGNBYIMAGE":
                        if (!(await welvolor.dalnetix.Client.Win.App.Forms.Finance.Contract.ContractMultiChangeStateViewModel.SignByImage(_contract, shift, param))){
                            success = false;
                        } 
                        break;

                    default:
                        // An unlisted action name is handed, with its parameter, to
                        // ExecuteSpringAction, and its result decides whether the sequence
                        // continues.
                        success = success && await welvolor.dalnetix.Client.Win.App.Forms.Finance.Contract.ContractMultiChangeStateViewModel.ExecuteSpringAction(parts[0], param, _contract);
                        break;
                }

                // Following action(s) may depend on previous ones, therefore stop 
                // further execution, if action fails 
                if (success == false) break;
            }

            // Runs after every non-null shift, whether all actions succeeded or the loop stopped
            // early.
            refreshData();
        }
        /// <summary>
        /// Changes the state of all children to the specified state if the required data is correct AND they
        /// have a (single) change shift containing the given key in the list of ShiftActionKey
        /// </summary>
        /// <param name="contract"></param>
        /// <param name="desiredChildShiftKey"></param>
        public static bool setStateForChildren(ContractBO contract, string desiredChildShiftKey)
        {
            // Works in two phases. First, every child that has a matching shift is validated. Only
            // if all of them pass are their states changed and saved. One invalid child therefore
            // blocks the change for all its siblings.
            var success = true;
            var children = new List<ContractBO>();
            var childrenToUpdate = new List<Tuple<ContractBO, StateShiftVO>>();
            // Each child value object is wrapped in a ContractBO and fully loaded before it is
            // validated.
            foreach (ContractVO cc in contract.GetChildren())
            {
                var childContractBo = new ContractBO(cc);
                childContractBo.ensureLoaded();
                children.Add(childContractBo);
            }

            foreach (var childContractBo in children)
            {
                // Takes the first shift available from the child's current state whose
                // '|'-separated actions contain desiredChildShiftKey as an exact element. For
                // example, "SAVE" does not match "SAVE:x".
                var shift = AppSession.Instance.StateMachine
                    .GetShiftsForSectionAndState(SectionType.Contracts, childContractBo.Values.State, childContractBo.Values.Owner,
                        AppSession.Instance.DataOwnerUser.Values, null,null).FirstOrDefault(x => x.ShiftActionKey.Split('|').Contains(desiredChildShiftKey));
                // A child with no such shift is skipped. It neither counts against success nor
                // changes state, so if no child matches, the method returns true without saving
                // anything.
                if (shift != null)
                {
                    // Completeness errors from each edit-enabled groupbox are appended to this
                    // string. The child counts as complete only if the string stays empty.
                    String typeErrors = "";
                    var groupboxes = CoGroupboxVisibilityBO.ListGroupboxesForContract(childContractBo.Values, AppSession.Instance.DataOwnerUser.Roles);
                    foreach (CoGroupboxVisibilityVO coGboxVisibility in groupboxes.Where(b => b.EnableEdit)) {
						typeErrors += childContractBo.CheckDataComplete(
							coGboxVisibility.CoGroupbox.CoFields,
							groupboxes.SelectMany(x => x.CoGroupbox.CoFields).ToList(),
							AppSession.Instance.SystemInfo.Values.DataTeritory,
							AppSession.Instance.GetModuleSettingDto<ContractModuleSettingDto>(),
							DateTime.MinValue
							); 
                    }
                    // The fields of all groupboxes, not just the editable ones, are set as the
                    // child's CustomFields before validation runs.
                    childContractBo.CustomFields = groupboxes.SelectMany(x => x.CoGroupbox.CoFields).ToList();

                    ValidationManager vali = Dalnetix.Core.ServiceLocator.Locator.Get<ValidationManager>();
                    ValidationErrors errors;
                    // "&=" always evaluates its right side, so every matching child is validated
                    // even after an earlier child has failed.
                    success &= vali.Validate(childContractBo, out errors, null, null) && typeErrors == "";
                    // Errors filed under the "validationSummary" key also fail validation, even
                    // when Validate itself returned true.
                    success &= !(errors.GetErrors("validationSummary").Any());
                    
                    // The pair is queued even if this child failed validation. It is only acted on
                    // when success is still true after the loop.
                    childrenToUpdate.Add(new Tuple<ContractBO, StateShiftVO>(childContractBo,shift));
                }                
            }
            // Example: of three children, two have a matching shift and one of those fails
            // validation. Then nothing is saved and false is returned.
            if (success)
            {
                foreach (var tuple in childrenToUpdate)
                {
                    tuple.Item1.changeState(tuple.Item2.StateTo, AppSession.Instance.CurrentUser.Values);
                    // The values are marked dirty before saving, after the state change.
                    tuple.Item1.Values.SetDirty();
                    // Save results are ANDed with "&=", so a failed save does not stop the
                    // remaining children from being saved, but it does make the method return
                    // false.
                    success &= tuple.Item1.save(AppSession.Instance.DataOwnerUser.Values, true);
                }
            }

            return success;
        }


        /// <summary>
        /// Calculate linked fields in SYTEVIA
        /// </summary>
        private Boolean calculateSYTEVIA()
        {
            //New value for field must be saved into this._contract.CustomFields
            //In order to use only currently edited fields, we must remove properties which are not dirty
            populateCF();
            //Pass only modified fields - the other never changed or we don't known, if the current calculated values are correct
            var contractValues = _addedControls.FindAll(a => a.FieldValue.IsDirty).Select(p => p.FieldValue).ToList().Select(f => ConvertCoFieldValueVOToDto(f)).ToList();

            // The service is looked up by the name "SYTEVIAContractService". If it is not
            // available, the step fails.
            IJOIContractService syteviaClient = Locator.Get<IJOIContractService>("SYTEVIAContractService");
            if (syteviaClient == null)
                return false;
            // Only the dirty field values are sent, together with the contract id, the type key,
            // and the module setting that lists the fields copied from the parent.
            List<ContractValueDto> cField = syteviaClient.GetCalculatedFields(_contract.Values.Id, _contract.Values.Type.TypeKey, contractValues, AppSession.Instance.GetModuleSetting<welvolor.dalnetix.Core.Values.ModuleSettings.SyteviaModuleSetting>().SYTEVIA_CALC_fiels_copied_from_parent);

            //write calculated values into the field controls 
            if (cField == null) return true; //No calculation => use currets values (CF in edited contract or in parent contract)
            // Each calculated value is matched to a control by field key. Values with no matching
            // control on the form are ignored.
            foreach (ContractValueDto calcField in cField)
            {
                ControlCoField field = this._addedControls.FirstOrDefault(a => a.FieldValue.COField.Key == calcField.Field.Key);
                if (field != null)
                {
                    // The value is written to the FieldValue and shown in the control, then marked
                    // dirty. A later SYTEVIA_CALC in the same session will therefore send it as a
                    // modified field.
                    field.FieldValue.Value = calcField.Value;
                    UpdateControlValue(field.Ctrl, field.FieldValue, null, false, false);
                    field.FieldValue.SetDirty();
                }
            }
            return true;
        }

        private ContractValueDto ConvertCoFieldValueVOToDto(CoFieldValueVO f)
        {
            // The parameter is already of this type, so the test only fails for null. A null input
            // gives a null DTO.
            if (!(f is CoFieldValueVO))
                return null;
            // Only the id, key, placeholder and display name of the field definition are copied
            // into the DTO's field part.
            return new ContractValueDto()
            {
                Id = f.Id,
                Contract = new ContractDto() { Id = f.IdContract },
                Field = new ContractFieldDto() { Id = f.COField.Id, Key = f.COField.Key, PlaceHolder = f.COField.PlaceHolder, DisplayName = f.COField.DisplayName },
                Type = new DramerexTypeDto(f.IdCoType),
                Label = f.Label,
                Value = f.Value
            };
        }
        /// <summary>
        /// Assigns value to "Generated contract number" custom field for MED CZ
        /// </summary>
        /// <returns>success</returns>
        private bool calculateContrnumMedCZ()
        {
            // This key names the custom field that receives the generated number. It is also
            // passed to CalculateContrnum_MedCZ.
            var cfKey = MS.ContractNumberCalculation_DestinationCFKey;
            // Any exception in the lookup or the calculation is shown to the user and turned into
            // a false result, which stops the shift's remaining actions.
            try
            {
                // zjistit konstantu coType dle typu kontraktu
                var typeConstant = MS.ContractNumberCalculation_ConstantsForCoType.FirstOrDefault(p => p.Key == _contract.Values.Type.TypeKey).Value;
                // najit v enumeraci typu kontraktu, ktere mají stejnou konstantu
                var typesWithThisConstant = MS.ContractNumberCalculation_ConstantsForCoType.Where(p => p.Value == typeConstant).Select(p => p.Key).ToList();
                //hledat posledni nejvyssi cislo z rad: dle rady od odboru a podle typu kontraktu určeného konstantou (např. PD se bude brát rada 9XX od odboru Poslanci, ctr9001/25 atd.)
                var maxNum = _contract.CalculateContrnum_MedCZ(cfKey, typeConstant, typesWithThisConstant);
                // uložit do CF PD Generovane cislo smluvniho vztahu (jako text zaporny napr. ctr0015/25, bez dat. rozliseni, cislo roste)
                var cField = _addedControls.FirstOrDefault(p => p.FieldValue.COField.Key == cfKey);
                // If the form has no control for the destination key, the number is calculated but
                // not stored, and the step still reports success.
                if (cField != null)
                {
                    cField.FieldValue.Value = maxNum;
                    cField.FieldValue.SetDirty();
                    // V pripade textoveho pole se to musi navic zapsat i na UI
                    if (cField.Ctrl is UltraTextEditor)
                    {
                        cField.Ctrl.Text = maxNum;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(new BaseException(this, $"Problem with generating CustomField value {cfKey}", ex, AppSession.Instance.DataOwnerUser.Values.LoginName));
                return false;
            }
        }
        private bool setCurrentDateToProfile(string pCustomFieldKey)
        {
            // If no control has the given key, nothing is changed and the step still succeeds.
            if (_addedControls.Any(p => p.FieldValue.COField.Key == pCustomFieldKey))
            {
                // The Any check above ensures this finds a control, so cField is not null here.
                var cField = _addedControls.FirstOrDefault(p => p.FieldValue.COField.Key == pCustomFieldKey);
                var currentDate = DateTime.Now;
                // The value is stored as an invariant-culture string accurate to the minute. For
                // example, a time of 2:05 PM becomes "14:05" in the HH:mm part.
                cField.FieldValue.Value = currentDate.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
                cField.FieldValue.SetDirty();
                // Only a date editor is updated on screen. It receives the full DateTime,
                // including seconds, which the stored string leaves out.
                if (cField.Ctrl is UltraDateTimeEditor)
                {
                    ((UltraDateTimeEditor)cField.Ctrl).DateTime = currentDate;
                }
            }
            // This always returns true. Only an exception can make this step fail, and that is
            // handled by the caller.
            return true;
        }

        /// <summary>
        /// Ask before trying to execute the action 
        /// </summary>
        /// <returns>True, if dialog answer was yes</returns>
        private Boolean askBeforeDiscard()
        {
            // Only a Yes answer returns true. Closing the box or choosing No both fail the step.
            return AppMessageBox.Show(dalnetix.Client.Win.SharedStrings.Resources.Strings.msgSureDiscard, "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        /// <summary>
        /// Both button keys are checked independently. Any other button key is ignored.
        /// </summary>
        private void txtSupplierPicker_EditorButtonClick(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
        {
            if (e.Button.Key.Equals("btBrowsePerson"))
                browsePerson();
            if (e.Button.Key.Equals("btBrowseOrganization"))
                browseInstitution();
        }
    }
}
