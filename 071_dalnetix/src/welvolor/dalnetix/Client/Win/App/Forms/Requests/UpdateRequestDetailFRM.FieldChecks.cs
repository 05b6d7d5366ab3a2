using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using Infragistics.Win.UltraWinTabControl;
using System;

namespace welvolor.dalnetix.Client.Win.App.Forms.Requests {
    /// <summary>
    ///     Detail form for updaterequest.
    /// </summary>
    public partial class UpdateRequestDetailFRM : AppBaseForm {
        /// <summary>
        /// Checks the mandatory fields.
        /// </summary>
        /// <returns></returns>
        private string checkMandatoryFields() {

            // Returns a newline-separated list of the missing fields, each one prefixed with the
            // tab it belongs to. An empty string means every required field is filled in.
            var errorList = new System.Text.StringBuilder("");

            //Check if it is a Person or NewPersonNew update request if it is, validate the person fields
            if ((UpdateRequest.GetType().Equals(typeof(PersonUpdateRequestBO)))
                || (UpdateRequest.GetType().Equals(typeof(NewPersonNewInstitutionUpdateRequestBO)))) {
                //check if it is not an intern or third group account request
                //intern	13
                //third group account	12
                if (UpdateRequest.Values.Action != UpdateRequestVO.UpdateRequestAction.ThirdGroupAccountRequest
                    && UpdateRequest.Values.Action != UpdateRequestVO.UpdateRequestAction.InternChangeRequest) {
                    // Person fields are skipped for third group account requests and intern change
                    // requests. The workplace check below has no such exclusion.
                    var actionOwner = SharedStringsHelper.Text("tabPerson", "Person") + " - ";
                    //check if the First Name is not empty
                    if (_persUpd == null || _persUpd.Values == null || _persUpd.Values.FirstName.Equals(""))
                        errorList.AppendLine(actionOwner + SharedStringsHelper.Text(lblFName.Name, "First name"));
                    //check if the Last Name is not empty
                    if (_persUpd == null || _persUpd.Values == null || _persUpd.Values.LastName.Equals(""))
                        errorList.AppendLine(actionOwner + SharedStringsHelper.Text(lblLastName.Name, "Last name"));
                    //check if the person type is not null
                    if (_persUpd == null || _persUpd.Values == null || _persUpd.Values.Type == null)
                        errorList.AppendLine(actionOwner + SharedStringsHelper.Text(lblPersonType.Name, "Person Type"));
                    //check if the gender is not set
                    if (_persUpd == null || _persUpd.Values == null || _persUpd.Values.Gender == PersonVO.PersonGender.Unknown)
                        errorList.AppendLine(actionOwner + SharedStringsHelper.Text(lblGender.Name, "Gender"));

                    //check if it is an advisor profile with a carnet id
                    var perr = checkMandatoryProfiles(true, actionOwner);
                    // Profile errors are added only when checkMandatoryProfiles returns text. Its
                    // true argument selects the person path.
                    if (!string.IsNullOrEmpty(perr)) errorList.AppendLine(perr);
                }
            }

            //Check if it is a Person or NewPersonNew update request if it is, validate the person's workplace fields
            if ((UpdateRequest.GetType().Equals(typeof(PersonUpdateRequestBO)))
                || (UpdateRequest.GetType().Equals(typeof(NewPersonNewInstitutionUpdateRequestBO)))) {
                // Workplace fields are required for PersonUpdateRequestBO and
                // NewPersonNewInstitutionUpdateRequestBO whatever the action. The match is on the
                // exact runtime type, so subclasses are not included.
                var actionOwner = SharedStringsHelper.Text("tabWorkplace", "Workplace") + " - ";
                //check if the person's workplace institution is not null
                if (_persUpd == null || _persUpd.Workplace == null || _persUpd.Workplace.Values == null || _persUpd.Workplace.Values.Institution == null) {
                    // A missing institution and an institution with an empty CompanyName both add
                    // the same "Institution" message.
                    errorList.AppendLine(actionOwner +
                                          SharedStringsHelper.Text(lblWorkplaceInstitution.Name, "Institution"));
                } else {
                    //check if the person's workplace institution Company Name is not empty
                    if (_persUpd.Workplace.Values.Institution.CompanyName.Equals(""))
                        errorList.AppendLine(actionOwner +
                                              SharedStringsHelper.Text(lblWorkplaceInstitution.Name, "Institution"));
                }
                //check if the person's workplace position is not null 
                if (_persUpd == null || _persUpd.Workplace == null || _persUpd.Workplace.Values == null || _persUpd.Workplace.Values.Position == null || _persUpd.Workplace.Values.Position.DisplayName.Equals(""))
                    errorList.AppendLine(actionOwner + SharedStringsHelper.Text(lblPosition.Name, "Position"));
                //check if the person's workplace specialization 1 is not null 
                if (_persUpd == null || _persUpd.Workplace == null || _persUpd.Workplace.Values == null || _persUpd.Workplace.Values.Specialization1 == null)
                    errorList.AppendLine(actionOwner + SharedStringsHelper.Text(lblSpecialization1.Name, "Specialization 1"));
                //check if the person's workplace GeoUnit is not empty
                if (_persUpd == null || _persUpd.Workplace == null || _persUpd.Workplace.Values == null || _persUpd.Workplace.Values.Address == null || _persUpd.Workplace.Values.Address.GeoUnit == null)
                    errorList.AppendLine(actionOwner + SharedStringsHelper.Text("lblDistrict", "District"));
                //check if the person's workplace address city is not empty
                if (_persUpd == null || _persUpd.Workplace == null || _persUpd.Workplace.Values == null || _persUpd.Workplace.Values.Address == null || _persUpd.Workplace.Values.Address.City.Equals(""))
                    errorList.AppendLine(actionOwner + SharedStringsHelper.Text("lblCity", "City"));
                //check if the person's work place address zip is not empty
                if (_persUpd == null || _persUpd.Workplace == null || _persUpd.Workplace.Values == null || _persUpd.Workplace.Values.Address == null || _persUpd.Workplace.Values.Address.Zip.Equals(""))
                    errorList.AppendLine(actionOwner + SharedStringsHelper.Text("lblZip", "ZIP"));
                //check if the person's workplace address address line 1 is not empty
                if (_persUpd == null || _persUpd.Workplace == null || _persUpd.Workplace.Values == null || _persUpd.Workplace.Values.Address == null || _persUpd.Workplace.Values.Address.AddressLine1.Equals(""))
                    errorList.AppendLine(actionOwner + SharedStringsHelper.Text("lblLine1", "Street"));
                //check if the person's workplace address phonework1 is not empty
                if (_persUpd == null || _persUpd.Workplace == null || _persUpd.Workplace.Values == null || _persUpd.Workplace.Values.Address == null || _persUpd.Workplace.Values.Address.PhoneWork1.Equals(""))
                    errorList.AppendLine(actionOwner + SharedStringsHelper.Text("lblPhoneWork1", "Phone 1"));

                //check if city selected from list
                if (AppSession.Instance.GetModuleSetting<UpdateRequestModuleSetting>().ValidateSelectedCity) {

                    // Each "selected from list" check runs only when its module setting is on. A
                    // missing address also counts as not selected, so the message is added.
                    if (_persUpd == null || _persUpd.Workplace == null
                        || _persUpd.Workplace.Values == null
                        || _persUpd.Workplace.Values.Address == null
                        || !_persUpd.Workplace.Values.Address.CitySelectedFromList) {
                        errorList.AppendLine(actionOwner +
                                             SharedStringsHelper.Text("SelectCityFromTheList",
                                                                "Please, select a city from the list."));
                    }
                }
                //check if street selected from list
                if (AppSession.Instance.GetModuleSetting<UpdateRequestModuleSetting>().ValidateSelectedStreet) {

                    if (_persUpd == null || _persUpd.Workplace == null
                        || _persUpd.Workplace.Values == null
                        || _persUpd.Workplace.Values.Address == null
                        || !_persUpd.Workplace.Values.Address.StreetSelectedFromList) {
                        errorList.AppendLine(actionOwner +
                                             SharedStringsHelper.Text("SelectStreetFromTheList",
                                                                "Please, select a street from the list."));
                    }
                }
                //check if zip selected from list
                if (AppSession.Instance.GetModuleSetting<UpdateRequestModuleSetting>().ValidateSelectedZip) {

                    if (_persUpd == null || _persUpd.Workplace == null
                        || _persUpd.Workplace.Values == null
                        || _persUpd.Workplace.Values.Address == null
                        || !_persUpd.Workplace.Values.Address.ZipSelectedFromList) {
                        errorList.AppendLine(actionOwner +
                                             SharedStringsHelper.Text("SelectZipFromTheList",
                                                                "Please, select a Zip from the list."));
                    }
                }
                //Check if email workplace is required

                if (AppSession.Instance.GetModuleSetting<UpdateRequestModuleSetting>().EmailWorkplaceRequired) {
                    // Work email is required only when EmailWorkplaceRequired is set. Here both
                    // null and empty count as missing.
                    if (_persUpd == null || _persUpd.Workplace == null
                            || _persUpd.Workplace.Values == null
                            || _persUpd.Workplace.Values.Address == null
                            || string.IsNullOrEmpty(_persUpd.Workplace.Values.Address.EmailWork)) {
                        errorList.AppendLine(actionOwner + SharedStringsHelper.Text("lblEmailWork", "Email Work"));
                    }

                }

            }

            //Check if it is a Institution or NewPersonNew update request if it is, validate the person's institution fields
            if (((UpdateRequest.GetType().Equals(typeof(InstitutionUpdateRequestBO)))
                 || (UpdateRequest.GetType().Equals(typeof(NewPersonNewInstitutionUpdateRequestBO))))
                && (UpdateRequest.Values.Action != UpdateRequestVO.UpdateRequestAction.NonRegularEvents
                && UpdateRequest.Values.Action != UpdateRequestVO.UpdateRequestAction.InternAccountRequest)
                || (UpdateRequest.Values.Action == UpdateRequestVO.UpdateRequestAction.InternChangeRequest)) {
                // Because && binds tighter than ||, this block runs for institution or new
                // person/new institution requests, excluding NonRegularEvents and
                // InternAccountRequest. It also runs for any request whose action is
                // InternChangeRequest, whatever its type.
                var actionOwner = SharedStringsHelper.Text("tabInstitution", "Institution") + " - ";
                //check if _instUpd Values Company Name is not empty
                if (_instUpd == null || _instUpd.Values == null || _instUpd.Values.CompanyName.Equals(""))
                    errorList.AppendLine(actionOwner + SharedStringsHelper.Text(lblCompanyName.Name, "Name"));
                //check if _instUpd Values is not null 
                if (_instUpd == null || _instUpd.Values == null || _instUpd.Values.Type == null)
                    errorList.AppendLine(actionOwner + SharedStringsHelper.Text(lblInstType.Name, "Institution Type"));
                //check if _instUpd Values Address Geo Unit is empty
                if (_instUpd == null || _instUpd.Values == null || _instUpd.Values.Address == null || _instUpd.Values.Address.GeoUnit == null)
                    errorList.AppendLine(actionOwner + SharedStringsHelper.Text("lblDistrict", "District"));
                //check if _instUpd Values Address city is empty
                if (_instUpd == null || _instUpd.Values == null || _instUpd.Values.Address == null || _instUpd.Values.Address.City.Equals(""))
                    errorList.AppendLine(actionOwner + SharedStringsHelper.Text("lblCity", "City"));
                //check if _instUpd Values Address zip is empty
                if (_instUpd == null || _instUpd.Values == null || _instUpd.Values.Address == null || _instUpd.Values.Address.Zip.Equals(""))
                    errorList.AppendLine(actionOwner + SharedStringsHelper.Text("lblZip", "Zip"));
                //check if _instUpd Values Address Address Line 1 is empty
                if (_instUpd == null || _instUpd.Values == null || _instUpd.Values.Address == null || _instUpd.Values.Address.AddressLine1.Equals(""))
                    errorList.AppendLine(actionOwner + SharedStringsHelper.Text("lblLine1", "Street"));
                //check if _instUpd Values Address Phone is empty
                if (_instUpd == null || _instUpd.Values == null || _instUpd.Values.Address == null || _instUpd.Values.Address.PhoneWork1.Equals(""))
                    errorList.AppendLine(actionOwner + SharedStringsHelper.Text("lblPhoneWork1", "Phone 1"));

                //check if city selected from list
                if (AppSession.Instance.GetModuleSetting<UpdateRequestModuleSetting>().ValidateSelectedCity) {

                    if (_instUpd == null || _instUpd.Values == null
                        || _instUpd.Values.Address == null
                        || !_instUpd.Values.Address.CitySelectedFromList) {
                        errorList.AppendLine(actionOwner +
                                             SharedStringsHelper.Text("SelectCityFromTheList",
                                                                "Please, select a city from the list."));
                    }
                }
                //check if street selected from list
                if (AppSession.Instance.GetModuleSetting<UpdateRequestModuleSetting>().ValidateSelectedStreet) {

                    if (_instUpd == null || _instUpd.Values == null
                        || _instUpd.Values.Address == null
                        || !_instUpd.Values.Address.StreetSelectedFromList) {
                        errorList.AppendLine(actionOwner +
                                             SharedStringsHelper.Text("SelectStreetFromTheList",
                                                                "Please, select a street from the list."));
                    }
                }
                //check if zip selected from list
                if (AppSession.Instance.GetModuleSetting<UpdateRequestModuleSetting>().ValidateSelectedZip) {

                    if (_instUpd == null || _instUpd.Values == null
                        || _instUpd.Values.Address == null
                        || !_instUpd.Values.Address.ZipSelectedFromList) {
                        errorList.AppendLine(actionOwner +
                                             SharedStringsHelper.Text("SelectZipFromTheList",
                                                                "Please, select a Zip from the list."));
                    }
                }

                //Check if email institution is required
                if (AppSession.Instance.GetModuleSetting<UpdateRequestModuleSetting>().EmailInstitutionRequired) {
                    if (_instUpd == null || _instUpd.Values == null
                            || _instUpd.Values.Address == null
                            || string.IsNullOrEmpty(_instUpd.Values.Address.EmailWork)) {
                        errorList.AppendLine(actionOwner + SharedStringsHelper.Text("lblEmailWork", "Email Work"));
                    }

                }

                //check if it is a consultant profile with all the necessary fields

                var perr = checkMandatoryProfiles(false, actionOwner);
                // The false argument selects the institution path of the profile check. Its errors
                // use the Institution prefix.
                if (!string.IsNullOrEmpty(perr)) errorList.AppendLine(perr);
            }

            //Check if it is a Person/Institution or NewPersonNew update request if it is, validate the Section fields
            if (_instUpd != null && _instUpd.InstitutionUnit != null && _instUpd.InstitutionUnit.Values.DisplayName != "") {
                // Section fields are checked only when a section with a non-empty display name was
                // entered, and only for the two institution-bearing request types. The null checks
                // inside repeat the outer condition.
                if (((UpdateRequest.GetType().Equals(typeof(InstitutionUpdateRequestBO))))
                     || (UpdateRequest.GetType().Equals(typeof(NewPersonNewInstitutionUpdateRequestBO)))) {
                    // Section errors reuse the Institution tab prefix, taken from the
                    // tbMain_InstitutionUnit key.
                    var actionOwner = SharedStringsHelper.Text("tbMain_InstitutionUnit", "Institution") + " - ";
                    //check if _instUpd InstitutionUnit and _instUpd InstitutionUnit Values are not null and Display Name is empty 
                    if (_instUpd == null || _instUpd.InstitutionUnit == null || _instUpd.InstitutionUnit.Values == null || _instUpd.InstitutionUnit.Values.DisplayName.Equals(""))
                        errorList.AppendLine(actionOwner + SharedStringsHelper.Text(lblSection.Name, "Section Name"));
                    //check if _instUpd InstitutionUnit Values Address Geo Unit is empty
                    if (_instUpd == null || _instUpd.InstitutionUnit == null || _instUpd.InstitutionUnit.Values == null || _instUpd.InstitutionUnit.Values.Address == null || (_instUpd.InstitutionUnit.Values.Address != null && _instUpd.InstitutionUnit.Values.Address.GeoUnit == null))
                        errorList.AppendLine(actionOwner + SharedStringsHelper.Text("lblDistrict", "District"));
                    //check if _instUpd InstitutionUnit Values Address city is empty
                    if (_instUpd == null || _instUpd.InstitutionUnit == null || _instUpd.InstitutionUnit.Values == null || _instUpd.InstitutionUnit.Values.Address == null || (_instUpd.InstitutionUnit.Values.Address != null && _instUpd.InstitutionUnit.Values.Address.City.Equals("")))
                        errorList.AppendLine(actionOwner + SharedStringsHelper.Text("lblCity", "City"));
                    //check if _instUpd InstitutionUnit Values Address zip is empty
                    if (_instUpd == null || _instUpd.InstitutionUnit == null || _instUpd.InstitutionUnit.Values == null || _instUpd.InstitutionUnit.Values.Address == null || (_instUpd.InstitutionUnit.Values.Address != null && _instUpd.InstitutionUnit.Values.Address.Zip.Equals("")))
                        errorList.AppendLine(actionOwner + SharedStringsHelper.Text("lblZip", "Zip"));
                    //check if _instUpd InstitutionUnit Values Address Address Line 1 is empty
                    if (_instUpd == null || _instUpd.InstitutionUnit == null || _instUpd.InstitutionUnit.Values == null || _instUpd.InstitutionUnit.Values.Address == null || (_instUpd.InstitutionUnit.Values.Address != null && _instUpd.InstitutionUnit.Values.Address.AddressLine1.Equals("")))
                        errorList.AppendLine(actionOwner + SharedStringsHelper.Text("lblLine1", "Street"));
                    //check if _instUpd InstitutionUnit Values Address Phone is empty
                    if (_instUpd == null || _instUpd.InstitutionUnit == null || _instUpd.InstitutionUnit.Values == null || _instUpd.InstitutionUnit.Values.Address == null || (_instUpd.InstitutionUnit.Values.Address != null && _instUpd.InstitutionUnit.Values.Address.PhoneWork1.Equals("")))
                        errorList.AppendLine(actionOwner + SharedStringsHelper.Text("lblPhoneWork1", "Phone 1"));

                    //check if city selected from list
                    if (AppSession.Instance.GetModuleSetting<UpdateRequestModuleSetting>().ValidateSelectedCity) {

                        // This check also depends on the same ValidateSelectedCity setting as the
                        // workplace and institution addresses, so one setting controls all three.
                        if (_instUpd == null || _instUpd.InstitutionUnit == null || _instUpd.InstitutionUnit.Values == null
                            || _instUpd.InstitutionUnit.Values.Address == null
                            || _instUpd.InstitutionUnit.Values.Address == null
                            || !_instUpd.InstitutionUnit.Values.Address.CitySelectedFromList) {
                            errorList.AppendLine(actionOwner +
                                                 SharedStringsHelper.Text("SelectCityFromTheList",
                                                                    "Please, select a city from the list."));
                        }
                    }
                    //check if street selected from list
                    if (AppSession.Instance.GetModuleSetting<UpdateRequestModuleSetting>().ValidateSelectedStreet) {

                        if (_instUpd == null || _instUpd.InstitutionUnit == null || _instUpd.InstitutionUnit.Values == null
                            || _instUpd.InstitutionUnit.Values.Address == null
                            || _instUpd.InstitutionUnit.Values.Address == null
                            || !_instUpd.InstitutionUnit.Values.Address.StreetSelectedFromList) {
                            errorList.AppendLine(actionOwner +
                                                 SharedStringsHelper.Text("SelectStreetFromTheList",
                                                                    "Please, select a street from the list."));
                        }
                    }
                    //check if zip selected from list
                    if (AppSession.Instance.GetModuleSetting<UpdateRequestModuleSetting>().ValidateSelectedZip) {

                        if (_instUpd == null || _instUpd.InstitutionUnit == null || _instUpd.InstitutionUnit.Values == null
                            || _instUpd.InstitutionUnit.Values.Address == null
                            || _instUpd.InstitutionUnit.Values.Address == null
                            || !_instUpd.InstitutionUnit.Values.Address.ZipSelectedFromList) {
                            errorList.AppendLine(actionOwner +
                                                 SharedStringsHelper.Text("SelectZipFromTheList",
                                                                    "Please, select a Zip from the list."));
                        }
                    }

                }
            }

            //Check if Notes have to be mandatory if Logged User has Edit Profile Custom Copy Role
            if ((!AppSession.Instance.GetModuleSetting<UpdateRequestModuleSetting>().IsUserNoteOptional) && AppSession.Instance.IsUserInRole(SectionType.ProfileCustomCopy, ActionType.Edit) && string.IsNullOrEmpty(UpdateRequest.Values.Note))
                errorList.AppendLine(SharedStringsHelper.Text("grpUserNotes", "Notes"));

            // Notes are required only when the setting does not make them optional, the user holds
            // the Edit right on ProfileCustomCopy, and the note is null or empty.
            return errorList.ToString();
        }

