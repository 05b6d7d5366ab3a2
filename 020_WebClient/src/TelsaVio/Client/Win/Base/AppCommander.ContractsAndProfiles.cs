/*
 * Opens the finance, contract, activity planning, export, sales data, profile, update request and
 * territory management screens, each from an untyped object array of arguments. The WinForms
 * handlers share one pattern. They call pdispDefault(true) on entry and pdispDefault(false) in a
 * finally block. They pick flags, a DialogToken and value objects out of the array by runtime type
 * or by position. Then they either show a form modally and pass the DialogResult and an optional
 * payload to GuiRequestor.Instance.NotifyDialogCompleted with the token, or hand a non-modal form
 * to ShowDocument. Exceptions are passed to AppSession.showErrorMessage, and generic helpers at
 * the end open any AppBaseForm or WPF view.
 */
using TelsaVio.Client.Win.App.Forms;
using TelsaVio.Client.Win.App.Forms.Finance.Contract;
using TelsaVio.Client.Win.App.Forms.Finance.ExpenseDiary;
using TelsaVio.Client.Win.App.Forms.Profiles;
using TelsaVio.Client.Win.App.Forms.Requests;
using TelsaVio.Client.Win.App.Forms.Search;
using TelsaVio.Client.Win.Base.Services;
using static TelsaVio.Client.Win.Base.Services.GuiRequestor;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;
using ReactiveUI;
using Serilog;
using Splat;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TelsaVio.Client.Win.Base
{
    public partial class AppCommander
    {
        /* Finance */
        [SuppressMessage("Code Quality", "S1144:Unused private types or members should be removed", Justification = "Referenced through command binding")]
        private void fdispFinance_ExpenseDiary_EntryFRM(object[] pParams)
        {
            // The whole body sits in try/finally, so the closing pdispDefault(false) runs on every
            // exit, including exceptions.
            try
            {
                pdispDefault(true);

                bool showAsDialog = false;
                TelsaVio.Client.Win.Base.Services.GuiRequestor.DialogToken dlgToken = null;

                // Arguments are read only when the first one is a bool. For example, {true, token}
                // opens a modal dialog and reports to that token, while {token, true} skips the
                // scan and opens a document.
                if (pParams != null && pParams.Length > 0 && pParams[0].GetType().Equals(typeof(bool)))
                {
                    // Each bool overwrites the previous one, so in {true, false} the last value
                    // wins and the form opens as a document.
                    foreach (var p in pParams)
                    {
                        if (p.GetType().Equals(typeof(bool)))
                        {
                            showAsDialog = (bool)p;
                        }
                        if (p.GetType().Equals(typeof(TelsaVio.Client.Win.Base.Services.GuiRequestor.DialogToken)))
                        {
                            dlgToken = (TelsaVio.Client.Win.Base.Services.GuiRequestor.DialogToken)p;
                        }
                    }
                }

                EntryFRM frm = new EntryFRM();

                if (showAsDialog)
                {
                    // ShowDialog blocks until the user closes the form, so pdispDefault(false) is
                    // called first to take effect while the dialog is open. The finally block
                    // calls it again afterwards.
                    pdispDefault(false);
                    DialogResult dResult = frm.ShowDialog();
                    frm.Dispose();
                    // The token is passed through as found, so it is null when the caller supplied
                    // none. The null third argument means this dialog returns no payload.
                    TelsaVio.Client.Win.Base.Services.GuiRequestor.Instance.NotifyDialogCompleted(dResult, dlgToken, null);
                }
                else
                {
                    // On the document path NotifyDialogCompleted is never called, so any token
                    // that was passed is not used.
                    ShowDocument(frm, null);
                }
            }
            catch (Exception ex)
            {
                TelsaVio.Client.Win.Base.Services.AppSession.showErrorMessage(ex);
            }
            finally
            {
                pdispDefault(false);
            }
        }

        /* CONTRACTS*/
        /* Finance */
        [SuppressMessage("Code Quality", "S1144:Unused private types or members should be removed", Justification = "Referenced through command binding")]
        private void fdispFinance_Contract_ContractListFRM(object[] pParams)
        {
            try
            {
                pdispDefault(true);

                bool ShowAsDialog = false;
                TelsaVio.Client.Win.Base.Services.GuiRequestor.DialogToken dlgToken = null;
                IValueObject vObject = null;

                // Flags and the token are read only when the first argument is a bool. The value
                // object is searched for in every position, so {someVO} still opens a document
                // initialized with that object.
                if (pParams != null && pParams.Length > 0)
                {
                    if (pParams[0].GetType().Equals(typeof(bool)))
                    {
                        foreach (var p in pParams)
                        {
                            // A null entry is skipped here, so {true, null, token} still finds the
                            // token.
                            if (p != null)
                            {
                                if (p.GetType().Equals(typeof(bool)))
                                {
                                    ShowAsDialog = (bool)p;
                                }
                                else if (p.GetType().Equals(typeof(TelsaVio.Client.Win.Base.Services.GuiRequestor.DialogToken)))
                                {
                                    dlgToken = (TelsaVio.Client.Win.Base.Services.GuiRequestor.DialogToken)p;
                                }
                            }
                        }
                    }

                    // If several IValueObject arguments are present, the last one wins.
                    foreach (var p in pParams)
                    {
                        if (p != null)
                        {
                            if (p is IValueObject vo)
                            {
                                vObject = vo;
                            }
                        }
                    }
                }

                ContractListModule frm = new ContractListModule();

                // Without a value object the list module keeps its default state from the
                // constructor.
                if (vObject != null)
                {
                    frm.Initialize(vObject);
                }

                if (ShowAsDialog)
                {
                    pdispDefault(false);
                    // This overload of ShowDialog takes two arguments; the DialogResult it returns
                    // is forwarded to the token below.
                    DialogResult dResult = frm.ShowDialog(null, false);
                    frm.Dispose();
                    TelsaVio.Client.Win.Base.Services.GuiRequestor.Instance.NotifyDialogCompleted(dResult, dlgToken, null);
                }
                else
                {
                    ShowDocument(frm, null);
                }
            }
            catch (Exception ex)
            {
                TelsaVio.Client.Win.Base.Services.AppSession.showErrorMessage(ex);
            }
            finally
            {
                pdispDefault(false);
            }
        }

        /* Finance */

        [SuppressMessage("Code Quality", "S1144:Unused private types or members should be removed", Justification = "Referenced through command binding")]
        private async Task fdispFinance_Contract_ContractFRM(object[] pParams)
        {
            // The method is async, and the try block also covers the awaited server check. An
            // exception raised after the await is still reported through showErrorMessage, and
            // pdispDefault(false) still runs.
            try
            {
                pdispDefault(true);

                // The defaults below hold for any option the caller does not supply: flags false,
                // references null and descriptions empty.
                bool ShowAsDialog = false;

                bool Clone = false;
                ContractVO clonnedContract = null;
                welvolor.dalnetix.Core.Values.StateMachine.StateShiftVO stateShift = null;
                bool CloneByRights = false;

                TelsaVio.Client.Win.Base.Services.GuiRequestor.DialogToken dlgToken = null;
                IValueObject targetValueObj = null;
                ContractVO pContractVO = null;

                // Create from type
                CoTypeVO cotype = null;
                ProductVO product = null;
                string description_0 = string.Empty;
                string description_1 = string.Empty;
                string description_2 = string.Empty;
                ContractVO parentContract = null;

                // Value objects are matched by exact type through GetType().Equals, so a subclass
                // of ContractVO, CoTypeVO or ProductVO is not recognized. PersonVO and
                // InstitutionVO are tested with "is", so their subclasses do match.
                if (pParams != null && pParams.Length > 0)
                {
                    foreach (var p in pParams)
                    {
                        if (p != null)
                        {
                            // A person or institution marks the request as a new contract for that
                            // party. When several are passed, the last one is used.
                            if (p is PersonVO || p is InstitutionVO)
                            {
                                targetValueObj = (IValueObject)p;
                            }
                            else if (p.GetType().Equals(typeof(TelsaVio.Client.Win.Base.Services.GuiRequestor.DialogToken)))
                            {
                                dlgToken = (TelsaVio.Client.Win.Base.Services.GuiRequestor.DialogToken)p;
                            }
                            else if (p.GetType().Equals(typeof(ContractVO)))
                            {
                                pContractVO = p as ContractVO;
                            }
                            else if (p.GetType().Equals(typeof(welvolor.dalnetix.Core.Values.StateMachine.StateShiftVO)))
                            {
                                stateShift = p as welvolor.dalnetix.Core.Values.StateMachine.StateShiftVO;
                            }
                            else if (p.GetType().Equals(typeof(CoTypeVO)))
                            {
                                cotype = p as CoTypeVO;
                            }
                            else if (p.GetType().Equals(typeof(ProductVO)))
                            {
                                product = p as ProductVO;
                            }
                            // Options without a dedicated type arrive in a Dictionary keyed by
                            // name. Each value is cast directly, so a wrongly typed entry throws
                            // InvalidCastException, which the outer catch reports.
                            if (p is Dictionary<string, object> pdict)
                            {
                                // A missing key leaves the default in place. For example,
                                // {"Clone": true} without "ShowAsDialog" opens a cloned contract
                                // as a document.
                                if (pdict.ContainsKey("ShowAsDialog"))
                                {
                                    ShowAsDialog = (bool)pdict["ShowAsDialog"];
                                }

                                if (pdict.ContainsKey("Clone"))
                                {
                                    Clone = (bool)pdict["Clone"];
                                }

                                if (pdict.ContainsKey("ClonnedContract"))
                                {
                                    clonnedContract = (ContractVO)pdict["ClonnedContract"];
                                }

                                if (pdict.ContainsKey("CloneByRights"))
                                {
                                    CloneByRights = (bool)pdict["CloneByRights"];
                                }

                                if (pdict.ContainsKey("Description_0"))
                                {
                                    description_0 = (string)pdict["Description_0"];
                                }

                                if (pdict.ContainsKey("Description_1"))
                                {
                                    description_1 = (string)pdict["Description_1"];
                                }

                                if (pdict.ContainsKey("Description_2"))
                                {
                                    description_2 = (string)pdict["Description_2"];
                                }

                                if (pdict.ContainsKey("ParentContract"))
                                {
                                    parentContract = (ContractVO)pdict["ParentContract"];
                                }
                            }
                        }
                    }
                }

                // The party check decides which constructor runs. When a person or institution was
                // passed, pContractVO and the Clone, ClonnedContract and CloneByRights options are
                // ignored even if they were supplied.
                ContractFRM frm;
                // new contract
                if (targetValueObj != null)
                {
                    // The new-contract path takes the state shift, contract type, product, three
                    // descriptions and parent contract, then is bound to the party through
                    // InitializeForm.
                    frm = new ContractFRM(null, stateShift, cotype, product, description_0, description_1, description_2, parentContract);
                    frm.InitializeForm(targetValueObj);
                }
                else
                {
                    // The existing-contract path gets pContractVO, which is null when none was
                    // passed, together with the clone options. The two nulls fill the contract
                    // type and product slots that the other constructor takes from arguments.
                    frm = new ContractFRM(pContractVO, Clone, clonnedContract, stateShift, CloneByRights, null, null, description_0, description_1, description_2, parentContract);
                }

                // When CheckActualOnServer returns false, the method returns before the form is
                // shown and NotifyDialogCompleted is not called for the token. The finally block
                // still runs pdispDefault(false).
                if (! await frm.CheckActualOnServer()){
                    return;
                }

                if (ShowAsDialog)
                {
                    pdispDefault(false);
                    DialogResult dResult = frm.ShowDialog();
                    frm.Dispose();
                    // The caller receives a one-element payload holding the form's Contract
                    // property.
                    TelsaVio.Client.Win.Base.Services.GuiRequestor.Instance.NotifyDialogCompleted(dResult, dlgToken, new object[] { frm.Contract });
                }
                else
                {
                    ShowDocument(frm, null);
                }
            }
            catch (Exception ex)
            {
                TelsaVio.Client.Win.Base.Services.AppSession.showErrorMessage(ex);
            }
            finally
            {
                pdispDefault(false);
            }

        }

        /* Activities */
        [SuppressMessage("Code Quality", "S1144:Unused private types or members should be removed", Justification = "Referenced through command binding")]
        private void fdispPlanEventMultiDay(object[] pParams)
        {
            // This handler has no document mode: the planning form always opens as a centered
            // modal dialog.
            try
            {
                pdispDefault(true);

                TelsaVio.Client.Win.App.Forms.Activity.PlanEventMultiDayFRM frm = new TelsaVio.Client.Win.App.Forms.Activity.PlanEventMultiDayFRM();
                DialogResult DlgResult = DialogResult.Cancel;
                DialogToken dlgToken = null;

                if (pParams != null && pParams.Length > 0)
                {
                    foreach (var p in pParams)
                    {
                        if (p != null)
                        {
                            // Types are matched exactly, so only a DialogToken and a ScheduleGUIO
                            // are picked up. Any other argument is ignored.
                            if (p.GetType().Equals(typeof(DialogToken)))
                            {
                                dlgToken = (DialogToken)p;
                            }
                            else if (p.GetType().Equals(typeof(TelsaVio.Client.Win.App.Objects.ScheduleGUIO)))
                            {
                                frm.CurrentSchedule = (TelsaVio.Client.Win.App.Objects.ScheduleGUIO)p;
                            }
                        }
                    }
                }

                // CurrentSchedule must already be set when refreshData runs, which is why the
                // argument scan comes first.
                frm.refreshData();
                frm.StartPosition = FormStartPosition.CenterScreen;
                pdispDefault(false);
                // DlgResult starts as Cancel only as a placeholder; ShowDialog always replaces it
                // before NotifyDialogCompleted is called.
                DlgResult = frm.ShowDialog();
                frm.Dispose();
                TelsaVio.Client.Win.Base.Services.GuiRequestor.Instance.NotifyDialogCompleted(DlgResult, dlgToken, null);
            }
            catch (Exception ex)
            {
                TelsaVio.Client.Win.Base.Services.AppSession.showErrorMessage(ex);
            }
            finally
            {
                pdispDefault(false);
            }
        }

        /// <summary>
        /// Opens the double-visit planning form as a modal dialog for a schedule day and a user.
        /// The rep district list selected in the form is returned to the token's caller.
        /// </summary>
        [SuppressMessage("Code Quality", "S1144:Unused private types or members should be removed", Justification = "Referenced through command binding")]
        private void fdispPlanEventMultiDoubleVisit(object[] pParams)
        {
            try
            {
                pdispDefault(true);

                TelsaVio.Client.Win.App.Forms.Activity.PlanEventMultiDoubleVisitFRM frm = new TelsaVio.Client.Win.App.Forms.Activity.PlanEventMultiDoubleVisitFRM();
                DialogResult DlgResult = DialogResult.Cancel;
                DialogToken dlgToken = null;
                ScheduleDayBO scheduleDay = null;
                UserBO assignedUser = null;

                if (pParams != null && pParams.Length > 0)
                {
                    // Arguments are matched by exact type, and when one type appears twice the
                    // later value wins.
                    foreach (var p in pParams)
                    {
                        if (p.GetType().Equals(typeof(DialogToken)))
                        {
                            dlgToken = (DialogToken)p;
                        }
                        else if (p.GetType().Equals(typeof(ScheduleDayBO)))
                        {
                            scheduleDay = (ScheduleDayBO)p;
                        }
                        else if (p.GetType().Equals(typeof(UserBO)))
                        {
                            assignedUser = (UserBO)p;
                        }
                    }
                }

                // With no token, day or user the form is disposed and nothing is shown.
                if (dlgToken == null && scheduleDay == null && assignedUser == null)
                {
                    // The early exit needs all three to be missing. Any single one, such as a lone
                    // UserBO, is enough to open the dialog with the other two left null.
                    pdispDefault(false);
                    frm.Dispose();
                    return;
                }

                // The form receives the day's Values rather than the ScheduleDayBO itself, or null
                // when no day was given.
                frm.ScheduleDay = scheduleDay == null ? null : scheduleDay.Values;
                frm.DataOwnerUser = assignedUser;
                frm.RefreshData();
                frm.StartPosition = FormStartPosition.CenterScreen;
                pdispDefault(false);
                DlgResult = frm.ShowDialog();
                frm.Dispose();
                // The payload is a one-element array holding the form's RepDistrictList.
                GuiRequestor.Instance.NotifyDialogCompleted(DlgResult, dlgToken, new object[] { frm.RepDistrictList });
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
            finally
            {
                pdispDefault(false);
            }
        }


        /// <summary>
        /// Shows a DataSet in a modal export dialog and returns the DataSet to the token's caller,
        /// but only when the dialog ends with OK.
        /// </summary>
        [SuppressMessage("Code Quality", "S1144:Unused private types or members should be removed", Justification = "Referenced through command binding")]
        private void fdispExportedContractsFRM(object[] pParams)
        {
            try
            {
                pdispDefault(true);

                ExportedContractsFRM frm = new ExportedContractsFRM();
                DialogResult DlgResult = DialogResult.Cancel;
                DialogToken dlgToken = null;

                if (pParams != null && pParams.Length > 0)
                {
                    // The DataSet and the token are checked independently by exact type, so their
                    // order in the array does not matter.
                    foreach (var p in pParams)
                    {
                        if (p.GetType().Equals(typeof(DataSet)))
                        {
                            frm.dSet = (DataSet)p;
                        }
                        if (p.GetType().Equals(typeof(DialogToken)))
                        {
                            dlgToken = (DialogToken)p;
                        }
                    }
                }

                frm.StartPosition = FormStartPosition.CenterScreen;
                pdispDefault(false);
                DlgResult = frm.ShowDialog();

                // The DataSet is read from the form before Dispose. On any result other than OK
                // the payload is {null}.
                DataSet dSet = null;
                if (DlgResult.Equals(DialogResult.OK))
                {
                    dSet = frm.dSet;
                }
                frm.Dispose();
                // The caller therefore tells a confirmed export from a cancelled one by the
                // DialogResult and by whether the first payload element is null.
                TelsaVio.Client.Win.Base.Services.GuiRequestor.Instance.NotifyDialogCompleted(DlgResult, dlgToken, new object[] { dSet });
            }
            catch (Exception ex)
            {
                TelsaVio.Client.Win.Base.Services.AppSession.showErrorMessage(ex);
            }
            finally
            {
                pdispDefault(false);
            }
        }

        /* Sales Data Main */
        [SuppressMessage("Code Quality", "S1144:Unused private types or members should be removed", Justification = "Referenced through command binding")]
        private void fdispSalesDataMain()
        {
            try
            {
                // This handler takes no arguments and always opens a document, never a dialog.
                pdispDefault(true);

                // An already open SalesDataSearchModule is reused, so at most one copy is opened
                // from here. RefreshData runs each time, whether the form was found or newly
                // created.
                SalesDataSearchModule frm = FindDocument(typeof(TelsaVio.Client.Win.App.Forms.Search.SalesDataSearchModule)) as SalesDataSearchModule ?? new SalesDataSearchModule();

                frm.RefreshData();
                ShowDocument(frm, null);
            }
            catch (Exception ex)
            {
                // The SqlException is looked for exactly two levels down the InnerException chain.
                // One wrapped at any other depth is not recognized and goes to the generic error
                // message.
                Microsoft.Data.SqlClient.SqlException sex = ex.InnerException?.InnerException as Microsoft.Data.SqlClient.SqlException;
                // Missing table
                if (sex?.Number == 208)
                {
                    welvolor.dalnetix.Client.Win.Base.Forms.Dialogs.AppMessageBox.Show(LocalizeKey("msgSalesDataDBnotExists", "The Sales Data database does not exist."), LocalizeKey("capError", "Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Log.ForContext<AppCommander>().Error(ex, "Missing sales db");
                    
                }
                else
                {
                    // Every other failure, including one with no inner exception, is shown through
                    // the generic error handler.
                    AppSession.showErrorMessage(ex);
                }
            }
            finally
            {
                pdispDefault(false);
            }
        }

        /// <summary>
        /// Opens the multi-profile editor for an optional value object, either as a modal dialog
        /// reporting to a token or as a reused document.
        /// </summary>
        [SuppressMessage("Code Quality", "S1144:Unused private types or members should be removed", Justification = "Referenced through command binding")]
        private void fdispProfilesMultiEditor(object[] pParams)
        {
            try
            {
                pdispDefault(true);

                bool showAsDialog = false;
                DialogToken dlgToken = null;
                IValueObject valueObject = null;

                // As in the other handlers, arguments are read only when the first one is a bool.
                // The bool, token and value-object checks are separate ifs, so each argument is
                // tested against all three.
                if (pParams != null && pParams.Length > 0 && pParams[0].GetType().Equals(typeof(bool)))
                {
                    foreach (var p in pParams)
                    {
                        if (p.GetType().Equals(typeof(bool)))
                        {
                            showAsDialog = (bool)p;
                        }
                        if (p.GetType().Equals(typeof(DialogToken)))
                        {
                            dlgToken = (DialogToken)p;
                        }
                        if (p is IValueObject valueObject1)
                        {
                            valueObject = valueObject1;
                        }
                    }
                }

                EditMultiFRM frm = null;

                if (showAsDialog)
                {
                    // The dialog path always creates a new editor, so it never blocks on or shares
                    // state with an editor that is already open as a document.
                    frm = new EditMultiFRM();
                    frm.RefreshData(valueObject);

                    pdispDefault(false);
                    DialogResult dResult = frm.ShowDialog();
                    frm.Dispose();
                    TelsaVio.Client.Win.Base.Services.GuiRequestor.Instance.NotifyDialogCompleted(dResult, dlgToken, null);
                }
                else
                {
                    // The document path reuses the first open EditMultiFRM, if any. RefreshData
                    // then reloads it with the new value object, which is null when none was
                    // given.
                    frm = DocumentHost.DocumentsOf<EditMultiFRM>().FirstOrDefault() ?? new EditMultiFRM();
                    frm.RefreshData(valueObject);
                    ShowDocument(frm, null);
                }
            }
            catch (Exception ex)
            {
                TelsaVio.Client.Win.Base.Services.AppSession.showErrorMessage(ex);
            }
            finally
            {
                pdispDefault(false);
            }
        }


        /// <summary>
        /// Opens the profile selector and, in dialog mode, returns the chosen profile, the profile
        /// with its value and the relation text to the token's caller.
        /// </summary>
        [SuppressMessage("Code Quality", "S1144:Unused private types or members should be removed", Justification = "Referenced through command binding")]
        private void fdispProfileSelector(object[] pParams)
        {
            try
            {
                pdispDefault(true);

                bool showAsDialog = false;
                DialogToken dlgToken = null;
                IValueObject valueObject = null;
                bool allowEdit = false;
                bool showRelation = false;
                bool isEdit = false;

                if (pParams != null && pParams.Length > 0 && pParams[0].GetType().Equals(typeof(bool)))
                {
                    // The bools are positional by their order among bools only, because index
                    // counts nothing else. For example, {true, token, false, true} sets
                    // showAsDialog true, allowEdit false and showRelation true, and leaves isEdit
                    // false.
                    int index = 0;
                    foreach (var p in pParams)
                    {
                        if (p.GetType().Equals(typeof(bool)))
                        {
                            if (index == 0)
                            {
                                showAsDialog = (bool)p;
                            }
                            else if (index == 1)
                            {
                                allowEdit = (bool)p;
                            }
                            else if (index == 2)
                            {
                                showRelation = (bool)p;
                            }
                            else if (index == 3)
                            {
                                isEdit = (bool)p;
                            }
                            // Bools after the fourth still advance index but match no branch, so
                            // they are ignored.
                            index++;
                        }
                        else if (p.GetType().Equals(typeof(DialogToken)))
                        {
                            dlgToken = (DialogToken)p;
                        }
                        else if (p is IValueObject valueObject1)
                        {
                            valueObject = valueObject1;
                        }
                    }
                }

                ProfileSelectorFRM frm = new ProfileSelectorFRM();
                // The overrides and ShowRelation are set before RefreshData, so the data is loaded
                // with these settings in place.
                frm.OverrideAllowEdit = allowEdit;
                frm.OverrideEditForEnterCondition = isEdit;
                frm.ShowRelation = showRelation;
                frm.RefreshData(valueObject);

                if (showAsDialog)
                {
                    pdispDefault(false);
                    DialogResult dResult = frm.ShowDialog();
                    DynFldItemVO oDynFldItemVO = null;
                    TelsaVio.Client.Win.Base.Services.ProfilesManager.MultiEditProfileValue multiEditProfileValue = null;
                    string relation = "";
                    // The selection is read only on OK and before Dispose. On any other result the
                    // caller gets {null, null, ""}.
                    if (dResult == DialogResult.OK)
                    {
                        oDynFldItemVO = frm.SelectedProfile;
                        multiEditProfileValue = frm.SelectedProfileWithValue;
                        relation = frm.Relation;
                    }
                    frm.Dispose();
                    // The payload order is fixed: profile item, profile with value, relation.
                    GuiRequestor.Instance.NotifyDialogCompleted(dResult, dlgToken, new object[] { oDynFldItemVO, multiEditProfileValue,relation });
                }
                else
                {
                    ShowDocument(frm, null);
                }
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
            finally
            {
                pdispDefault(false);
            }
        }


        /// <summary>
        /// Opens the update request list from positional arguments: a token at index 0, an
        /// ArrayList of requests at index 1 and a dialog flag at index 2.
        /// </summary>
        [SuppressMessage("Code Quality", "S1144:Unused private types or members should be removed", Justification = "Referenced through command binding")]
        private void fdispUpdateRequests(object[] pParams)
        {
            try
            {
                pdispDefault(true);

                TelsaVio.Client.Win.Base.Services.GuiRequestor.DialogToken dlgToken = null;
                bool showAsDialog = false;

                // The open update request document is reused if there is one; a dialog always
                // gets a new form.
                bool wantsDialog = pParams != null && pParams.Length > 2 && pParams[2] is bool dialogFlag && dialogFlag;
                // The dialog flag is checked here, before any form exists, so a dialog request
                // never takes over an open document. For example, {token, list, true} builds a new
                // form, while {null, list} reloads the open document with the list.
                UpdateRequestsFRM frm = (wantsDialog ? null : DocumentHost.DocumentsOf<UpdateRequestsFRM>().FirstOrDefault()) ?? new UpdateRequestsFRM();
                
                if (pParams != null)
                {
                    // Each position is checked for length, null and exact type, so a missing or
                    // wrongly typed entry keeps its default and does not throw.
                    if (pParams.Length > 0 && pParams[0] != null && pParams[0].GetType().Equals(typeof(TelsaVio.Client.Win.Base.Services.GuiRequestor.DialogToken)))
                    {
                        dlgToken = (TelsaVio.Client.Win.Base.Services.GuiRequestor.DialogToken)pParams[0];
                    }

                    if (pParams.Length > 1 && pParams[1] != null && pParams[1].GetType().Equals(typeof(ArrayList)))
                    {
                        frm.UpdateRequests = (ArrayList)pParams[1];
                    }

                    if (pParams.Length > 2 && pParams[2] != null && pParams[2].GetType().Equals(typeof(bool)))
                    {
                        // This reads the same position as wantsDialog, so showAsDialog always
                        // agrees with the choice of form made above.
                        showAsDialog = (bool)pParams[2];
                    }
                }

                if (showAsDialog)
                {
                    frm.StartPosition = FormStartPosition.CenterScreen;
                    pdispDefault(false);
                    DialogResult dr = frm.ShowDialog();
                    frm.Dispose();
                    // This call has no payload argument, so the caller gets only the DialogResult.
                    TelsaVio.Client.Win.Base.Services.GuiRequestor.Instance.NotifyDialogCompleted(dr, dlgToken);
                }
                else
                {
                    ShowDocument(frm, null);
                }
            }
            catch (Exception ex)
            {
                TelsaVio.Client.Win.Base.Services.AppSession.showErrorMessage(ex);
            }
            finally
            {
                pdispDefault(false);
            }
        }

        /// <summary>
        /// Opens the territory management search, built from an optional task Guid and an org unit
        /// search configuration given in any order.
        /// </summary>
        [SuppressMessage("Code Quality", "S1144:Unused private types or members should be removed", Justification = "Referenced through command binding")]
        private void fdispTeritoryManagement(object[] pParams)
        {
            try
            {
                pdispDefault(true);
                welvolor.dalnetix.Core.Values.SearchConfig.SearchConfigOrgUnitVO searchConfig = null;
                Guid taskID = Guid.Empty;
                if (pParams != null && pParams.Length > 0)
                {
                    foreach (var p in pParams)
                    {
                        if (p != null)
                        {
                            // A boxed Guid and the configuration are matched with "is", and when
                            // one type repeats the last value wins.
                            if (p is Guid)
                            {
                                taskID = (Guid)p;
                            }
                            else if (p is welvolor.dalnetix.Core.Values.SearchConfig.SearchConfigOrgUnitVO)
                            {
                                searchConfig = (welvolor.dalnetix.Core.Values.SearchConfig.SearchConfigOrgUnitVO)p;
                            }
                        }
                    }
                }
                // An open TMSearchModule is reused as found, in which case the Guid and
                // configuration are ignored. A new module uses the task Guid only when a
                // configuration was given as well.
                TMSearchModule frm = FindDocument(typeof(TelsaVio.Client.Win.App.Forms.Search.TMSearchModule)) as TMSearchModule ?? (searchConfig != null ? new TMSearchModule(taskID, searchConfig) : new TMSearchModule());

                // A module reporting IsAvailable false is disposed and not shown, and the finally
                // block still runs pdispDefault(false).
                if (!frm.IsAvailable)
                {
                    frm.Dispose();
                    return;
                }
                ShowDocument(frm, null);
            }
            catch (Exception ex)
            {
                TelsaVio.Client.Win.Base.Services.AppSession.showErrorMessage(ex);
            }
            finally
            {
                pdispDefault(false);
            }
        }

        /// <summary>
        /// Opens a new territory management report document each time, subject to the same
        /// availability check.
        /// </summary>
        [SuppressMessage("Code Quality", "S1144:Unused private types or members should be removed", Justification = "Referenced through command binding")]
        private void fdispTeritoryManagementReport(object[] pParams)
        {
            try
            {
                pdispDefault(true);
                TMReportModule frm = new TMReportModule();

                if (!frm.IsAvailable)
                {
                    frm.Dispose();
                    return;
                }
                ShowDocument(frm, null);
            }
            catch (Exception ex)
            {
                TelsaVio.Client.Win.Base.Services.AppSession.showErrorMessage(ex);
            }
            finally
            {
                pdispDefault(false);
            }
        }

        /// <summary>
        /// Opens any AppBaseForm type as a non-modal document, reusing an instance that
        /// getFormFromArrayMDI finds for that type.
        /// </summary>
        [SuppressMessage("Code Quality", "S1144:Unused private types or members should be removed", Justification = "Referenced through command binding")]
        private void fdisp<T>(object[] parameters) where T : TelsaVio.Client.Win.Base.Services.AppBaseForm
        {
            try
            {
                pdispDefault(true);

                TelsaVio.Client.Win.Base.Services.AppBaseForm frm = (TelsaVio.Client.Win.Base.Services.AppBaseForm)getFormFromArrayMDI(typeof(T));

                if (frm == null)
                {
                    try
                    {
                        // Activator.CreateInstance needs a public parameterless constructor. If
                        // creation fails, the error is shown and the method returns, with the
                        // finally block still running.
                        frm = (TelsaVio.Client.Win.Base.Services.AppBaseForm)Activator.CreateInstance(typeof(T));
                    }
                    catch (Exception ex)
                    {
                        TelsaVio.Client.Win.Base.Services.AppSession.showErrorMessage(ex);
                        return;
                    }

                }

                if (parameters != null)
                {
                    // InitializeForm runs only for a non-null array. An empty array is still
                    // passed, so a reused form can be initialized again.
                    frm.InitializeForm(parameters);
                }

                // A form already disposed after initialization is not handed to ShowDocument.
                if (frm.IsDisposed)
                {
                    return;
                }
                
                ShowDocument(frm, null);
            }
            catch (Exception ex)
            {
                TelsaVio.Client.Win.Base.Services.AppSession.showErrorMessage(ex);
            }
            finally
            {
                pdispDefault(false);
            }
        }

        /// <summary>
        /// Opens any AppBaseForm type as a modal dialog owned by MainWindow. Unlike the handlers
        /// above, it calls NotifyDialogCompleted for no token.
        /// </summary>
        [SuppressMessage("Code Quality", "S1144:Unused private types or members should be removed", Justification = "Referenced through command binding")]
        private void fdispDialog<T>(object[] parameters) where T : TelsaVio.Client.Win.Base.Services.AppBaseForm
        {
            try
            {
                // The PerfMonAuditor measure covers lookup, creation and initialization only. It
                // ends before ShowDialog, so the time the user keeps the dialog open is not
                // counted.
                Guid appAction = welvolor.dalnetix.Client.Win.Base.Services.PerfMonAuditor.StartMeasure(welvolor.dalnetix.Client.Win.Base.Services.PerfMonAuditor.AuditActionType.OpenDialog, typeof(T).Name, false);

                pdispDefault(true);

                TelsaVio.Client.Win.Base.Services.AppBaseForm frm = (TelsaVio.Client.Win.Base.Services.AppBaseForm)getFormFromArrayMDI(typeof(T));

                if (frm == null)
                {
                    try
                    {
                        frm = (T)Activator.CreateInstance(typeof(T));
                    }
                    catch (Exception ex)
                    {
                        TelsaVio.Client.Win.Base.Services.AppSession.showErrorMessage(ex);
                        return;
                    }

                }

                if (parameters != null)
                {
                    frm.InitializeForm(parameters);
                }

                welvolor.dalnetix.Client.Win.Base.Services.PerfMonAuditor.EndMeasure(appAction, false);

                // A form whose DialogResult is already Abort after initialization is not shown.
                // Any other value opens the dialog.
                if (frm.DialogResult != DialogResult.Abort)
                {
                    pdispDefault(false);
                    frm.BringToFront();
                    frm.ShowDialog(MainWindow);
                }
            }
            catch (Exception ex)
            {
                TelsaVio.Client.Win.Base.Services.AppSession.showErrorMessage(ex);
            }
            finally
            {
                pdispDefault(false);
            }
        }

        /// <summary>
        /// Builds a view model of type T, finds its WPF view through Splat, connects the two and
        /// passes the view to the non-generic ShowWpfDialog overload.
        /// </summary>
        [SuppressMessage("Code Quality", "S1144:Unused private types or members should be removed", Justification = "Referenced through command binding")]
        private void ShowWpfDialog<T>(object[] parameters, bool fullScreen = false) where T : ReactiveObject
        {
            // Activator.CreateInstance<T> requires T to have a public parameterless constructor.
            T vm = Activator.CreateInstance<T>();

            // The registered IViewFor<T> must also be a WPF Control. If none is registered or it
            // is not a Control, an error naming the view model type is shown and nothing opens.
            if (Splat.Locator.Current.GetService<IViewFor<T>>() is not System.Windows.Controls.Control view)
            {
                AppSession.showErrorMessage(new Exception("Unable to instantiate View for ViewModel: " + typeof(T).Name));
                return;
            }

            // The chained assignment sets ViewModel first and then gives DataContext the same
            // instance, so ReactiveUI bindings and plain WPF bindings see one object.
            view.DataContext = ((IViewFor)view).ViewModel = vm;

            ShowWpfDialog(view, parameters, fullScreen);
        }

        /// <summary>
        /// Opens a WPF control type directly as a dialog, with optional full-screen mode and window
        /// size passed through to ShowWpfDialog.
        /// </summary>
        [SuppressMessage("Code Quality", "S1144:Unused private types or members should be removed", Justification = "Referenced through command binding")]
        private void fdispWpfDialog<T>(object[] parameters, bool spring = false, bool fullScreen = false, System.Windows.Size? windowSize = null) where T : System.Windows.Controls.Control
        {
            // With spring true the view comes from the Dalnetix service locator, so its
            // dependencies can be injected. Otherwise a new instance is built through its public
            // parameterless constructor.
            T view = spring ? Dalnetix.Core.ServiceLocator.Locator.Get<T>() : Activator.CreateInstance<T>();

            ShowWpfDialog(view, parameters, fullScreen, windowSize);
        }
    }
}
