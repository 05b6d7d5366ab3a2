/*
 * Saves an update request from the detail form. saveData prepends the user's new note to the
 * earlier notes, validates the request, fills in missing defaults (owner, creation date, request
 * type, referenced object), sets the final status and calls save. Validation runs either through
 * the form's own field checks or through a ValidationManager from the service locator. Each
 * failure shows a message box and returns false, as does any exception, which is reported through
 * AppSession. checkMandatoryProfiles lists the mandatory profiles that still have no value.
 */
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using dalnetix.Validation;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Config;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Values = TelsaVio.Core.Values;

namespace welvolor.dalnetix.Client.Win.App.Forms.Requests
{
    public partial class UpdateRequestDetailFRM : AppBaseForm
    {
        /// <summary>
        /// pAlsoSubmit picks the validation path and whether the request ends up Submitted or New.
        /// The method returns the bool from UpdateRequest.save, or false when a check fails or an
        /// exception is raised.
        /// </summary>
        private bool saveData(bool pAlsoSubmit)
        {
            bool isValid = true;
            try
            {
                UpdateRequest.Values.Action = SelectedURType;
                // Empty text or the _emptyNote placeholder adds no new entry. Otherwise the entry
                // is the current time in the short "g" format of ClientWinCFG.AppCulture, then " :
                // " and the text. Earlier notes follow after " \n " when there are any. Example:
                // text "X" with previous "A" gives "<time> : X \n A", and empty text with previous
                // "A" gives " \n A".
                UpdateRequest.Values.Note = (txtUserNotesNew.Text.Equals(_emptyNote) || txtUserNotesNew.Text.Equals("")? "" : DateTime.Now.ToString("g", CultureInfo.CreateSpecificCulture(ClientWinCFG.AppCulture)) + " : " + txtUserNotesNew.Text) + (_previousNote == "" ? "" : " \n " + _previousNote);
                // The form's own checks run only when submitting with
                // UpdateRequestsUseSpringValidations off. Plain saves, and submits with the
                // setting on, go through ValidationManager instead.
                if (pAlsoSubmit && !AppSession.Instance.GetModuleSetting<ApplicationModuleSetting>().UpdateRequestsUseSpringValidations)
                {
                    string res;

                    res = checkMandatoryFields();
                    if (res != "")
                    {
                        AppMessageBox.Show(SharedStringsHelper.Text("msgUpdateRequestMandatoryFields", "These fields are mandatory : ") + res, "");

                        // Failed checks put the note back to _previousNote, so the request object
                        // does not keep the entry built above.
                        UpdateRequest.Values.Note = _previousNote;

                        return false;
                    }

                    res = checkValueOfFields();
                    if (!string.IsNullOrEmpty(res))
                    {
                        AppMessageBox.Show(res);
                        UpdateRequest.Values.Note = _previousNote;
                        return false;
                    }
                }
                else
                {
                    var validationManager = Dalnetix.Core.ServiceLocator.Locator.Get<ValidationManager>();
                    isValid = validationManager.Validate(UpdateRequest, out IEnumerable<string> messages1);
                    // A missing-sales request skips validation of its Values. Its own required
                    // fields are checked further down instead.
                    if (!(UpdateRequest is MissingSalesUpdateRequestBO))
                    {
                        isValid &= validationManager.Validate(UpdateRequest.Values, out IEnumerable<string> messages2);
                        var messages = messages1?.ToList();
                        // Union drops messages that appear in both lists. When the first list is
                        // null, the second is used as it is.
                        messages1 = messages?.Union(messages2 ?? Enumerable.Empty<string>()) ?? messages2;
                    }

                    if (messages1 != null)
                    {
                        // Each message is followed by a newline, so the dialog shows one message
                        // per line.
                        AppMessageBox.Show(
                            messages1.Aggregate(string.Empty, (agg, next) => $"{agg}{next}\n"),
                            LocalizeKey("TO_Validation_Errors", "Errors"), MessageBoxButtons.OK, MessageBoxIcon.Error);

                        UpdateRequest.Values.Note = _previousNote;
                        return false;
                    }
                }

                if (UpdateRequest is MissingSalesUpdateRequestBO msUpdRequest)
                {
                    // DateTime.MinValue counts as "no date chosen". A null or empty product list
                    // also blocks the save.
                    if (msUpdRequest.Date == DateTime.MinValue || msUpdRequest.Distributor == null ||
                        msUpdRequest.Products == null || msUpdRequest.Products.Count == 0)
                    {
                        AppMessageBox.Show(SharedStringsHelper.Text("msgUpdateRequestMissingSalesMandatoryFiels",
                            "You have to add a Date, Distributor and at least one Product."));
                        UpdateRequest.Values.Note = _previousNote;
                        return false;
                    }
                }

                if (_instUpd != null)
                {
                    var validationManager2 = Dalnetix.Core.ServiceLocator.Locator.Get<ValidationManager>();
                    // This overload returns one message string, and any non-empty text aborts
                    // before the combined isValid check below.
                    isValid &= validationManager2.Validate(_instUpd.Values, out string messages);
                    if (!string.IsNullOrEmpty(messages))
                    {
                        AppMessageBox.Show(
                            messages,
                            LocalizeKey("TO_Validation_Errors", "Errors"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }

                // This catches failed validations that produced no message text, such as an
                // invalid request whose message sequence came back null.
                if (!isValid)
                {
                    AppMessageBox.Show(
                        LocalizeKey("msgValidationFailed", "Validation failed"),
                        LocalizeKey("TO_Validation_Errors", "Errors"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // Owner and DateCreated are filled only when unset, so re-saving an existing
                // request keeps its original owner and creation date.
                UpdateRequest.Values.ServerTime = DateTime.MinValue;
                if (UpdateRequest.Values.Owner == null)
                    UpdateRequest.Values.Owner = AppSession.Instance.DataOwnerUser.Values;
                if (UpdateRequest.Values.DateCreated.Equals(DateTime.MinValue))
                    UpdateRequest.Values.DateCreated = DateTime.Now;

                if (UpdateRequest.Values.Status == Values.UpdateRequestVO.UpdateRequestStatus.InProcess)
                    UpdateRequest.Values.Status = Values.UpdateRequestVO.UpdateRequestStatus.New;

                // Actions not listed here leave Type unchanged. ModifyPayment and
                // Do_Not_Renew_Distribution_Network count as person requests, while
                // Upgrade_Distribution_Network and RenewExpireDistributionNetwork count as
                // institution requests.
                switch (SelectedURType)
                {
                    case Values.UpdateRequestVO.UpdateRequestAction.NewPerson:
                    case Values.UpdateRequestVO.UpdateRequestAction.NewClone:
                    case Values.UpdateRequestVO.UpdateRequestAction.ClosePerson:
                    case Values.UpdateRequestVO.UpdateRequestAction.ChangeStatus:
                    case Values.UpdateRequestVO.UpdateRequestAction.SwitchPersonCompany:
                    case Values.UpdateRequestVO.UpdateRequestAction.ExtendNRPeriod:
                    case Values.UpdateRequestVO.UpdateRequestAction.ModifyPayment:
                    case Values.UpdateRequestVO.UpdateRequestAction.Do_Not_Renew_Distribution_Network:
                        UpdateRequest.Values.Type = UpdateRequestTypeSL.GetPersonUpdateRequest();
                        break;
                    case Values.UpdateRequestVO.UpdateRequestAction.NewInstitution:
                    case Values.UpdateRequestVO.UpdateRequestAction.NewBranch:
                    case Values.UpdateRequestVO.UpdateRequestAction.CloseInstitution:
                    case Values.UpdateRequestVO.UpdateRequestAction.CloseInstitutionBranch:
                    case Values.UpdateRequestVO.UpdateRequestAction.ResolveDuplicity:
                    case Values.UpdateRequestVO.UpdateRequestAction.Upgrade_Distribution_Network:
                    case Values.UpdateRequestVO.UpdateRequestAction.RenewExpireDistributionNetwork:
                        UpdateRequest.Values.Type = UpdateRequestTypeSL.GetInstitutionUpdateRequest();
                        break;
                }

                // For the listed person and institution actions, an empty ReferencedObject takes
                // the first entry of Persons or Institutions, or stays null if the list is empty.
                // ResolveDuplicity and Do_Not_Renew_Distribution_Network always overwrite it from
                // UpdatedBO. A request of another class makes the cast throw InvalidCastException,
                // which the catch turns into false. NewInstitution and ModifyPayment keep whatever
                // is set.
                switch (SelectedURType)
                {
                    case Values.UpdateRequestVO.UpdateRequestAction.NewPerson:
                    case Values.UpdateRequestVO.UpdateRequestAction.NewClone:
                    case Values.UpdateRequestVO.UpdateRequestAction.ClosePerson:
                    case Values.UpdateRequestVO.UpdateRequestAction.ChangeStatus:
                    case Values.UpdateRequestVO.UpdateRequestAction.SwitchPersonCompany:
                    case Values.UpdateRequestVO.UpdateRequestAction.ExtendNRPeriod:
                        if (UpdateRequest.Values.ReferencedObject == null)
                            UpdateRequest.Values.ReferencedObject = Persons != null && Persons.Count > 0 ? Persons[0].Values : null;
                        break;
                    case Values.UpdateRequestVO.UpdateRequestAction.NewBranch:
                    case Values.UpdateRequestVO.UpdateRequestAction.CloseInstitution:
                    case Values.UpdateRequestVO.UpdateRequestAction.CloseInstitutionBranch:
                    case Values.UpdateRequestVO.UpdateRequestAction.Upgrade_Distribution_Network:
                    case Values.UpdateRequestVO.UpdateRequestAction.RenewExpireDistributionNetwork:
                        if (UpdateRequest.Values.ReferencedObject == null)
                            UpdateRequest.Values.ReferencedObject = Institutions != null && Institutions.Count > 0 ? Institutions[0].Values : null;
                        break;
                    case Values.UpdateRequestVO.UpdateRequestAction.ResolveDuplicity:
                        UpdateRequest.Values.ReferencedObject = ((DuplicityInstitutionUpdateRequestBO) UpdateRequest)
                            .UpdatedBO.Values;
                        break;
                    case Values.UpdateRequestVO.UpdateRequestAction.Do_Not_Renew_Distribution_Network:
                        UpdateRequest.Values.ReferencedObject = ((DuplicityPersonUpdateRequestBO) UpdateRequest)
                            .UpdatedBO.Values;
                        break;
                }

                // A request coming back from ExternalProcess becomes ExternalProcessDone whether
                // or not pAlsoSubmit is set. Any other status becomes Submitted or New.
                if (UpdateRequest.Values.Status == Values.UpdateRequestVO.UpdateRequestStatus.ExternalProcess)
                    UpdateRequest.Values.Status = Values.UpdateRequestVO.UpdateRequestStatus.ExternalProcessDone;
                else
                    UpdateRequest.Values.Status = pAlsoSubmit
                        ? Values.UpdateRequestVO.UpdateRequestStatus.Submitted
                        : Values.UpdateRequestVO.UpdateRequestStatus.New;

                    // Only the status assignment belongs to the else, so GenerateData runs on both
                    // branches, after the final status is known.
                    UpdateRequest.GenerateData();

                // save receives the current user, which can differ from the data owner assigned as
                // Owner above, and the impersonation flag.
                var rslt = UpdateRequest.save(AppSession.Instance.CurrentUser.Values, AppSession.Instance.IsImpersonating);

                // The need-more-info check runs for every ExternalProcessDone request, even when
                // save returned false.
                if (UpdateRequest.Values.Status == Values.UpdateRequestVO.UpdateRequestStatus.ExternalProcessDone)
                {
                    UpdateRequestNeedMoreInfoNotification.CheckNeedMoreInfoUR();
                }

                return rslt;
            }
            catch (Exception ex)
            {
                // Errors from any step, including the casts and save itself, are shown to the
                // user, and the request is reported as not saved.
                AppSession.showErrorMessage(ex);
                return false;
            }
        }
        /// <summary>
        /// personal selects profiles flagged IsPersonal, otherwise IsInstitutional. Each missing
        /// profile produces one line of messagePrefix plus its display name.
        /// </summary>
        private string checkMandatoryProfiles(bool personal, string messagePrefix)
        {
            var res = new StringBuilder();

            // Only profile IDs configured as mandatory for the requested kind are kept. Matching
            // against the updated profiles is then done by Id.
            var profiles = AppSession.Instance.GetModuleSetting<UpdateRequestModuleSetting>().ProfilesOnUR
                .Where(x => x.IsMandatory && (personal ? x.IsPersonal : x.IsInstitutional)).Select(x => x.ProfileID).ToList();
            // An updated profile is reported when its Id is in that list and IsValueSet is false.
            // With prefix "- " and one missing profile "X", the result is "- X" followed by a line
            // break.
            foreach (var profileOnUR in UpdateRequest.UpdatedProfiles.Where(x => profiles.Contains(x.Id) && !x.IsValueSet).ToList())
            {
                res.AppendLine(messagePrefix + profileOnUR.DisplayName);
            }

            // Returns an empty string when no mandatory profile is missing.
            return res.ToString();
        }

    }
}