        /// <summary>
        /// Checks the value of fields.
        /// </summary>
        /// <returns></returns>
        private string checkValueOfFields()
        {

            // Returns rule violations found in values that are filled in, as opposed to missing
            // ones. An empty string means none were found.
            var errorList = new System.Text.StringBuilder("");

            //Check if it is an Institution or a New Person New Institution Update Request (exclude Non regular events, intern account request updates) 
            if (((UpdateRequest.GetType().Equals(typeof(InstitutionUpdateRequestBO)))
                || (UpdateRequest.GetType().Equals(typeof(NewPersonNewInstitutionUpdateRequestBO))))
                && (UpdateRequest.Values.Action != UpdateRequestVO.UpdateRequestAction.NonRegularEvents
                    && UpdateRequest.Values.Action != UpdateRequestVO.UpdateRequestAction.InternAccountRequest)
                || (UpdateRequest.Values.Action == UpdateRequestVO.UpdateRequestAction.InternChangeRequest))
            {

                //Check if changes done in GeoUnit box are not allowed
                if (AppSession.Instance.GetModuleSetting<UpdateRequestModuleSetting>().ValidateGeounitNotChangedForInstitution)
                {

                    // The GeoUnit rule applies only to InstitutionUpdateRequestBO. A
                    // NewPersonNewInstitutionUpdateRequestBO or another type makes this null, so
                    // the check is skipped.
                    var institutionUpdateRequestBO = UpdateRequest as InstitutionUpdateRequestBO;

                    // The error is added only when the original institution had an address with a
                    // GeoUnit and the updated GeoUnit id is different. Clearing the updated
                    // address also counts as a change, because the null-conditional gives a null
                    // id that differs from the original id.
                    if (institutionUpdateRequestBO != null 
                        && institutionUpdateRequestBO.OriginalBO.HasAddress
                        && institutionUpdateRequestBO.OriginalBO.Values.Address.GeoUnit != null
                        && institutionUpdateRequestBO.UpdatedBO.Values.Address?.GeoUnit?.Id != institutionUpdateRequestBO.OriginalBO.Values.Address?.GeoUnit.Id
                        )
                    {

                        // The check is controlled by ValidateGeounitNotChangedForInstitution, and
                        // a change is reported under the "ChangingGeounitNotAllowed" key.
                        errorList.AppendLine(SharedStringsHelper.Text("ChangingGeounitNotAllowed",
                                                                "Changing brick is not allowed."));
                    }
                    
                }

            }

            // The result has the same newline-separated form as checkMandatoryFields, so callers
            // can show both results the same way.
            return errorList.ToString();
        }
        /// <summary>
        /// Handles the Click event of the btnPrevious control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnPrevious_Click(object sender, EventArgs e) {
            // The step counter changes only when the tab control actually moved. If there is no
            // earlier visible tab, the counter stays the same but the labels are still refreshed.
            if (this.tabMain.PerformAction(UltraTabControlAction.SelectPrevTabVisible)) {
                this._actualStep--;
            }
            lblStepCounter.Text = String.Format(base.LocalizeKey("lblStepCounter", "Step {0}/{1}"), this._actualStep, this._availableSteps);
            // When no localized text exists, the tab key is the fallback for both the step name
            // and the step info.
            lblStepName.Text = base.LocalizeKey(this.tabMain.SelectedTab.Key, this.tabMain.SelectedTab.Key);
            lblStepInfo.Text = base.LocalizeKey(this.tabMain.SelectedTab.Key + "_Info", this.tabMain.SelectedTab.Key);
        }

