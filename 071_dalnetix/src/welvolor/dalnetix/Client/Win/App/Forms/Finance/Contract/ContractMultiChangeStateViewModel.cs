/*
 * Runs the actions configured on a contract state shift, then moves one contract, loaded by id, to
 * the shift's target state and saves it. ChangeStatus splits the shift's action key into named
 * steps and runs them in the configured order. The steps are local validation, field calculations,
 * SYTEVIA service actions, e-mail and PDF exports, and eform server calls made through
 * MobileProxy, several of which show dialogs and wait for the user. Any step that reports failure
 * returns before the state changes, so the contract keeps its old state. Groupbox fields are
 * loaded at most once per call and replace the contract's CustomFields, which later steps read and
 * update. The two service properties resolve their services from ServiceLocator on first use and
 * cache them in static fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Authentication;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using PRIVONOR.Core.Query;
using PRIVONOR.Eforms.Contract.Commands;
using PRIVONOR.Eforms.Contract.Dto;
using PRIVONOR.Eforms.Statemachine;
using Welvolor.Dalnetix.Common;
using Welvolor.StateMachine;
using welvolor.dalnetix.Client.Win.App.Objects;
using welvolor.dalnetix.Client.Win.App.Services;
using welvolor.dalnetix.Client.Win.Base.Forms;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.Base.Forms.ViewModel;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.Finance.Contract;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using welvolor.dalnetix.Core.Values.StateMachine;
using welvolor.dalnetix.Data.Sql;
using welvolor.dalnetix.Data.Sql.Finance.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.SYTEVIA.Service.Contract;
using dalnetix.Client.Presentation.Synchronization;
using dalnetix.Client.Win.SharedStrings.Resources;
using dalnetix.Validation;
using TelsaVio.Client.Win.App.Forms.Finance.Contract;
using TelsaVio.Client.Win.App.Controls.Notes;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance.Contract;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;
using TelsaVio.Data.Sql;
using TelsaVio.Data.Sql.Finance.Contract;
using TelsaVio.Shared;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Serilog;
using Spring.Data.NHibernate;
using Spring.Transaction;
using Spring.Transaction.Support;
using Spring.Validation;
using Syncfusion.Data.Extensions;
using WebClient.Mobile.Queries.Mailkit;
using static dalnetix.Client.Win.SharedStrings.Resources.Strings;

using DateTime = System.DateTime;


namespace welvolor.dalnetix.Client.Win.App.Forms.Finance.Contract
{
    /// <summary>
    /// Most helpers are public static and take the contract as an argument, so they hold no
    /// per-instance state. The four private instance helpers are called only from ChangeStatus.
    /// </summary>
    public class ContractMultiChangeStateViewModel : BaseMultiChangeStateViewModel
    {
        /// <summary>
        /// Shared Serilog logger that tags every entry with this class as its source context.
        /// </summary>
        private static readonly ILogger Log = Serilog.Log.ForContext<ContractMultiChangeStateViewModel>();
        /// <summary>
        /// Backing field for the SyteviaContractService property. It is static, so one resolved
        /// service is shared by every instance once the property has filled it.
        /// </summary>
        private static IJOIContractService _syteviaContractService;
        /// <summary>
        /// Backing field for the ContractService property, filled on first use and shared by every
        /// instance because it is static.
        /// </summary>
        private static IContractService _ContractService;

        /// <summary>
        /// Sets the row-id column and the state column aliases in the base class's inherited
        /// properties; this class itself does not read them.
        /// </summary>
        public ContractMultiChangeStateViewModel()
        {
            IdColumnKey = "CONTRACT_ID";
            StateToColumnAliases = new []{"CONTRACT_STATE"};
        }

        /// <summary>
        /// Returns the shifts the session state machine allows from the contract's current state,
        /// for the contract's owner and the data-owner user, within the Contracts section.
        /// </summary>
        public override List<StateShiftVO> GetAvailableShifts(Guid id)
        {
            // A new business object is built from just the id, and ensureLoaded fills its values,
            // so the state and owner passed below are the stored ones.
            var contr = new ContractBO(new ContractVO(id));
            contr.ensureLoaded();

            var x = AppSession.Instance.StateMachine
                .GetShiftsForSectionAndState(
                    SectionType.Contracts,
                    contr.Values.State,
                    contr.Values.Owner,
                    AppSession.Instance.DataOwnerUser.Values);

            return x;

        }

        /// <summary>
        /// Loads the contract, runs each action named in the shift's action key in order, and only
        /// then changes the state and saves. An action that fails returns res at once, leaving the
        /// state unchanged; Success is set only by a few actions and by the final save.
        /// </summary>
        public override async Task<ChangeStatusResult> ChangeStatus(Guid id, StateShiftVO stateTo)
        {
            var contr = new ContractBO(new ContractVO(id));
            contr.ensureLoaded();

            var res = new ChangeStatusResult();

            // Stays null until an action needs groupboxes, then is loaded once and reused. Loading
            // also replaces contr.CustomFields, so later actions read the groupbox field values.
            List<CoGroupboxVisibilityVO> groupboxes = null;

            // Actions are separated by '|'. For example, "VERIFY:X|SAVE|SYTEVIA_EMAIL:tpl" yields
            // three actions that run left to right.
            string[] actions = stateTo.ShiftActionKey.Split('|');

            foreach (string action in actions)
            {
                // Splits only at the first ':', so "WRITEDF:a:b" gives the name "WRITEDF" and the
                // parameter "a:b", while a bare name gives a null parameter.
                string[] splitted = action.Split(new char[] { ':' }, 2);
                string param = splitted.Length > 1 ? splitted[1] : null;

                switch (splitted[0])
                {
                    case "ASK_BEFORE_DISCARD":
                        // Handled on UI
                        break;
                    // Checks every editable groupbox for missing data and then runs the Spring
                    // validation. Messages from both are collected in res.Message, and the shift
                    // stops if either reports a problem.
                    case "VERIFY":
                        if (groupboxes == null)
                        {
                            groupboxes = LoadGroupboxes(contr);
                        }
                        // Only groupboxes the current roles may edit are checked, so fields in
                        // read-only groupboxes cannot block the shift.
                        foreach (var gb in groupboxes.Where(b => b.EnableEdit))
                        {
                            res.Message += contr.CheckDataComplete(
                                gb.CoGroupbox.CoFields, 
                                contr.CustomFields, 
                                AppSession.Instance.SystemInfo.Values.DataTeritory, 
                                AppSession.Instance.GetModuleSettingDto<ContractModuleSettingDto>(),
                                contr.PotentialSignDate);
                        }
                        // ValidateBySpring is the left operand, so it always runs, including its
                        // Yes/No warning prompt, even when the completeness check has already
                        // produced text.
                        bool isValid = ValidateBySpring(contr, param, out string errors, out string warnings) && res.Message == "";
                        if (errors != string.Empty)
                        {
                            res.Message += Environment.NewLine + errors;
                        }
                        if (warnings != string.Empty)
                        {
                            res.Message += Environment.NewLine + warnings;
                        }
                        // Returns with the collected errors and warnings in the message, so the
                        // caller can show why the shift was refused.
                        if (!isValid)
                        {
                            return res;
                        }
                        break;
                    // SetCurrentDateToCoField reads the field key from the full action key rather
                    // than from param, so it finds its own segment again.
                    case "SET_CURRENT_DATE_TO_PROFILE":
                        if (groupboxes == null)
                        {
                            groupboxes = LoadGroupboxes(contr);
                        }
                        // On failure that method has already shown its configuration error, so the
                        // shift only needs to stop here.
                        if (!SetCurrentDateToCoField(stateTo.ShiftActionKey, groupboxes))
                            return res;
                        break;
                    // Needs the groupboxes because the calculated number is written into a
                    // groupbox field and the calculation reads the groupbox fields.
                    case "GET_CONTRNUM_CF_MED_CZ":
                        if (groupboxes == null)
                        {
                            groupboxes = LoadGroupboxes(contr);
                        }
                        if (!calculateContrnumMedCZ(contr, groupboxes))
                            return res;
                        break;
                    // The flag selects full export with e-mail (true) or upload and attachment
                    // only (false), using the same export preparation.
                    case "SYTEVIA_EXPORT":
                        if (!await SyteviaExport(contr, true))
                            return res;
                        break;
                    case "SYTEVIA_EXPORT_PDF":
                        if (!await SyteviaExport(contr, false))
                            return res;
                        break;
                    // param is passed through as the PDF template parameter for
                    // ContractService.PrepareExportPdf.
                    case "ATTACH_PDF":
                        if (!await AttachPdf(contr, param))
                            return res;
                        break;
                    // param is a regular expression matched against attachment names. A missing or
                    // empty pattern deletes every attachment of the contract.
                    case "DELETEATTACHMENT":
                        if (!await DeleteAttachment(contr, param))
                            return res;
                        break;
                    // Copies custom field values marked for write-through into dynamic fields of
                    // the contract's supplier.
                    case "WRITEDF":
                        if (!await WriteDF(contr, param))
                            return res;
                        break;
                    case "SYTEVIA_CALC":
                        if (!CalculateSYTEVIA(contr))
                            return res;
                        break;
                    case "SYTEVIA_PROVIZE":
                        if (!SyteviaInputCommission(contr))
                            return res;
                        break;
                    // Delegates to ContractFRM with param as given, and stops the shift if it
                    // reports failure.
                    case "SET_STATE_FOR_CHILDREN":
                        if (!setStateForChildren(contr, param))
                            return res;
                        break;
                    case "SYTEVIA_STAV_COMMISSION":
                        if (!SyteviaStavCommission(contr.Values.Id))
                            return res;
                        break;
                    case "SYTEVIA_NETTO_CALC":
                        if (!SyteviaNettoCalc(contr))
                            return res;
                        break;
                    case "SYTEVIA_LICENCE_FEE":
                        if (!SyteviaLicenceFee(contr))
                            return res;
                        break;
                    // Both e-mail actions take the template name as param. The agent variant sends
                    // to the agent instead of the contract person.
                    case "SYTEVIA_EMAIL":
                        if (!await SyteviaEmail(contr, param))
                            return res;
                        break;
                    case "SYTEVIA_EMAIL_AGENT":
                        if (!await SyteviaEmail(contr, param, true))
                            return res;
                        break;
                    // Saves as the current user in the middle of the chain, so later actions see
                    // stored data. The final save after the state change uses the data-owner user
                    // instead.
                    case "SAVE":
                        if (!contr.save(AppSession.Instance.CurrentUser.Values, true))
                            return res;
                        break;
                    case "SEND_EMAIL":
                        if (groupboxes == null)
                        {
                            groupboxes = LoadGroupboxes(contr);
                        }
                        await SendEmailActionOnline(contr, stateTo, param);
                        break;
                    case "NOTE_SEND_EMAIL":
                        if (groupboxes == null)
                        {
                            groupboxes = LoadGroupboxes(contr);
                        }
                        if (!await SendEmailWithNoteOnline(contr, stateTo, param))
                            return res;
                        break;
                    // Groupboxes are loaded first because ChangeDistrict looks up its field in
                    // contr.CustomFields, which loading replaces with the groupbox fields.
                    case "CHANGE_DISTRICT":
                        if (groupboxes == null)
                        {
                            groupboxes = LoadGroupboxes(contr);
                        }
                        if (!await ChangeDistrict(contr, param))
                            return res;
                        break;
                    // Calc returns null on success and the joined server messages on failure.
                    // Those messages replace, rather than extend, anything already in res.Message.
                    case "CALC":
                        if (groupboxes == null)
                        {
                            groupboxes = LoadGroupboxes(contr);
                        }
                        
                        var errMsg = await Calc(contr);
                        if (errMsg != null)
                        {
                            res.Success = false;
                            res.Message = errMsg;
                            return res;
                        }
                        break;
                    // Checks connectivity through MobileProxy. When offline, the get-online
                    // caption is appended as the message and the shift stops.
                    case "ONLINE":
                        var online = await MobileProxy.IsOnline();
                        if (!online)
                        {
                            res.Message += GetOnline_frmCaption;
                            res.Success = false;
                            return res;
                        }

                        break;

                    // Starts a data synchronisation and waits for it before the next action, so
                    // later actions work on synchronised data.
                    case "SYNC":
                       await SyncViewModel.Instance.StartSync(global::dalnetix.Client.Presentation.Synchronization.Tasks.TaskType.DataSync);
                        break;

                    // Stops the shift when the user cancels, chooses to synchronise, or the server
                    // copy is newer and the user does not continue.
                    case "CHECK_ACTUAL":
                        if (!await CheckActualOnServer(contr))
                        {
                            res.Success = false;
                            return res;
                        }

                        break;

                    case "CREATE_ACTIVITY":
                        if (!await CreateActivity(contr, param))
                        {
                            res.Success = false;
                            return res;
                        }

                        break;

                    case "CREATE_CHILD":
                        if (!await CreateChildContractRequested(contr, param))
                        {
                            res.Success = false;
                            return res;
                        }

                        break;
                    case "STATENOTE":
                        if (!await HandleStateNoteRequested(contr, stateTo))
                        {
                            break;
                        }

                        break;
                    case "CHANGEOWNER":
                        if (!await ChangeOwner(contr, stateTo, param))
                        {
                            break;
                        }

                        break;
                        
                    case "COPY_VALUES_FROM_PARENT":
                        if (!await CopyValuesFromParentContract(contr, param))
                        {
                            break;
                        }

                        break;

                    case "CHANGE_TYPE":
                        if (!await CopyValuesToNewTypeAndChangeType(contr, param))
                        {
                            break;
                        }

                        break;

                    case "DIGISIGN":
                        if (!await DigisignActionRequested(contr, stateTo, param))
                        {
                            break;
                        }

                        break;
                    case "DIGISIGN_CANCEL_ENVELOPE":
                        if (!await DigisignCancelEnvelopeActionRequested(contr, stateTo, param))
                        {
                            break;
                        }

                        break;
                    case "MAILKIT_NOTIFY":
                        if (!await MailkitNotify(contr))
                        {
                            break;
                        }

                        break;
                    case "SETFIELD":
                        if (!await SetFieldOnline(contr, param))
                        {
                            break;
                        }

                        break;
                    case "CLONE":
                        if (!await CloneOnline(contr, param))
                        {
                            break;
                        }

                        break;
                    case "SIGNBYIMAGE":
                        if (!await SignByImage(contr, stateTo, param))
                        {
                            break;
                        }

                        break;

                    // Any unknown name is treated as a server-side action run through the contract
                    // service inside a transaction. The name "SWITCH_STATE" is accepted there
                    // without doing anything.
                    default:
                        if (!await ExecuteSpringAction(splitted[0], param, contr))
                            return res;

                        break;
                }
            }

            // Runs only after every action has passed. The state is changed for the data-owner
            // user, and the values are marked dirty so the save below writes them.
            contr.changeState(stateTo.StateTo, AppSession.Instance.DataOwnerUser.Values);
            contr.Values.SetDirty();
            // Copies the type name from the contract's state, as set by changeState, back onto the
            // shift's target state object held by the caller.
            stateTo.StateTo.TypeName = contr.Values.State.TypeName;
            
            // The overall result is the outcome of this final save.
            res.Success = contr.save(AppSession.Instance.DataOwnerUser.Values, true);

            return res;
        }

        /// <summary>
        /// Compares the newest local change time of the contract with the server's last change.
        /// Returns true to go on, and false when the shift should stop.
        /// </summary>
        public static async Task<bool> CheckActualOnServer(ContractBO local)
        {
            // A contract never saved has no server copy to compare, so it always passes.
            if (local.Values.IsNew)
            {
                return true;
            }

            // Max over nullable dates yields null for an empty list, and then the stored value is
            // used. For example, field dates of 10:00 and 11:00 give 11:00, and a later contract
            // ChangedDate of 12:00 replaces it below.
            var maxDate = local.CustomFields?.Max(f => (DateTime?)f.ChangedDate) ?? CoFieldDO.Instance.GetLastChangedValueForContract(local.Values.Id, local.Values.Type);
            if (local.Values.ChangedDate > maxDate)
            {
                maxDate = local.Values.ChangedDate;
            }

            try
            {
                // Asks the eform service for the server-side last change time of this contract id.
                var lastUpdatedDate = await (await MobileProxy.Create()).CallRestServiceAsync<DateTime>("eform/LastChange", new IdQuery(local.Values.Id));
                // Equal times count as current, so only a strictly newer server time leads to the
                // dialog.
                if (lastUpdatedDate <= maxDate)
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                Log.Warning(e, "Unable to contact server");
                // When the server cannot be reached, the user decides; OK continues without the
                // comparison.
                return AppMessageBox.Show(ErrOnlineContractChangedServerCallFailed, Contract_frmCaption, MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK;
            }

            // Offers three choices: cancel, continue anyway, or synchronise. The synchronise
            // button is the one passed with true.
            var dialogResult = StyledDialog.Show(
                null, 
                tabContracts, 
                string.Format(warnContractHasChangedOnServerMulti, local.Values.DisplayNumber), 
                StyledDialogImage.Warning, 
                new StyledDialogButton(cmdStorno, DialogResult.Cancel, false, true),
                new StyledDialogButton(btnContinueAnyway, DialogResult.Ignore),
                new StyledDialogButton(SYNCHRO_LBL, DialogResult.Yes, true));
            
            // Continue anyway keeps the local data and lets the shift go on.
            if (dialogResult == DialogResult.Ignore)
            {
                return true;
            }

            // Synchronise starts a data sync but still returns false, so the shift has to be
            // started again after the sync.
            if (dialogResult == DialogResult.Yes)
            {
                await SyncViewModel.Instance.StartSync(global::dalnetix.Client.Presentation.Synchronization.Tasks.TaskType.DataSync);
            }

            return false;
        }

        /// <summary>
        /// Sends the contract as a form, together with the raw parameter text, to the server action
        /// that creates an activity. Failure shows a message and returns false.
        /// </summary>
        public static async Task<bool> CreateActivity(ContractBO local, string parameters)
        {
            // New contracts skip the call and pass, since the server has no record for them.
            if (local.Values.IsNew)
            {
                return true;
            }

            var formDto = ContractToFormConverter.Convert(local);
            try
            {
                var proxy = await MobileProxy.Create();
                // A null proxy is reported as an authorisation failure and stops the shift.
                if (proxy == null)
                {
                    Log.Warning("Failed to create proxy to call to eform/CreateActivity failed");
                    AppMessageBox.Show(syncAuthorizationFailed, capError, MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

                var command = new CreateActivityActionCommand
                {
                    Form = formDto,
                    Parameters = parameters
                };
                // Only ResultState.OK counts as success. Any other state falls through to the
                // message built from result.Messages joined with ';'.
                var result = await proxy.CallRestServiceAsync<ActionResult>("eform/CreateActivityWithParameter", command);
                if (result.State == ResultState.OK)
                {
                    return true;
                }

                AppMessageBox.Show(
                    string.Format(
                        ErrOnlineCreateActivityCallFailedForReason,
                        string.Join(";", result.Messages)),
                    capError, 
                    MessageBoxButton.OK, 
                    MessageBoxImage.Error);
            }
            catch (Exception e)
            {
                Log.Warning(e, "Server call to eform/CreateActivity failed");
                AppMessageBox.Show(
                    ErrOnlineCreateActivityCallFailed,
                    capError, 
                    MessageBoxButton.OK, 
                    MessageBoxImage.Error);
            }

            return false;
        }

        /// <summary>
        /// Asks the server to create a child contract from this contract's form. Unlike
        /// CreateActivity it makes the call for new contracts too.
        /// </summary>
        public static async Task<bool> CreateChildContractRequested(ContractBO local, string parameters)
        {
            var formDto = ContractToFormConverter.Convert(local);
            try
            {
                var proxy = await MobileProxy.Create();
                if (proxy == null)
                {
                    Log.Warning("Failed to create proxy to call to eform/CreateChild failed");
                    AppMessageBox.Show(
                        syncAuthorizationFailed, 
                        capError, 
                        MessageBoxButton.OK, 
                        MessageBoxImage.Error);
                    return false;
                }

                var command = new CreateChildContractCommand
                {
                    Form = formDto
                };
                var result = await proxy.CallRestServiceAsync<ActionResult>("eform/CreateChildContract", command);
                if (result.State == ResultState.OK)
                {
                    return true;
                }

                AppMessageBox.Show(
                    string.Format(
                        ErrOnlineCreateChildContractCallFailedForReason,
                        string.Join(";", result.Messages)),
                    capError,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
            catch (Exception e)
            {
                Log.Warning(e, "Server call to eform/CreateChildContract failed");
                AppMessageBox.Show(
                    ErrOnlineCreateChildContractCallFailedForReason,
                    capError,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }

            return false;
        }

        /// <summary>
        /// Sends a server-side e-mail for this shift with all contract attachments and the
        /// placeholder values from print template settings.
        /// </summary>
        public static async Task<bool> SendEmailActionOnline(ContractBO local, StateShiftVO shift, string parameters)
        {            
            try
            {
                var proxy = await MobileProxy.Create();
                if (proxy == null)
                {
                    Log.Warning("Failed to create proxy to call to eform/SendEmail failed");
                    AppMessageBox.Show(
                        syncAuthorizationFailed, 
                        capError, 
                        MessageBoxButton.OK, 
                        MessageBoxImage.Error);
                    return false;
                }

                var formDto = ContractToFormConverter.Convert(local);
                var command = new SendEmailActionCommand
                {
                    Form = formDto,
                    ActionId = shift.Id.ToString()
                };
                // parameters has the form "event;template". For example, "EV;TPL" sets both, "EV"
                // sets only the event, and ";TPL" sets only the template.
                if (!string.IsNullOrEmpty(parameters))
                {
                    var parts = parameters.Split(';');
                    if (parts.Length > 0)
                    {
                        if (!string.IsNullOrEmpty(parts[0]))
                        {
                            command.EventName = parts[0];
                        }

                        if (parts.Length > 1 && !string.IsNullOrEmpty(parts[1]))
                        {
                            command.TemplateName = parts[1];
                        }
                    }
                }
                // Every attachment stored for the contract is sent by its binary data id.
                command.AttachmentIds = new List<Guid>();
                List<CoAttachmentVO> attachments = CoAttachmentBO.ListForContract(local.Values); 
                if (attachments != null && attachments.Any())
                {
                    attachments.ForEach(a => command.AttachmentIds.Add(a.BinaryDataId));
                }
                
                // Placeholder values come from the configured Contract database queries run for
                // this contract id.
                command.PlaceholderValues = LoadPlaceholdersFromPrintTemplateSettings(local);

                var result = await proxy.CallRestServiceAsync<ActionResult>("eform/SendEmail", command);
                if (result.State == ResultState.OK)
                {
                    return true;
                }

                AppMessageBox.Show(
                    string.Format(
                        ErrOnlineSendEmailCallFailed,
                        string.Join(";", result.Messages)),
                    capError, 
                    MessageBoxButton.OK, 
                    MessageBoxImage.Error);
            }
            catch (Exception e)
            {
                Log.Warning(e, "Server call to eform/SendEmail failed");
                // On an exception, the message is formatted with the raw parameter text rather
                // than with server messages.
                AppMessageBox.Show(
                    string.Format(
                        ErrOnlineSendEmailCallFailed,
                        parameters),
                    capError, 
                    MessageBoxButton.OK, 
                    MessageBoxImage.Error);
            }

            return false;
        }

        /// <summary>
        /// Lets the user write a note for the contract, then sends an e-mail with the note text and
        /// its attachments through the server. Exceptions are not caught here, and the busy
        /// indicator is hidden on every path.
        /// </summary>
        public static async ValueTask<bool> SendEmailWithNoteOnline(ContractBO contract, StateShiftVO shift, string parameters)
        {
            var currentUser = AppSession.Instance.DataOwnerUser.Values;
            var note = new NoteVO
            {
                Owner = currentUser,
                ReferencedObject = contract.Values,
                Editable = true
            };
            // The dialog takes the note by ref and can store it and its attachments before it
            // closes.
            var dlgResult = NoteEditorCTRL.ShowDialog(ref note);
            // The busy indicator is shown only after the dialog closes, so it does not cover the
            // editor.
            GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.ShowBusy);
            try
            {
                // On cancel, a note the dialog has already stored is removed with all its
                // attachment records and binary data, so nothing is left behind.
                if (dlgResult != DialogResult.OK)
                {
                    if (!note.IsNew)
                    {
                        var binaryproxy = new BinaryDataServices();
                        foreach (var att in NoteAttachmentBO.ListForNote(note))
                        {
                            await NoteAttachmentDO.Instance.DeleteAsync(att.Id, currentUser.LoginName);
                            await binaryproxy.DeleteBinaryDataAsync(att.BinaryDataId);
                        }

                        await NoteDO.Instance.DeleteAsync(note.Id, currentUser.LoginName);
                    }

                    return false;
                }

                var proxy = await MobileProxy.Create();
                if (proxy == null)
                {
                    Log.Warning("Failed to create proxy to call to eform/SendEmail failed");
                    AppMessageBox.Show(
                        syncAuthorizationFailed, 
                        capError, 
                        MessageBoxButton.OK, 
                        MessageBoxImage.Error);
                    return false;
                }

                var formDto = ContractToFormConverter.Convert(contract);
                // Attachments are those of the note, not of the contract, which is the difference
                // from SendEmailActionOnline.
                var command = new SendEmailActionCommand
                {
                    Form = formDto,
                    ActionId = shift.Id.ToString(),
                    Note = note.TextPlain,
                    AttachmentIds = NoteAttachmentBO.ListForNote(note).Select(n => n.BinaryDataId).ToList()
                };
                // Same "event;template" parsing as in SendEmailActionOnline.
                if (!string.IsNullOrEmpty(parameters))
                {
                    var parts = parameters.Split(';');
                    if (parts.Length > 0)
                    {
                        if (!string.IsNullOrEmpty(parts[0]))
                        {
                            command.EventName = parts[0];
                        }
                        if (parts.Length > 1 && !string.IsNullOrEmpty(parts[1]))
                        {
                            command.TemplateName = parts[1];
                        }
                    }
                }

                command.PlaceholderValues = LoadPlaceholdersFromPrintTemplateSettings(contract);

                var result = await proxy.CallRestServiceAsync<ActionResult>("eform/NoteSendEmail", command);
                if (result.State == ResultState.OK)
                {
                    return true;
                }

                AppMessageBox.Show(
                    string.Format(
                        ErrOnlineNoteSendEmailCallFailed,
                        string.Join(";", result.Messages)),
                    capError, 
                    MessageBoxButton.OK, 
                    MessageBoxImage.Error);
            }
            finally
            {
                // Runs also when an await above throws, so the busy indicator is always hidden.
                GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
            }

            return false;
        }

        /// <summary>
        /// Runs the digital signing round with the server. The form includes attachments, a signing
        /// URL is shown for each recipient, and the signed values and attachments are stored
        /// locally.
        /// </summary>
        public static async Task<bool> DigisignActionRequested(ContractBO local, StateShiftVO shift, string parameter)
        {
            try
            {
                var proxy = await MobileProxy.Create();
                if (proxy == null)
                {
                    Log.Warning("Failed to create proxy to call to eform/Digisign failed");
                    AppMessageBox.Show(
                        syncAuthorizationFailed,
                        capError,
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                    return false;
                }
                // The proxy sends the user's two-letter UI language with each call. It is cleared
                // again only at the normal end of the method.
                proxy.Culture = AppSession.Instance.WinClientUserSetting.AppCulture.TwoLetterISOLanguageName;
                // The second argument asks the converter to include attachments, and signing needs
                // at least one of them.
                var formDto = ContractToFormConverter.Convert(local, true);
                if (!formDto.Attachments.Any())
                {
                    Log.Warning("Failed to load attachments or attachments not saved.");
                    AppMessageBox.Show(
                        errorDigisignFailedThereAreNoAttachments,                        
                        capError,
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);

                    return false;
                }
                // parameter names the signing template. The same command is sent on every pass of
                // the loop below.
                var command = new DigisignActionCommand
                {
                    Form = formDto,
                    ActionId = shift.Id.ToString(),
                    DigisignTemplate = parameter
                };

                // Keep calling the server while it reports that the signing is still waiting.
                ActionResult actionResult = new();
                actionResult.State = ResultState.Pending;
                while (actionResult.State == ResultState.Pending)
                {
                    actionResult = await proxy.CallRestServiceAsync<ActionResult>("eform/Digisign", command);
                    if (actionResult.State == ResultState.Failed)
                    {
                        AppMessageBox.Show(string.Join(',', actionResult.Messages));
                        Log.Error(string.Join(',', actionResult.Messages));
                        return false;
                    }

                    // When a document has more than one recipient, a URL is returned for each recipient in turn.
                    if (actionResult.State == ResultState.Pending)
                    {
                        // A pending result carries a user action. Its Data holds the signing URL
                        // and, optionally, the recipient name.
                        var action = JsonConvert.DeserializeObject<UserAction>(actionResult.ResultObject.ToString());
                        var key = action.Key;
                        var url = action.Data.TryGetValue("url", out var urlVal) && urlVal != null ? urlVal.ToString() : null;
                        // Without a URL the loop stops, and the method goes on to report success.
                        if (string.IsNullOrEmpty(url))
                        {
                            break;
                        }

                        var recipientName = action.Data.TryGetValue("recipient.name", out var recName) && recName != null ? recName.ToString() : null;

                        // Only this key opens the embedded browser. After it closes, the loop
                        // calls the server again to learn whether more recipients remain.
                        if (key == "DISPLAY_DIGISIGN_URL")
                        {
                            var uimodel = new DigisignWebview2ViewModel();
                            uimodel.Url = url;
                            uimodel.Recipient = recipientName;
                            await uimodel.InitializeWebView();
                            // The dialog is run through Task.Run and awaited, so the next server
                            // call waits until it closes.
                            await Task.Run(() => uimodel.DisplayDialog());
                        }
                    }

                    // Signing finished: store the returned form values and attachments locally.
                    if (actionResult.State == ResultState.OK)
                    {
                        // The finished form comes back as JSON. Each value is matched to a local
                        // custom field by key.
                        var currentForm = JsonConvert.DeserializeObject<FormDto>(actionResult.ResultObject.ToString());
                        CoFieldValueVO coFieldVal = null;

                        foreach (var dto in currentForm.Values)
                        {
                            if (dto != null)
                            {
                                coFieldVal = local.CustomFields
                                    .FirstOrDefault(v => dto.Key == v.COField.Key);

                                // A field is written only when it is missing locally or its value
                                // differs. Existing fields are refilled from the dto, and missing
                                // ones are created and added to CustomFields.
                                if (coFieldVal == null || dto.Value != coFieldVal.Value)
                                {
                                    if (coFieldVal != null)
                                    {
                                        coFieldVal.populateFromDto(dto, currentForm);
                                    }
                                    else
                                    {
                                        coFieldVal = ContractExt.CreateVO(dto, currentForm);
                                        local.CustomFields.Add(coFieldVal);
                                    }
                                    CoFieldBO.SyncSaveValue(coFieldVal);
                                }
                            }
                        }

                        // Attachments already stored with the same id, binary id and contract are
                        // skipped, so repeated runs do not duplicate them.
                        var attachments = CoAttachmentBO.ListForContract(new ContractVO(currentForm.Id));

                        foreach (var attachment in currentForm.Attachments)
                        {
                            if (attachments.Any(la => la.Id == attachment.Id 
                                                      && la.BinaryDataId == attachment.BinaryDataId 
                                                      && la.Contract.Id == currentForm.Id)) continue;
                            BaseBO<CoAttachmentVO, CoAttachmentDO>.SyncSave(ContractExt.CreateVO(attachment, currentForm));
                        }
                    }
                }

                proxy.Culture = null;
                return true;
            }
            catch (Exception e)
            {
                Log.Warning(e, "Server call to eform/Digisign failed");
                AppMessageBox.Show(
                    errDigisignFailed,
                    capError,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }

            return false;
        }

        /// <summary>
        /// Asks the server to cancel a signing envelope. parameters is
        /// "envelopeFieldKey;emailBody", for example "CF_ENV;Text" sets both values.
        /// </summary>
        public static async Task<bool> DigisignCancelEnvelopeActionRequested(ContractBO local, StateShiftVO shift, string parameters)
        {
            try
            {
                var proxy = await MobileProxy.Create();
                if (proxy == null)
                {
                    Log.Warning("Failed to create proxy to call to eform/DigisignCancelEnvelope failed");
                    AppMessageBox.Show(
                        syncAuthorizationFailed,
                        capError,
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                    return false;
                }
                proxy.Culture = AppSession.Instance.WinClientUserSetting.AppCulture.TwoLetterISOLanguageName;
                var formDto = ContractToFormConverter.Convert(local);
                var command = new DigisignCancelEnvelopeActionCommand
                {
                    Form = formDto,
                };
                if (!string.IsNullOrEmpty(parameters))
                {
                    var parts = parameters.Split(';');
                    if (parts.Length > 0)
                    {
                        if (!string.IsNullOrEmpty(parts[0]))
                        {
                            command.EnvelopeIdCoFieldKey = parts[0];
                        }
                        if (parts.Length > 1 && !string.IsNullOrEmpty(parts[1]))
                        {
                            command.CancelBodyEmail = parts[1];
                        }
                    }
                }

                var result = await proxy.CallRestServiceAsync<ActionResult>("eform/DigisignCancelEnvelope", command);
                // Only a Failed state is treated as failure; OK, Pending or any other state
                // returns true.
                if (result.State == ResultState.Failed)
                {
                    AppMessageBox.Show(string.Join(',', result.Messages));
                    Log.Error(string.Join(',', result.Messages));
                    return false;
                }
                proxy.Culture = null;
                return true;
            }
            catch (Exception e)
            {
                Log.Warning(e, "Server call to eform/DigisignCancelEnvelope failed");
                AppMessageBox.Show(
                    errDigisignFailed,
                    capError,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }

            return false;
        }

        /// <summary>
        /// Changes the contract owner through the server. While the server reports Pending, the
        /// user picks an owner from the offered list and the command is sent again.
        /// </summary>
        public static async Task<bool> ChangeOwner(ContractBO local, StateShiftVO shift, string parameter)
        { 
            try
            {
                var proxy = await MobileProxy.Create();
                if (proxy == null)
                {
                    Log.Warning("Failed to create proxy to call to eform failed");
                    AppMessageBox.Show(syncAuthorizationFailed, capError, MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

                // The form includes attachments, as in the signing action.
                var formDto = ContractToFormConverter.Convert(local, true);
                var command = new ChangeOwnerActionCommand()
                {
                    Form = formDto,
                    ActionId = shift.Id.ToString(),
                };

                ActionResult actionResult = new();
                actionResult.State = ResultState.Pending;
                // Loops until the server answers with something other than Pending. Each pass may
                // add the chosen owner to the same command.
                while (actionResult.State == ResultState.Pending)
                {
                    actionResult = await proxy.CallRestServiceAsync<ActionResult>("eform/ChangeOwner", command);

                    if (actionResult.State == ResultState.Failed)
                    {
                        AppMessageBox.Show(string.Join(',', actionResult.Messages));
                        Log.Error(string.Join(',', actionResult.Messages));

                        return false;
                    }

                    if (actionResult.State == ResultState.Pending)
                    {
                        // The pending result describes a user action whose Data holds the
                        // selectable owners.
                        var action = JsonConvert.DeserializeObject<UserAction>(actionResult.ResultObject.ToString());
                        var key = action.Key;

                        if (action == null || !action.Data.TryGetValue("Owners", out var owners) && owners is List<SelectListItemWithValidDto>)
                        {
                            break;
                        }

                        var m = new ComboBoxViewModel();
                        // Owners arrive as a JSON array of items with Value and Text. The Values
                        // become the option keys and the Texts the labels shown.
                        m.Options = ((JArray)owners).ToDictionary(x => (object)x["Value"], y => (string)y["Text"]);
                        m.Title = capPickOwner;
                        m.DisplayDialog();
                        if (m.DialogListener.DialogResult == DialogResult.OK)
                        {
                            var param =
                                (Dictionary<string, object>)m.DialogListener.Parameters[0];
                            if (param != null && param.TryGetValue("Value", out var value) && value != null)
                            {
                                // The chosen Value is parsed as a Guid whether it arrives as a
                                // string or another object, and it is sent as the new owner on the
                                // next pass.
                                command.Owner = value is string ? new Guid((string)value) : new Guid(value.ToString());
                            }
                        }
                        else
                        {
                            // Closing the picker without OK stops the owner change and the shift.
                            return false;
                        }
                    }

                    if (actionResult.State == ResultState.OK)
                    {
                        var retDto = JsonConvert.DeserializeObject<FormDto>(actionResult.ResultObject.ToString());
                        // Only the owner id from the returned form is applied locally, and it is
                        // saved through saveSync.
                        local.Values.Owner = new UserVO {Id = retDto.OwnerId};
                        local.saveSync();
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                Log.Warning(e, "Server call to eform/ChangeOwner failed");
                AppMessageBox.Show(
                    errChangeOwnerFailed,
                    capError,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }

            return false;
        }

        /// <summary>
        /// Requires a note before the shift: the text is entered in a dialog and sent with the
        /// shift id to the server action for state notes.
        /// </summary>
        public static async Task<bool> HandleStateNoteRequested(ContractBO local, StateShiftVO shift)
        {
            var textEditorViewModel = new TextEditorViewModel();
            textEditorViewModel.Text = "";
            textEditorViewModel.Title = capNoteRequired;
            textEditorViewModel.DisplayDialog();
            var note = "";
            // Cancel stops before any server call. With OK but no "Text" entry, an empty note is
            // sent.
            if (textEditorViewModel.DialogListener.DialogResult == DialogResult.OK)
            {
                var param =
                    (Dictionary<string, object>)textEditorViewModel.DialogListener.Parameters[0];
                if (param != null && param.TryGetValue("Text", out var value))
                {
                    note = value as string;
                }
            } else
            {
                return false;
            }
            try
            {
                var proxy = await MobileProxy.Create();
                if (proxy == null)
                {
                    Log.Warning("Failed to create proxy to call to eform/StateNote failed");
                    AppMessageBox.Show(
                        syncAuthorizationFailed,
                        capError,
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                    return false;
                }

                var formDto = ContractToFormConverter.Convert(local);
                var command = new StateNoteActionCommand
                {
                    Form = formDto,
                    Note = note,
                    ActionId = shift.Id.ToString()

                };

                // A result other than OK returns false without a message; only exceptions show an
                // error.
                var result = await proxy.CallRestServiceAsync<ActionResult>("eform/StateNote", command);
                if (result.State == ResultState.OK)
                {
                    return true;
                }               
                
            }
            catch (Exception e)
            {
                Log.Warning(e, "Server call to eform/StateNote failed");
                AppMessageBox.Show(
                    ErrOnlineStateNoteCallFailed,
                    capError,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }

            return false;
        }

        /// <summary>
        /// Copies custom field values from the parent contract into this contract. All differing
        /// fields are copied, or only the listed keys.
        /// </summary>
        public static async Task<bool> CopyValuesFromParentContract(ContractBO local, string parameter)
        {
            // A contract without a parent has nothing to copy and passes.
            if (local.Values.ParentContract == null)
            {
                return true;
            }

            try
            {
                // Both lists contain only fields the data-owner user's roles may access, so fields
                // hidden to those roles are neither read nor written.
                var cfs = ContractBO.GetAvailableContractFields(local.Values, AppSession.Instance.DataOwnerUser.Roles);
                var pcfs = ContractBO.GetAvailableContractFields(local.Values.ParentContract, AppSession.Instance.DataOwnerUser.Roles);

                List<string> fieldsKeys = null;
                // Keys are split on '+', trimmed, and empty parts dropped. For example, " CF_A +
                // CF_B " becomes CF_A and CF_B. A null parameter copies every field, but an empty
                // string gives an empty list and copies none.
                if (parameter != null)
                {
                    fieldsKeys = new List<string>();
                    fieldsKeys.AddRange(parameter.Split('+', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries));
                }

                // Pairs each field with the parent field of the same definition id whose value
                // differs. Fields equal to the parent's, or absent from it, are skipped.
                cfs
                        .Select(cv => (ThisCoFieldValue: cv, ParentCoFieldValue: pcfs.FirstOrDefault(pv => cv.COField.Id == pv.COField.Id && cv.Value != pv.Value)))
                        .Where(x => x.ParentCoFieldValue != null && (
                            (fieldsKeys == null) || fieldsKeys.Any(k => k == x.ThisCoFieldValue?.COField?.Key)))
                        .ForEach(x =>
                        {
                            // Label is copied with Value, and IdContract points the value at this
                            // contract before it is saved as the data-owner user.
                            x.ThisCoFieldValue.Value = x.ParentCoFieldValue.Value;
                            x.ThisCoFieldValue.Label = x.ParentCoFieldValue.Label;
                            x.ThisCoFieldValue.IdContract = local.Values.Id;

                            CoFieldBO.SaveValue(x.ThisCoFieldValue, AppSession.Instance.DataOwnerUser.Values);
                        });
            }
            catch (Exception e)
            {
                Log.Error(e, "CopyValuesFromParentContract failed");
                AppMessageBox.Show(
                    string.Format(ErrCopyValuesFromParentContractFailed, e.Message),
                    capError,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Switches the contract to the type named by the key. Field values are carried over to the
        /// fields of the new type that share a definition id, and then the type itself is saved.
        /// </summary>
        public static async Task<bool> CopyValuesToNewTypeAndChangeType(ContractBO local, string newTypeKey)
        {
            try
            {
                // The key is looked up in the type static list, and the result is applied below
                // without a check.
                var newtype = global::TelsaVio.Core.Objects.StaticLists.CoTypeSL.Instance.getItemByKey(newTypeKey);

                var contractFields = ContractBO.GetAvailableContractFields(local.Values, AppSession.Instance.DataOwnerUser.Roles);

                // For each field of the new type, the matching current value with the latest
                // ChangedDate is chosen. Fields with no current match are dropped, and DistinctBy
                // keeps the first entry per field key.
                ContractBO.GetAvailableContractFields(local.Values, newtype, AppSession.Instance.DataOwnerUser.Roles)
                    .Select(cv => (NewCoFieldValue: cv,
                        CurrentCoFieldValue: contractFields
                            .OrderByDescending(pv => pv.ChangedDate)
                            .FirstOrDefault(pv => cv.COField.Id == pv.COField.Id)))
                    .Where(x => x.CurrentCoFieldValue != null).DistinctBy(x => x.NewCoFieldValue.COField.Key)
                    .ForEach(x =>
                    {
                        x.NewCoFieldValue.IdContract = local.Values.Id;
                        x.NewCoFieldValue.Value = x.CurrentCoFieldValue.Value;
                        x.NewCoFieldValue.Label = x.CurrentCoFieldValue.Label;

                        CoFieldBO.SaveValue(x.NewCoFieldValue, AppSession.Instance.DataOwnerUser.Values);
                    });
                
                // The type is changed only after all field values are saved, and saveType then
                // stores it for the data-owner user.
                local.Values.Type = newtype;

                local.saveType(AppSession.Instance.DataOwnerUser.Values);
                
            }
            catch (Exception e)
            {
                Log.Error(e, "CopyValuesToNewTypeAndChangeType failed");
                AppMessageBox.Show(
                    string.Format(ErrCopyValuesToNewTypeAndChangeTypeFailed, e.Message),
                    capError,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
                return false;
            }

            return true;
        }

        #region private stuff

        /// <summary>
        /// Lists the groupboxes visible to the data-owner user's roles and sets the contract's
        /// CustomFields to all their fields. The same list is returned for callers that work per
        /// groupbox.
        /// </summary>
        public static List<CoGroupboxVisibilityVO> LoadGroupboxes(ContractBO contract)
        {
            var x = CoGroupboxVisibilityBO.ListGroupboxesForContract(contract.Values, AppSession.Instance.DataOwnerUser.Roles);
            // A field shown in several groupboxes is kept once. Unsaved values are keyed by field
            // definition id and saved ones by their own id.
            contract.CustomFields = x
                 .SelectMany(x => x.CoGroupbox.CoFields)
                 .DistinctBy(x => x.IsNew ? x.COField.Id : x.Id)
                 .ToList();
            return x;
        }
    
        /// <summary>
        /// Runs a named server-side contract action inside a transaction. Messages from the action
        /// turn into a Yes/No question on success or an error box on failure.
        /// </summary>
        public async static Task<bool> ExecuteSpringAction(string action, string parameters, ContractBO contract)
        {
            // This name needs no server work, since the state change itself happens in
            // ChangeStatus.
            if (action == "SWITCH_STATE")
            {
                return true;
            }
            try
            {
                var contractService = ServiceLocator.Locator.Get<IContractService>("ContractService");
                
                IActionResult result;
                var transactionManager = ServiceLocator.Locator.Get<HibernateTransactionManager>("transactionManager");
                ITransactionStatus status = null;
                try
                {
                    // Required propagation joins a running transaction or starts a new one for the
                    // action.
                    status = transactionManager.GetTransaction(new DefaultTransactionDefinition()
                    {
                        PropagationBehavior = TransactionPropagation.Required
                    });
                    result = await contractService.ExecuteAction(action, parameters, contract.Values.Id, contract.Values.State?.Id);
                    transactionManager.Commit(status);
                }
                catch
                {
                    // Rolls back only when a transaction was obtained, then rethrows so the outer
                    // handler logs the error and shows it.
                    if (status is not null)
                        transactionManager.Rollback(status);
                    throw;
                }
                
                // Any state other than Failed counts as success, including Pending.
                var success = result.State != ResultState.Failed;
                if (result.Messages?.Count > 0)
                {
                    var message = string.Join(Environment.NewLine, result.Messages);
                    // A successful action with messages lets the user decide. Answering No stops
                    // the shift even though the server action has already been committed.
                    if (success)
                    {
                        return AppMessageBox.Show(
                                message,
                                capWarning, 
                                MessageBoxButtons.YesNo,
                                MessageBoxIcon.Warning) == DialogResult.Yes;
                    }

                    AppMessageBox.Show(
                        message,
                        capError, 
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return false;
                }

                return success;
            }
            catch (Exception e)
            {
                Log.Error(e, "Spring action failed");

                AppMessageBox.Show(
                    e.Message,
                    capError, 
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);

                return false;
            }
        }

        /// <summary>
        /// Fetches the commission work list for the contract once and executes each item with the
        /// shared duplicate data. Any exception stops the loop and is shown to the user.
        /// </summary>
        public static bool SyteviaStavCommission(Guid id)
        {
            try
            {
                SyteviaContractService.Action_SYTEVIA_STAV_COMMISSION_get_Todo(
                    out var stavCommissionTodo,
                    out var potentialDupesDistinctByCoFieldValue,
                    id);

                foreach (var todo in stavCommissionTodo)
                {
                    SyteviaContractService.Action_SYTEVIA_STAV_COMMISSION_execute(todo, potentialDupesDistinctByCoFieldValue, id);
                }

                return true;
            }
            catch (Exception e)
            {
                AppSession.showErrorMessage(e);
                return false;
            }
        }

        /// <summary>
        /// Passes the call and its parameter to ContractFRM, which holds the logic for children.
        /// </summary>
        private bool setStateForChildren(ContractBO contract, string param)
        {
            return ContractFRM.setStateForChildren(contract, param);
        }

        /// <summary>
        /// Runs the Spring validators on the contract with the action parameter set. Errors are
        /// returned as text, and warnings are returned after the user has been asked whether to go
        /// on.
        /// </summary>
        public static bool ValidateBySpring(ContractBO contract, string actionKey, out string errors, out string warnings)
        {
            var validationManager = ServiceLocator.Locator.Get<ValidationManager>();
            // The parameter is set only for the duration of Validate and cleared right after, so
            // validators can read it only during this call.
            contract.StateShiftParameter = actionKey;
            var isValid = validationManager.Validate(contract, out ValidationErrors execVal, null, null);
            contract.StateShiftParameter = null;
            if (execVal != null)
            {
                // Messages with parameters are formatted with them, and the rest use the message
                // id as plain text. For example, an id "Field {0} missing" with parameters ["A"]
                // becomes "Field A missing".
                errors = string.Join(Environment.NewLine,
                    execVal.GetErrors("validationSummary").Select(m => m.Parameters?.Length > 0
                            ? string.Format(m.Id, m.Parameters)
                            : m.Id
                    )
                );
                warnings = string.Join(Environment.NewLine,
                    execVal.GetErrors("warning").Select(m => m.Parameters?.Length > 0
                            ? string.Format(m.Id, m.Parameters)
                            : m.Id
                    )
                );
                // With warnings present, No fails the validation. Yes turns the result valid, but
                // only when there are no errors.
                if (warnings != string.Empty)
                {
                    if (AppMessageBox.Show(
                        warnings,
                        capWarning,
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning) != DialogResult.Yes)
                    {
                        return false;
                    }
                    if (errors == string.Empty)
                    {
                        isValid = true;
                    }
                }
            }
            else
            {
                errors = string.Empty;
                warnings = string.Empty;
            }

            return isValid;        
        }

        /// <summary>
        /// Calculates a contract number from module settings and writes it into the configured
        /// destination field of the groupboxes. Any error is shown as a shift configuration error.
        /// </summary>
        private bool calculateContrnumMedCZ(ContractBO contr, IEnumerable<CoGroupboxVisibilityVO> groupboxes)
        {
            try
            {
                var ms = AppSession.Instance.GetModuleSettingDto<ContractModuleSettingDto>();

                string cfKey = ms.ContractNumberCalculation_DestinationCFKey;
                // Looks up the constant for the contract's type key, then collects every type key
                // that shares it. For example, {A:"X", B:"X", C:"Y"} with type A gives "X" and [A,
                // B]; with no match, the default entry's Value is used.
                string typeConstant = ms.ContractNumberCalculation_ConstantsForCoType.FirstOrDefault(p => p.Key == contr.Values.Type.TypeKey).Value;
                var constantParams = ms.ContractNumberCalculation_ConstantsForCoType.Where(p => p.Value == typeConstant).Select(p => p.Key).ToList();

                // CalculateContrnum_MedCZ reads CustomFields, so they are replaced by all groupbox
                // fields first, without removing duplicates.
                contr.CustomFields = groupboxes.SelectMany(x => x.CoGroupbox.CoFields).ToList();
                string number = contr.CalculateContrnum_MedCZ(cfKey, typeConstant, constantParams);

                // The first groupbox field with the destination key receives the number. Without
                // such a field nothing is written and the method still returns true.
                var cfToFill = groupboxes
                    .SelectMany(box => box.CoGroupbox.CoFields, (box, fld) => new { box, fld })
                    .Where(a => a.fld.COField.Key == cfKey)
                    .Select(a => a.fld)
                    .FirstOrDefault();
                if (cfToFill != null)
                {
                    cfToFill.Value = number;
                    cfToFill.IdContract = contr.Values.Id;
                    CoFieldBO.SaveValue(cfToFill, AppSession.Instance.DataOwnerUser.Values);
                }

                return true;
            }
            catch (Exception e)
            {
                AppSession.showErrorMessage(new BaseException(this,
                    "Invalid FSM configuration for Contracts. Shift actions: GET_CONTRNUM_CF_MED_CZ",
                    e,
                    AppSession.Instance.DataOwnerUser.Values.LoginName));
                return false;
            }
        }

        /// <summary>
        /// Writes the current local time into the field named in the shift's action key, and
        /// reports any error as a shift configuration error.
        /// </summary>
        private bool SetCurrentDateToCoField(string shiftActions, IEnumerable<CoGroupboxVisibilityVO> groupboxes)
        {
            try
            {
                // Finds the first segment beginning with the action name and a colon; First throws
                // when there is none, which leads to the error path. For example,
                // "SAVE|SET_CURRENT_DATE_TO_PROFILE:CF_D" yields the key "CF_D".
                string pCustomFieldKey = shiftActions.Split('|')
                    .First(x => x.StartsWith("SET_CURRENT_DATE_TO_PROFILE:"));
                pCustomFieldKey = pCustomFieldKey.Substring(pCustomFieldKey.IndexOf(':') + 1, pCustomFieldKey.Length - pCustomFieldKey.IndexOf(':') - 1);
                var cfToFill = groupboxes
                    .SelectMany(box => box.CoGroupbox.CoFields, (box, fld) => new { box, fld })
                    .Where(a => a.fld.COField.Key == pCustomFieldKey)
                    .Select(a => a.fld)
                    .FirstOrDefault();
                if (cfToFill != null)
                {
                    var d = DateTime.Now;
                    // Stored with the invariant culture in the pattern year-month-day
                    // hours:minutes in 24-hour form, so the text does not depend on the user's
                    // regional settings.
                    cfToFill.Value = d.ToString(@"yyyy-MM-dd HH:mm", System.Globalization.CultureInfo.InvariantCulture);
                    CoFieldBO.SaveValue(cfToFill, AppSession.Instance.DataOwnerUser.Values);
                }

                return true;
            }
            catch (Exception e)
            {
                AppSession.showErrorMessage(new BaseException(this,
                    "Invalid FSM configuration for Contracts. Shift actions:" + shiftActions,
                    e,
                    AppSession.Instance.DataOwnerUser.Values.LoginName));
                return false;
            }
        }

        /// <summary>
        /// Prepares a SYTEVIA export file, uploads it as a contract attachment, and with sendEmail
        /// mails it from the module settings. Any exception is shown and returns false.
        /// </summary>
        public static async Task<bool> SyteviaExport(ContractBO contract, bool sendEmail)
        {
            try
            {
                var mailModuleSetting = 
                    AppSession.Instance.GetModuleSetting<SyteviaModuleSetting>();

                var errors = new Dictionary<string, List<string>>();
                // A null file name means preparation failed. The out parameters also give the mail
                // template, the recipient and errors keyed by resource name.
                string fileName = SyteviaContractService.PrepareSyteviaExport(
                    contract.Values.Id,
                    contract.Values.Person.Id,
                    contract.Values.State.Id,
                    contract.Values.Type.Id,
                    AppSession.Instance.DataOwnerUser.Roles.Select(r => r.Id).ToList(),
                    out var template,
                    out var destinationMail,
                    out errors);
                
                if (fileName == null)
                {
                    if (errors.Count > 0)
                    {
                        foreach (var e in errors)
                        {
                            // Each error key is looked up as a resource string, or used as text
                            // when there is no such resource, and its values fill the format
                            // slots. For example, a key resolving to "No {0}" with ["email"] shows
                            // "No email".
                            var message =
                                Strings.ResourceManager.GetString(e.Key)
                                ?? e.Key;
                            var parameters = e.Value.ToArray();
                            AppMessageBox.Show(
                                string.Format(message, parameters),
                                SendEmail_frmCaption,
                                System.Windows.Forms.MessageBoxButtons.OK,
                                System.Windows.Forms.MessageBoxIcon.Error);
                        }

                    }

                    return false;
                }

                var binaryproxy = new BinaryDataServices();
                // A fresh Guid names the uploaded binary data and links it to the attachment
                // record created below.
                var attachmentGuid = Guid.NewGuid();
                if (!binaryproxy.UploadBinaryData(attachmentGuid, fileName, null))
                {
                    AppMessageBox.Show(
                        string.Format(ErrUploadingFileFailed, fileName),
                        SendEmail_frmCaption,
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Error);
                    return false;
                }

                var attachment = new CoAttachmentVO()
                {
                    BinaryDataId = attachmentGuid,
                    Contract = contract.Values,
                    Name = Path.GetFileName(fileName)
                };
                // The record is saved first and the local file is deleted only afterwards.
                new CoAttachmentBO(attachment).Save(AppSession.Instance.CurrentUser.Values);
                File.Delete(fileName);

                // The person's manager is cleared so the mail rendering sends no copy to the
                // manager, and it is put back further down.
                BERelationREPMANAGERVO previousManager = null;
                if (contract.Values.Person?.Manager != null)
                {
                    previousManager = contract.Values.Person.Manager;
                    //Do not send copy to manager
                    contract.Values.Person.Manager = null;
                }

                // Bcc starts from the module setting. In a test session the recipient and Bcc are
                // replaced with the test addresses, with recipients joined by commas.
                var ccList = new List<string>(mailModuleSetting.Bcc);
                if (AppSession.Instance.IsTest)
                {
                    destinationMail = string.Join(",", mailModuleSetting.TestSendTo);
                    ccList = mailModuleSetting.TestBcc;
                }

                // With sendEmail false the export ends after the attachment is stored.
                if (sendEmail)
                {
                    // The template is rendered with the contract id bound to "@contractId", and
                    // the uploaded file is the only attachment.
                    if (!await EmailSender.SendEmailRenderFromMS(template,
                        contract.Values.Id,
                        "@contractId",
                        mailModuleSetting.EmailFrom,
                        destinationMail,
                        new List<string> { mailModuleSetting.EmailReplyTo },
                        ccList,
                        new List<Guid> { attachmentGuid }))
                    {
                        AppMessageBox.Show(
                            ErrUnableToSendEmail,
                            SendEmail_frmCaption,
                            System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Error);
                        // When sending fails, both the attachment record and its binary data are
                        // removed, so the failed export leaves no attachment.
                        new CoAttachmentBO(attachment).Delete(AppSession.Instance.CurrentUser.Values);
                        binaryproxy.DeleteBinaryData(attachmentGuid);
                        return false;
                    }
                }

                if (previousManager != null)
                {
                    contract.Values.Person.Manager = previousManager;
                }

                previousManager = null;
            }
            catch (Exception e)
            {
                AppSession.showErrorMessage(e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates a PDF from the template chosen by parameter, uploads it, and stores it as a
        /// contract attachment. A missing ContractService returns false without a message.
        /// </summary>
        public static async Task<bool> AttachPdf(ContractBO contract, string parameter)
        {
            try
            {
                if (ContractService == null)
                {
                    return false;
                }

                string fileName = ContractService.PrepareExportPdf(
                    contract.Values.Id,
                    contract.Values.State.Id,
                    contract.Values.Type.Id,
                    AppSession.Instance.DataOwnerUser.Roles.Select(r => r.Id).ToList(),
                    parameter, 
                    out var templateName, 
                    out var errors);
                
                if (fileName == null)
                {
                    if (errors.Count > 0)
                    {
                        foreach (var e in errors)
                        {
                            var message =
                                Strings.ResourceManager.GetString(e.Key)
                                ?? e.Key;
                            var parameters = e.Value.ToArray();
                            AppMessageBox.Show(
                                string.Format(message, parameters),
                                SendEmail_frmCaption,
                                System.Windows.Forms.MessageBoxButtons.OK,
                                System.Windows.Forms.MessageBoxIcon.Error);
                        }

                    }

                    return false;
                }

                var binaryproxy = new BinaryDataServices();
                var attachmentGuid = Guid.NewGuid();
                // The template name is passed with the upload, and it is also used as the
                // attachment name, falling back to the file name when null.
                if (!binaryproxy.UploadBinaryData(attachmentGuid, fileName, templateName))
                {
                    AppMessageBox.Show(
                        string.Format(ErrUploadingFileFailed, fileName),
                        SendEmail_frmCaption,
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Error);
                    return false;
                }

                var attachment = new CoAttachmentVO()
                {
                    BinaryDataId = attachmentGuid,
                    Contract = contract.Values,
                    Name = templateName ?? Path.GetFileName(fileName)
                };
                new CoAttachmentBO(attachment).Save(AppSession.Instance.CurrentUser.Values);

                // delete
                try
                {
                    // A file that cannot be deleted is only logged, since the attachment is
                    // already stored.
                    File.Delete(fileName);
                }
                catch (IOException e)
                {
                    Log.Warning(e, "Failed to delete attachment file '{filename}'", fileName);
                }
            }
            catch (Exception e)
            {
                AppSession.showErrorMessage(e);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Deletes every contract attachment whose name matches the regular expression, removing
        /// its binary data and then its record.
        /// </summary>
        public static async Task<bool> DeleteAttachment(ContractBO contr, string parameters)
        {
            try
            {
                var attachments = CoAttachmentBO.ListForContract(contr.Values);
                string RegexPattern = parameters;

                // IsMatch finds the pattern anywhere in the name unless it is anchored. For
                // example, "pdf" matches "Export.pdf", while "^Ex.*\.pdf$" needs the whole name to
                // fit; no pattern matches every attachment.
                Regex regex = string.IsNullOrEmpty(RegexPattern) ? null : new Regex(RegexPattern);
                
                foreach (var attachment in attachments.Where(attachment => regex == null || regex.IsMatch(attachment.Name)))
                {
                    Log.Information("Deleting Attachment Id:'{attachmentId}' Contract Id:'{contractId}' Name:'{attachmentName}' as it matches regex:'{regexTemplate}'", attachment.Id, contr.Values.Id, attachment.Name, RegexPattern);

                    // Binary data is deleted before the record. If that delete throws, the record
                    // stays and the remaining attachments are not processed.
                    var binaryproxy = new BinaryDataServices();
                    await binaryproxy.DeleteBinaryDataAsync(attachment.BinaryDataId);
                    CoAttachmentBO.DeleteAttachment(attachment, AppSession.Instance.CurrentUser.Values);
                }
                return true;
            }
            catch (Exception e)
            {
                AppSession.showErrorMessage(e);
                return false;
            }
        }

        /// <summary>
        /// Copies each custom field whose write-through type key is "DF", in any letter case, into
        /// the dynamic field with the same key for the contract's supplier.
        /// </summary>
        public static async Task<bool> WriteDF(ContractBO contr, string parameters)
        {
            try
            {
                var conNr = contr.Values.BeSupplier.Id;
                // ToList takes a snapshot of the matching fields before any value is saved.
                foreach (var cf in contr.CustomFields.Where(f => f.COField.WriteThroughType != null).ToList())
                {
                    var x = global::welvolor.dalnetix.Core.Objects.Finance.Contract.StaticLists.CoWriteThroughTypeSL.Instance.getItemById(cf.COField.WriteThroughType.Id);
                    if (x != null && "DF".Equals(x.TypeKey, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Fields without a dynamic field item of the same key are skipped
                        // silently.
                        var df = DynFldItemBO.findByKey(cf.COField.Key);
                        if (df != null)
                        {
                            DynFldItemBO.saveValue(conNr, df.Id, cf.Value, AppSession.Instance.CurrentUser.Values, true);
                        }
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                AppSession.showErrorMessage(e);
                return false;
            }
        }

        /// <summary>
        /// Sends a SYTEVIA e-mail built from the named template, to the contract person or, with
        /// sendEmailToAgent, to the agent. A missing template name is a configuration error and
        /// stops the shift.
        /// </summary>
        public static async Task<bool> SyteviaEmail(ContractBO contract, string emailTemplateName, bool sendEmailToAgent = false)
        {
            try
            {
                if (emailTemplateName == null)
                {
                    AppMessageBox.Show(
                        string.Format(
                            Strings.ResourceManager.GetString("ErrEmailTemplateNameMustBeProvidedForTheShiftStateAction"),
                            sendEmailToAgent ? "SYTEVIA_EMAIL_AGENT" : "SYTEVIA_EMAIL"),
                        SendEmail_frmCaption,
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Error);
                    return false;
                }

                var mailModuleSetting = 
                    AppSession.Instance.GetModuleSetting<SyteviaModuleSetting>();

                var errors = new Dictionary<string, List<string>>();
                PrintTemplateDto template;
                string destinationMail;

                // Both prepare calls return false on failure. The person variant also needs the
                // contract person's id, and the agent variant does not.
                if (!(sendEmailToAgent
                    ? SyteviaContractService.PrepareSyteviaEmailAgent(contract.Values.Id, emailTemplateName, out template, out destinationMail, out errors)
                    : SyteviaContractService.PrepareSyteviaEmail(contract.Values.Id, contract.Values.Person.Id, emailTemplateName, out template, out destinationMail, out errors)))
                {
                    if (errors.Count > 0)
                    {
                        foreach (var e in errors)
                        {
                            var message =
                                Strings.ResourceManager.GetString(e.Key)
                                ?? e.Key;
                            var parameters = e.Value.ToArray();
                            AppMessageBox.Show(
                                string.Format(message, parameters),
                                SendEmail_frmCaption,
                                System.Windows.Forms.MessageBoxButtons.OK,
                                System.Windows.Forms.MessageBoxIcon.Error);
                        }

                    }

                    return false;
                }

                // As in SyteviaExport, the manager is cleared so no copy goes to the manager, and
                // test sessions use the test addresses.
                BERelationREPMANAGERVO previousManager = null;
                if (contract.Values.Person?.Manager != null)
                {
                    previousManager = contract.Values.Person.Manager;
                    //Do not send copy to manager
                    contract.Values.Person.Manager = null;
                }

                var ccList = new List<string>(mailModuleSetting.Bcc);
                if (AppSession.Instance.IsTest)
                {
                    destinationMail = string.Join(",", mailModuleSetting.TestSendTo);
                    ccList = mailModuleSetting.TestBcc;
                }

                // Sent with an empty attachment list, so only the rendered template body is
                // mailed.
                if (!await EmailSender.SendEmailRenderFromMS(template,
                    contract.Values.Id,
                    "@contractId",
                    mailModuleSetting.EmailFrom,
                    destinationMail,
                    new List<string> { mailModuleSetting.EmailReplyTo },
                    ccList,
                    new List<Guid>()))
                {
                    AppMessageBox.Show(
                        ErrUnableToSendEmail,
                        SendEmail_frmCaption,
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Error);
                    return false;
                }

                if (previousManager != null)
                {
                    contract.Values.Person.Manager = previousManager;
                }

                previousManager = null;
            }
            catch (Exception e)
            {
                AppSession.showErrorMessage(e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Resolves the service by the name "SYTEVIAContractService" on first use. A null result is
        /// not cached and is looked up again next time.
        /// </summary>
        private static IJOIContractService SyteviaContractService
        {
            get
            {
                return _syteviaContractService ?? (_syteviaContractService = ServiceLocator.Locator.Get<IJOIContractService>("SYTEVIAContractService"));
            }
        }

        /// <summary>
        /// Resolves "ContractService" on first use and caches it. Callers check for null and return
        /// false when it cannot be found.
        /// </summary>
        private static IContractService ContractService
        {
            get
            {
                return _ContractService ?? (_ContractService = ServiceLocator.Locator.Get<IContractService>("ContractService"));
            }
        }

        /// <summary>
        /// Gets the calculation work list and its shared inputs once, then executes every item. A
        /// failed item makes the result false but does not stop the remaining items.
        /// </summary>
        private bool CalculateSYTEVIA(ContractBO contract)
        {
            try
            {
                var success = true;
                SyteviaContractService.Action_SYTEVIA_CALC_get_todo(
                    out var todos,
                    out var coFieldValue,
                    out var dramerexTypeDto,
                    out var commissionAndState,
                    contract.Values.Id);
                foreach (var todo in todos)
                {
                    var result = SyteviaContractService.Action_SYTEVIA_CALC_execute(todo, coFieldValue, dramerexTypeDto, commissionAndState, contract.Values.Id);
                    if (!result)
                    {
                        success = false;
                    }
                }
                return success;
            }
            catch (Exception e)
            {
                AppSession.showErrorMessage(e);
                return false;
            }
        }


        /// <summary>
        /// Runs the commission action for the contract. The service's boolean result decides
        /// whether the shift continues.
        /// </summary>
        public static bool SyteviaInputCommission(ContractBO contract)
        {
            try
            {
                return SyteviaContractService.Action_SYTEVIA_PROVIZE(contract.Values.Id);
            }
            catch (Exception e)
            {
                AppSession.showErrorMessage(e);
                return false;
            }
        }

        /// <summary>
        /// Same pattern as CalculateSYTEVIA: every netto item is executed, and any single failure
        /// makes the overall result false.
        /// </summary>
        public static bool SyteviaNettoCalc(ContractBO contract)
        {
            
            try
            {
                var success = true;

                SyteviaContractService.Action_SYTEVIA_NETTO_CALC_get_Todo(
                    out var nettos,
                    out var dramerexTypeDto,
                    contract.Values.Id);

                foreach (var netto in nettos)
                {
                    var result = SyteviaContractService.Action_SYTEVIA_NETTO_CALC_execute(netto, dramerexTypeDto, contract.Values.Id);
                    if (!result)
                    {
                        success = false;
                    }
                }

                return success;
            }
            catch (Exception e)
            {
                // An exception is shown twice, first as a plain box captioned "Netto Calc" and
                // then through the session error display.
                AppMessageBox.Show(e.Message, "Netto Calc");
                AppSession.showErrorMessage(e);
                return false;
            }
        }

        /// <summary>
        /// Runs the licence fee action and shows its messages when it fails with messages. Only an
        /// exception makes this method return false.
        /// </summary>
        public static bool SyteviaLicenceFee(ContractBO contract)
        {
            try
            {
                var outMessages = new Dictionary<string, List<String>>();
                if (!(SyteviaContractService.Action_SYTEVIA_LICENCE_FEE(contract.Values.Id, out outMessages)) && outMessages.Count > 0)
                {
                    string stringToShow = "";
                    foreach (var m in outMessages)
                    {
                        var message =
                            Strings.ResourceManager.GetString(m.Key)
                            ?? m.Key;
                        var parameters = m.Value.ToArray();
                        // Each message key is resolved as a resource string or used as text,
                        // formatted with its values, and joined into one box with one line per
                        // message.
                        stringToShow += string.Format(message, parameters) + Environment.NewLine;
                    }
                    AppMessageBox.Show(stringToShow, Error_frmCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception e)
            {
                AppSession.showErrorMessage(e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Moves the supplier to the district named by a contract field. The parameter is the key
        /// of that field, and success means the server's address reports that district.
        /// </summary>
        public static async Task<bool> ChangeDistrict(ContractBO contract, string newDistrictNameContractFieldKey)
        {
            try
            {
                if (ContractService == null)
                {
                    return false;
                }

                // Reads the district name from CustomFields, which ChangeStatus has replaced with
                // the groupbox fields just before. An empty or missing value is shown as a
                // configuration problem.
                var newDistrictName = contract.CustomFields.FirstOrDefault(v => v.COField.Key == newDistrictNameContractFieldKey)?.Value;
                if (string.IsNullOrEmpty(newDistrictName))
                {
                    AppMessageBox.Show(
                        "Invalid/empty geounit contract field '" + newDistrictNameContractFieldKey + "', check configuration.",
                        SendEmail_frmCaption,
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Error);

                    return false;
                }

                // CreateProxy may ask the user to go online several times. A null result stops the
                // action without a further message.
                var proxy = await CreateProxy();               
                if (proxy == null)
                {
                    return false;
                }

                var query = new ChangeDistrictQuery
                {
                    SupplierId = contract.Values.BeSupplier.Id,
                    NewGeoUnitName = newDistrictName
                };
           
                var res = proxy.CallRestService<AddressDto>("Contact/ChangeDistrict", query);
                // Success only when the returned address's geo unit name equals the requested name
                // exactly. A null response or a different name gives false.
                return (res?.GeoUnit?.Name == newDistrictName);
            }
            catch (Exception e)
            {
                AppSession.showErrorMessage(e);
                return false;
            }
        }

        /// <summary>
        /// Runs the form calculation action on the contract's form and copies the calculated values
        /// into CustomFields. Returns null on success or the joined messages on failure, and saves
        /// nothing itself.
        /// </summary>
        public static async Task<string> Calc(ContractBO contract)
        {
            var form = ContractToFormConverter.Convert(contract);
            // The action is resolved by the name "FORMS_CALC" and executed on a process wrapping
            // the form, whose values are read back afterwards.
            var tmp = await ServiceLocator.Locator.Get<IAction>("FORMS_CALC").ExecuteAsync(
                new FormProcess
                {
                    Form = form
                });
            if (tmp.State != ResultState.OK)
            {
                return string.Join(Environment.NewLine, tmp.Messages);
            }
            foreach (var dto in form.Values)
            {
                // Values are matched by field definition id. A missing field gets a new value
                // object tied to the contract's type and id, and it is added to CustomFields.
                var coFieldVal = contract.CustomFields.FirstOrDefault(f => f.COField.Id == dto.Id);
                if (coFieldVal == null)
                {
                    coFieldVal = new CoFieldValueVO
                    {
                        COField = new CoFieldVO(dto.Id),
                        IdCoType = contract.Values.Type.Id,
                        IdContract = contract.Values.Id
                    };
                    contract.CustomFields.Add(coFieldVal);
                }
                if (coFieldVal.Value != dto.Value)
                {
                    // Value and Label both take the calculated value, and SetDirty marks only
                    // fields that actually changed.
                    coFieldVal.Value = coFieldVal.Label = dto.Value;
                    coFieldVal.SetDirty();
                }
            }

            return null;
        }

        /// <summary>
        /// Sends the contract's e-mail and marketing agreement field values to the Mailkit user
        /// update. Both fields must be present and non-empty.
        /// </summary>
        public static async ValueTask<bool> MailkitNotify(ContractBO contract)
        {
            try
            {
                var covalueEmail = contract.CustomFields.FirstOrDefault(v => v.COField.Key == "CF_EMAIL");
                var covalueOOU = contract.CustomFields.FirstOrDefault(v => v.COField.Key == "CF_MARKETING");

                if (covalueEmail == null || covalueOOU == null || string.IsNullOrEmpty(covalueEmail.Value) || string.IsNullOrEmpty(covalueOOU.Value))
                {
                    AppMessageBox.Show(
                        mailkit_empty,
                        capError,
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Error);
                    return false;
                }
                
                // Without a proxy the user is told the action needs a connection, and the shift
                // stops.
                var proxy = await CreateProxy();
                if (proxy == null)
                {
                    AppMessageBox.Show(
                        mailkit_offline,
                        capError,
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Error);
                    return false;
                }

                var command = new EditUserQuery()
                {
                    AgreementValue = covalueOOU.Value,
                    UserEmail = covalueEmail.Value,
                };

                // A response whose Succeeded is false shows the server's message after the Mailkit
                // error text.
                var res = proxy.CallRestService<EditUserResultDto>("Mailkit/EditUserInMailkit", command);
                if (!res.Succeeded)
                {
                    AppMessageBox.Show(
                        mailkit_error + res.Message,
                        capError,
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Error);
                    return false;
                }

                return true;
            }
            catch (Exception e)
            {
                AppSession.showErrorMessage(e);
                return false;
            }
        }

        /// <summary>
        /// Asks the server to evaluate an expression for one field and stores the returned value
        /// locally when it differs.
        /// </summary>
        public static async ValueTask<bool> SetFieldOnline(ContractBO contract, string parameters)
        {
            try
            {
                string FieldKey = "";
                string Expression = "";
                if (!string.IsNullOrEmpty(parameters))
                {
                    // Splits at the first '=' only and drops empty parts. For example, "CF_A=1+2"
                    // gives key "CF_A" and expression "1+2", and "CF_A=b==c" keeps "b==c". "CF_A="
                    // or "=x" leaves both empty.
                    string[] FieldAndExpression = parameters.Split(new[] {'='}, 2, StringSplitOptions.RemoveEmptyEntries);
                    if (FieldAndExpression.Length == 2)
                    {
                        FieldKey = FieldAndExpression[0];
                        Expression = FieldAndExpression[1];
                    }
                }

                var formDto = ContractToFormConverter.Convert(contract);
                var proxy = await CreateProxy();
                if (proxy == null)
                {
                    return false;
                }

                var result = proxy.CallRestService<ActionResult>("eform/SetField",
                    new SetFieldActionCommand {Form = formDto, FieldKey = FieldKey, Expression = Expression});

                if (result.State == ResultState.Failed)
                {
                    AppMessageBox.Show(
                        string.Format(global::Dalnetix.Resources.SR.Messages.errSetFieldAction_ExpressionCalculationFailed, Expression, FieldKey),
                        Strings.Problem_lblCaption,
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Error);
                    return false;
                }

                // A null ResultObject means there is nothing to store. Otherwise the single
                // returned field is refilled or created by key and saved, as in the signing
                // action.
                if (result.ResultObject != null)
                {
                    var retDto =
                        JsonConvert.DeserializeObject<FormFieldValueDto>(result.ResultObject.ToString());
                        var coFieldVal = contract.CustomFields.FirstOrDefault(v => retDto.Key == v.COField.Key);
                        if (coFieldVal == null || retDto.Value != coFieldVal.Value)
                        {
                            if (coFieldVal != null)
                            {
                                coFieldVal.populateFromDto(retDto, formDto);
                            }
                            else
                            {
                                coFieldVal = ContractExt.CreateVO(retDto, formDto);
                                contract.CustomFields.Add(coFieldVal);
                            }

                            CoFieldBO.SyncSaveValue(coFieldVal);
                        }
                   
                }

                return true;
            }
            catch (Exception e)
            {
                AppSession.showErrorMessage(e);
                AppMessageBox.Show(
                    ErrOnlineSetFieldCallFailed,
                    capError,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
                return false;
            }
        }

        /// <summary>
        /// Runs image signing with the server. While the server reports Pending, the user picks an
        /// attachment to sign, and the signed attachment and the deletions are stored when it
        /// finishes.
        /// </summary>
        public static async ValueTask<bool> SignByImage(ContractBO contract, StateShiftVO shift, string parameters)
        {
            try
            {
                var proxy = await MobileProxy.Create();
                if (proxy == null)
                {
                    Log.Warning("Failed to create proxy to call to eform failed");
                    AppMessageBox.Show(syncAuthorizationFailed, capError, MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

                var formDto = ContractToFormConverter.Convert(contract, true);
                var command = new SignByImageActionCommand()
                {
                    Form = formDto,
                    ActionId = shift.Id.ToString(),
                };

                ActionResult actionResult = new();
                actionResult.State = ResultState.Pending;
                while (actionResult.State == ResultState.Pending)
                {
                    // Unlike the signing action this uses the synchronous call inside the async
                    // method, so the calling thread waits for each server answer.
                    actionResult = proxy.CallRestService<ActionResult>("eform/SignByImage", command);

                    if (actionResult.State == ResultState.Failed)
                    {
                        AppMessageBox.Show(string.Format(ErrSignByImageCallFailed, actionResult.Messages?.Aggregate(string.Empty, (current, message) => current + message + ";")), Strings.Problem_lblCaption,
                            System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Error);

                        return false;
                    }

                    if (actionResult.State == ResultState.Pending)
                    {
                        var action = JsonConvert.DeserializeObject<UserAction>(actionResult.ResultObject.ToString());
                        var key = action.Key;
                         
                        if (action == null || !action.Data.TryGetValue("Attachments", out var attachments) && attachments is List<SelectListItemWithValidDto>)
                        {
                            break;
                        }

                        var m = new ComboBoxViewModel();
                        // Attachment choices arrive as a JSON array of Value and Text items,
                        // turned into the picker's options.
                        m.Options = ((JArray)attachments).ToDictionary(x => (object)x["Value"], y => (string)y["Text"]);
                        m.Title = capPickAttachment;
                        m.DisplayDialog();
                        if (m.DialogListener.DialogResult == DialogResult.OK)
                        {
                            var param =
                                (Dictionary<string, object>)m.DialogListener.Parameters[0];
                            if (param != null && param.TryGetValue("Value", out var value) && value != null)
                            {
                                // The chosen Value is sent as a Guid on the next pass. Cancelling
                                // the picker stops the action.
                                command.SelectedAttachmentId = value is string ? new Guid((string)value) : new Guid(value.ToString());
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }

                    if (actionResult.State == ResultState.OK)
                    {
                        var retDto = JsonConvert.DeserializeObject<FormDto>(actionResult.ResultObject.ToString());
                        // Only attachments whose file name contains "(s)" are stored as new local
                        // attachments.
                        foreach (var attachment in retDto.Attachments.Where(x => x.FileName.Contains("(s)")).Select(x => ContractExt.CreateVO(x, retDto)).ToList())
                        {
                            BaseBO<CoAttachmentVO, CoAttachmentDO>.SyncSave(attachment);
                        }

                        // Attachments the server reports as deleted are stored with the flag "D".
                        foreach (var attachment in retDto.Attachments.Where(x => x.Status == AttachmentStatus.Deleted).Select(x => ContractExt.CreateVO(x, retDto)).ToList())
                        {
                            attachment.Flag = "D";
                            BaseBO<CoAttachmentVO, CoAttachmentDO>.SyncSave(attachment);
                        }

                        // This is the only success exit. Leaving the loop by the break above ends
                        // in the false return below.
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                AppMessageBox.Show(string.Format(ErrSignByImageCallFailed, e.Message), capError, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return false;
        }

        /// <summary>
        /// Asks the server to clone the contract, then stores the returned clone and its
        /// attachments locally as a new contract.
        /// </summary>
        public static async ValueTask<bool> CloneOnline(ContractBO contract, string parameters)
        {
            try
            {
                var formDto = ContractToFormConverter.Convert(contract);
                var proxy = await CreateProxy();
                if (proxy == null)
                {
                    return false;
                }

                // The clone request reuses SetFieldActionCommand with only the form set.
                var result = proxy.CallRestService<ActionResult>("eform/CloneContract",
                    new SetFieldActionCommand {Form = formDto});

                if (result.State == ResultState.Failed)
                {
                    var message = result.Messages?.Aggregate(
                        string.Empty,
                        (current, message) => current + message + ";");

                    AppMessageBox.Show(
                        string.Format(ErrOnlineCloneContractCallFailed, message),
                        Strings.Problem_lblCaption,
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Error);

                    return false;
                }

                var clonedFormDto = JsonConvert.DeserializeObject<FormDto>(result.ResultObject.ToString());

                var attachments = new List<CoAttachmentVO>();

                // The converter builds a contract business object from the returned form and hands
                // back its attachments through the out parameter.
                var localClonedContract = ContractToFormConverter.Convert(clonedFormDto, out attachments);

                // The contract and every custom field are marked dirty so saveSync writes all of
                // them for the clone.
                localClonedContract.Values.SetDirty();

                localClonedContract.CustomFields.ForEach(cf => cf.SetDirty());
                localClonedContract.saveSync();

                // Attachments are saved after the contract, which they reference.
                foreach (var att in attachments)
                {
                    BaseBO<CoAttachmentVO, CoAttachmentDO>.SyncSave(att);
                }

                return true;
            }
            catch (Exception e)
            {
                AppMessageBox.Show(string.Format(ErrOnlineCloneContractCallFailed, e.Message), capError, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return false;
        }

        /// <summary>
        /// Keeps trying to create a proxy until one is made. A null proxy gives up at once
        /// without asking. An authentication failure gives up at once, and any other error asks the
        /// user to go online, where Cancel gives up.
        /// </summary>
        private static async Task<MobileProxy> CreateProxy()
        {
            while (true)
            {
                try
                {
                    var proxy = await MobileProxy.Create();
                    if (proxy == null)
                    {
                        Log.Warning("Failed to create proxy");
                        return null;
                    }

                    return proxy;
                }
                catch (AuthenticationException)
                {
                    return null;
                }
                catch (Exception)
                {
                    // OK on this prompt goes round the loop and tries to create a proxy again.
                    if (StyledMessageBoxFRM.Show(
                                                    GetOnline_frmCaption,
                                                    txtGetOnline,
                                                    StyledMessageBoxFRM.StyledMessageBoxButton.OkCancel,
                                                    StyledMessageBoxFRM.StyledMessageBoxImage.Exclamation) ==
                                                    DialogResult.Cancel)
                    {
                        return null;
                    }
                }
            }
        }

        /// <summary>
        /// Collects placeholder values for the contract from the database queries configured for
        /// all Contract templates. Without a "Contract" entry the list is empty.
        /// </summary>
        private static List<PlaceholderValueWithReplace> LoadPlaceholdersFromPrintTemplateSettings(
            ContractBO local)
        {
            var queriesForTemplates = new List<PrintTemplateSettingDto.DatabaseQuery>();
            if (AppSession.Instance.PrintTemplateSettingsProvider.Settings.TemplatesToQueryAssignment.ContainsKey("Contract"))
            {
                // Keeps only queries assigned to all templates, with no template id, that return
                // placeholder values.
                queriesForTemplates = AppSession.Instance.PrintTemplateSettingsProvider
                    .Settings.TemplatesToQueryAssignment["Contract"]
                    .Where(i => i.TemplateAssignmentKind == PrintTemplateSettingDto.TemplateAssignmentKind.DatabaseQueryForAllTemplates &&
                                i.TemplateId == null &&
                                i.DatabaseQuery.DatabaseQueryReturnValue == PrintTemplateSettingDto.DatabaseQueryReturnValue.PlaceholderValues)
                    .OrderBy(i => !i.TemplateId.HasValue)
                    .Select(i => i.DatabaseQuery)
                    .ToList();
            }

            // Every query gets the contract id as a Guid parameter named "@contractId".
            var parameters = new Dictionary<string, Tuple<Type, object>>
            {
                { "@contractId", new (typeof(Guid), local.Values.Id) }
            };
            var result = new List<PlaceholderValueWithReplace>();
            // Results from all queries are appended in query order, and duplicate placeholders are
            // kept.
            foreach (var query in queriesForTemplates)
            {
                List<PlaceholderValueWithReplace> temp =
                    AppSession.Instance.SQLRunnerDao.ToList<PlaceholderValueWithReplace>(query.Sql, parameters).ToList();
                result.AddRange(temp);
            }

            return result;
        }

        #endregion

    }

}