        /// <summary>
        /// Handles the Click event of the btnNext control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnNext_Click(object sender, EventArgs e) {
            // The step counter goes up only when a later visible tab was selected. Because this
            // also raises SelectedTabChanging, validation can cancel the move, and in that case
            // the counter is left unchanged.
            if (this.tabMain.PerformAction(UltraTabControlAction.SelectNextTabVisible)) {
                this._actualStep++;
            }
            lblStepCounter.Text = String.Format(base.LocalizeKey("lblStepCounter", "Step {0}/{1}"), this._actualStep, this._availableSteps);
            lblStepName.Text = base.LocalizeKey(this.tabMain.SelectedTab.Key, this.tabMain.SelectedTab.Key);
            lblStepInfo.Text = base.LocalizeKey(this.tabMain.SelectedTab.Key + "_Info", this.tabMain.SelectedTab.Key);
        }

        /// <summary>
        /// Handles the SelectedTabChanging event of the tabMain control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Infragistics.Win.UltraWinTabControl.SelectedTabChangingEventArgs"/> instance containing the event data.</param>
        private void tabMain_SelectedTabChanging(object sender, SelectedTabChangingEventArgs e) {
            // Validation runs only when _skipValidation is false, and only when the application
            // setting for spring validations is on. Otherwise the tab change always goes ahead,
            // and only the button states below are set.
            if (!_skipValidation) {
                if (AppSession.Instance.GetModuleSetting<ApplicationModuleSetting>().UpdateRequestsUseSpringValidations)
                {
                    // The target tab is validated first and its result is ignored, so only a
                    // failure on the tab being left can block the move. The false and true
                    // arguments control how each call reports its result.
                    ValidateBySpring(e.Tab, false);
                    // If the current tab fails validation, the change is cancelled and the active
                    // tab is set back to it, so the user stays on the step with the error. The
                    // early return also leaves the Previous, Next, Save and Send buttons as they
                    // were.
                    if (tabMain.SelectedTab != null && !ValidateBySpring(tabMain.SelectedTab, true)) {
                        tabMain.ActiveTab = tabMain.SelectedTab;
                        e.Cancel = true;
                        return;
                    }
                }
            }
            // Previous is enabled only when some enabled tab sits before the target tab in visible
            // order. On the first step, or when every earlier tab is disabled, it stays off.
            this.btnPrevious.Enabled = false;
            foreach (UltraTab tab in tabMain.Tabs) {
                if (tab.VisibleIndex < e.Tab.VisibleIndex && tab.Enabled) {
                    this.btnPrevious.Enabled = true;
                    break;
                }
            }


            //Control for enabling 'Next' button 
            if (UpdateRequest.Values.IsNew)
            {
                // For a new account request or account change request, Next also needs at least
                // two items in optMerge. With fewer, the user cannot move past the current step.
                if (SelectedURType == UpdateRequestVO.UpdateRequestAction.AccountRequest 
                    || SelectedURType == UpdateRequestVO.UpdateRequestAction.AccountChangeRequest)
                {
                    // Next is always disabled on tabPreview, since the preview is the last step.
                    btnNext.Enabled = e.Tab.Key != "tabPreview" && (optMerge.Items.Count >= 2);
                }
                else
                {
                    btnNext.Enabled = e.Tab.Key != "tabPreview";
                }

            }else if (UpdateRequest.Values.Action == UpdateRequestVO.UpdateRequestAction.AccountRequest
                      || UpdateRequest.Values.Action == UpdateRequestVO.UpdateRequestAction.AccountChangeRequest)
            {
                // Saved requests use the same rule as new ones, but they read the action stored on
                // the request instead of SelectedURType.
                btnNext.Enabled = e.Tab.Key != "tabPreview" && (optMerge.Items.Count >= 2);
            }
            else
            {
                btnNext.Enabled = e.Tab.Key != "tabPreview";
            }

            // The diff data is rebuilt every time the preview tab is entered, so it shows what the
            // other steps hold at that moment.
            if (e.Tab.Key == "tabPreview") {
                UpdateRequest.GenerateData();
                updateRequestDiffXsltCTRL1.loadData(UpdateRequest.Values.Data, @"updateRequestDiff", @"");
                // These two assignments are overwritten just below. What decides the final state
                // of Save and Send is the next two lines.
                btnSaveUR.Enabled = true;
                btnSend.Enabled = true;
            }
            // Save is enabled only on the preview tab, and only when the module setting does not
            // disable it. Send is enabled only on the preview tab.
            btnSaveUR.Enabled = e.Tab.Key == "tabPreview" && !AppSession.Instance.GetModuleSetting<UpdateRequestModuleSetting>().URDetailDisableSaveButton;
            btnSend.Enabled = e.Tab.Key == "tabPreview";
        }


    }
}
