/*
 * Builds the update-request editing form's working objects and pushes them onto its controls.
 * PrepareAndRefreshObjects either creates a new request whose subtype follows SelectedURType and
 * seeds it from the first selected person or institution, or, for an existing request, loads its
 * data into the shared fields _instBO, _instUpd, _instUnitUpd and _persUpd.
 * refreshDataInstitution, updateInstitution, updatePerson and updateAddress then copy those
 * objects onto the controls. Some of them read the shared fields rather than their parameter, so
 * the fields must be set first. PrepareTabs disables the tabs that do not apply and counts the
 * ones left as steps. Each of the four refresh and update methods catches its own exceptions and
 * shows them through AppSession.showErrorMessage.
 */
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Client.Win.App.Controls;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTabControl;
using dalnetix.Client.Win.Base.Services;
using Dalnetix.WinClient.DataCheck.Business;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace welvolor.dalnetix.Client.Win.App.Forms.Requests
{
    public partial class UpdateRequestDetailFRM : AppBaseForm
    {
        /// <summary>
        /// A null UpdateRequest means a new request, built from SelectedURType and the Persons or
        /// Institutions selections. Otherwise the existing request is verified and loaded, and its
        /// business objects are copied into the form's fields. Every case of the creation branch
        /// returns early, so the closing status check only runs for existing requests.
        /// </summary>
        private void PrepareAndRefreshObjects()
        {

            // Each creation case assigns UpdateRequest before calling a refresh method, because
            // those methods branch on the request's runtime type.
            if (UpdateRequest == null)
            {
                switch (SelectedURType)
                {
                    case UpdateRequestVO.UpdateRequestAction.DeleteInstitution:
                        UpdateRequest = new DeleteInstitutionUpdateRequestBO();
                        // Institutions[0] is read without a count check here, so this action
                        // expects at least one selected institution. DeleteInstitution,
                        // ReportMissingSales and the person-deletion cases use the same pattern.
                        UpdateRequest.InitializeUpdateRequest(Institutions[0]);
                        refreshDataInstitution();
                        return;

                    case UpdateRequestVO.UpdateRequestAction.ReportDuplicityInstitution:
                        UpdateRequest = new DuplicityInstitutionUpdateRequestBO();
                        // Every selected institution is passed as one list. With an empty
                        // selection the request stays uninitialized, but the merging view is still
                        // refreshed.
                        if (Institutions.Count > 0)
                            UpdateRequest.InitializeUpdateRequest(new List<IBusinessObject>(Institutions.ToArray()));
                        RefreshDuplicityMerging();
                        return;

                    case UpdateRequestVO.UpdateRequestAction.ReportMissingSales:
                        UpdateRequest = new MissingSalesUpdateRequestBO();
                        UpdateRequest.InitializeUpdateRequest(Institutions[0]);
                        RefreshMissingSales();
                        return;

                    // Falls back to a blank InstitutionBO when no institution is selected, so
                    // later steps always have an institution to bind to.
                    case UpdateRequestVO.UpdateRequestAction.Add_Inst_Unit_Workplace:
                        UpdateRequest = new InstitutionUpdateRequestBO();
                        if (Institutions.Count > 0)
                            UpdateRequest.InitializeUpdateRequest(Institutions[0]);
                        else
                            UpdateRequest.InitializeUpdateRequest(new InstitutionBO());
                        refreshDataInstitution();
                        enableInstUnitUpdate(true);
                        // Runs after refreshDataInstitution, which has just rebound _instUpd to
                        // the request's UpdatedBO. It may also have set _instUnitUpd if that
                        // institution already held a named unit. Whatever _instUnitUpd holds now
                        // becomes the unit of the edited institution.
                        _instUpd.InstitutionUnit = _instUnitUpd;
                        return;

                    case UpdateRequestVO.UpdateRequestAction.NewInstitutionUnit:
                        UpdateRequest = new InstitutionUpdateRequestBO();
                        if (Institutions.Count > 0)
                            UpdateRequest.InitializeUpdateRequest(Institutions[0]);
                        else
                            UpdateRequest.InitializeUpdateRequest(new InstitutionBO());
                        refreshDataInstitution();
                        //add inst. unit
                        _instUnitUpd = new InstitutionUnitBO();
                        // The empty AddressVO lets the unit's values go into the list before the
                        // institution address is applied below.
                        _instUnitUpd.Values.Address = new AddressVO();
                        _instUnitUpd.Values.InstUnitName = SharedStringsHelper.Text("InstUnit_added", "Added - enter real name");
                        _instUnitList.Clear();
                        _instUnitList.Add(_instUnitUpd.Values);
                        updateInstitutionUnitList();
                        _instUpd.InstitutionUnit = _instUnitUpd;
                        lstInstUnit.SelectedIndex = lstInstUnit.Items.Count - 1;
                        // After the combo selection, the unit's address is replaced with the
                        // Clone() of the institution's address. Its section controls are then
                        // filled from it, so the new unit starts at the institution's address.
                        _instUnitUpd.Values.Address = _instUpd.Values.Address.Clone();
                        updateAddress(addressEditCTRLsection, contactInformationEditCTRLsection, _instUnitUpd.Values.Address);
                        lstInstUnit.Focus();
                        lstInstUnit.SelectAll();
                        // Records that this form created the unit, as opposed to loading one from
                        // the request.
                        _instUnitWasAdded = true;
                        enableInstUnitUpdate(true);

                        return;

                    case UpdateRequestVO.UpdateRequestAction.DeletePerson:
                    case UpdateRequestVO.UpdateRequestAction.MarkForDeletionPerson:
                        UpdateRequest = new DeletePersonUpdateRequestBO();
                        UpdateRequest.InitializeUpdateRequest(Persons[0]);
                        refreshDataPerson();
                        return;

                    case UpdateRequestVO.UpdateRequestAction.ModifyPerson:
                    case UpdateRequestVO.UpdateRequestAction.Mistake_Gender:

                    case UpdateRequestVO.UpdateRequestAction.ChangeWorkplace:
                    case UpdateRequestVO.UpdateRequestAction.Edit_Workplace__Type_Selected:
                    case UpdateRequestVO.UpdateRequestAction.Edit_Workplace__Unit_Selected:
                        // ModifyPerson always starts from a blank PersonBO, even when persons are
                        // selected. The other actions in this group take Persons[0] when the list
                        // is not empty and a blank person otherwise.
                        UpdateRequest = new PersonUpdateRequestBO();
                        // person has to be selected
                        if (SelectedURType != UpdateRequestVO.UpdateRequestAction.ModifyPerson
                            && Persons.Any())
                            UpdateRequest.InitializeUpdateRequest(Persons[0]);
                        else
                            UpdateRequest.InitializeUpdateRequest(new PersonBO());
                        refreshDataPerson();
                        return;

                    case UpdateRequestVO.UpdateRequestAction.DeleteWorkplace:
                    case UpdateRequestVO.UpdateRequestAction.ModifyInstitutionParametres:
                        UpdateRequest = new InstitutionUpdateRequestBO();
                        // DeleteWorkplace always starts from a blank InstitutionBO.
                        // ModifyInstitutionParametres uses the first selected institution when
                        // there is one.
                        if (SelectedURType != UpdateRequestVO.UpdateRequestAction.DeleteWorkplace
                            && Institutions.Any())
                            UpdateRequest.InitializeUpdateRequest(Institutions[0]);
                        else
                            UpdateRequest.InitializeUpdateRequest(new InstitutionBO());
                        refreshDataInstitution();
                        return;

                    case UpdateRequestVO.UpdateRequestAction.ReportDuplicityPerson:
                        UpdateRequest = new DuplicityPersonUpdateRequestBO();
                        if (Persons.Count > 0)
                            UpdateRequest.InitializeUpdateRequest(new List<IBusinessObject>(Persons.ToArray()));
                        RefreshDuplicityMerging();
                        return;

                    // Unlisted actions create no request. UpdateRequest stays null and the method
                    // returns before any refresh or status check.
                    default:
                        return;
                }
            }

            //load data if not empty
            UpdateRequest.VerifyObjectInstances(false);
            // Exact type comparisons are used here, so a subclass of PersonUpdateRequestBO or
            // InstitutionUpdateRequestBO would not enter these two branches. It could only match
            // one of the later `is` checks.
            if (UpdateRequest.GetType() == typeof(PersonUpdateRequestBO))
            {
                _persUpd = ((PersonUpdateRequestBO)UpdateRequest).UpdatedBO;
                tlpWorkplace.Enabled = true;
                refreshDataPerson();
                if (UpdateRequest.Values.Action == UpdateRequestVO.UpdateRequestAction.ChangeWorkplace ||
                    UpdateRequest.Values.Action == UpdateRequestVO.UpdateRequestAction.Mistake_Gender)
                {
                    if (((PersonUpdateRequestBO)UpdateRequest).UpdatedBO.Workplace != null)
                    {
                        // For ChangeWorkplace and Mistake_Gender with a workplace, _instUpd is
                        // built from the workplace's institution values. refreshDataInstitution
                        // keeps that object, because a PersonUpdateRequestBO matches neither of
                        // its rebinding branches.
                        _instUpd = new InstitutionBO(((PersonUpdateRequestBO)UpdateRequest).UpdatedBO.Workplace.Values.Institution);
                        refreshDataInstitution();
                    }
                }
            }
            else if (UpdateRequest.GetType() == typeof(InstitutionUpdateRequestBO))
            {
                // _instBO holds the request's original institution and _instUpd the edited one.
                // The unit comes from the edited institution.
                _instBO = ((InstitutionUpdateRequestBO)UpdateRequest).OriginalBO;
                _instUpd = ((InstitutionUpdateRequestBO)UpdateRequest).UpdatedBO;
                _instUnitUpd = _instUpd.InstitutionUnit;

                if (_instUnitUpd != null)
                {
                    // The unit group is shown when any of name, address line, city or work phone
                    // differs from "". A null value also differs from "", so it counts as filled.
                    if (_instUnitUpd.Values.InstUnitName != "" || _instUnitUpd.Values.Address.AddressLine1 != "" || _instUnitUpd.Values.Address.City != "" || _instUnitUpd.Values.Address.PhoneWork1 != "")
                    {
                        grpInstUnit.Visible = true;
                    }

                }
                refreshDataInstitution();
            }
            else if (UpdateRequest.GetType() == typeof(NewPersonNewInstitutionUpdateRequestBO))
            {
                // LoadData must run before the new person and institution are read. Both _instBO
                // and _instUpd point at the same NewInstitutionBO, so original and edited
                // institution are one object here.
                UpdateRequest.LoadData();
                _instBO = ((NewPersonNewInstitutionUpdateRequestBO)UpdateRequest).NewInstitutionBO;
                _instUpd = ((NewPersonNewInstitutionUpdateRequestBO)UpdateRequest).NewInstitutionBO;
                _persUpd = ((NewPersonNewInstitutionUpdateRequestBO)UpdateRequest).NewPersonBO;
                refreshDataInstitution();
                refreshDataPerson();
            }
            else if (UpdateRequest is DuplicityPersonUpdateRequestBO)
            {
                // Duplicity requests load their data and then refresh the merging view. The person
                // and institution variants are handled alike.
                UpdateRequest.LoadData();
                RefreshDuplicityMerging();
            }
            else if (UpdateRequest is DuplicityInstitutionUpdateRequestBO)
            {
                UpdateRequest.LoadData();
                RefreshDuplicityMerging();
            }
            else if (UpdateRequest is DeletePersonUpdateRequestBO)
            {
                // Deletion requests only load data here; no controls are refreshed in this branch.
                UpdateRequest.LoadData();
            }
            else if (UpdateRequest is DeleteInstitutionUpdateRequestBO)
            {
                UpdateRequest.LoadData();
            }
            else if (UpdateRequest is MissingSalesUpdateRequestBO)
            {
                UpdateRequest.LoadData();
                RefreshMissingSales();
            }

            // Reached only for existing requests, so a rejected request is shown without its save
            // button. New requests always keep the button.
            if (UpdateRequest.Values.Status == UpdateRequestVO.UpdateRequestStatus.Rejected)
                btnSaveUR.Visible = false;
        }

        /// <summary>
        /// Disables the tabs that do not apply to SelectedURType and then adds the count of enabled
        /// tabs to _availableSteps. Actions without a case leave every tab enabled. The counter is
        /// added to rather than reset, so any earlier value is kept.
        /// </summary>
        private void PrepareTabs()
        {
            switch (SelectedURType)
            {
                case UpdateRequestVO.UpdateRequestAction.NewInstitutionUnit:
                case UpdateRequestVO.UpdateRequestAction.Add_Inst_Unit_Workplace:
                    //institution unit
                    tabMain.Tabs["tabPerson"].Enabled = false;
                    tabMain.Tabs["tabWorkplace"].Enabled = false;
                    tabMain.Tabs["tabDuplicity"].Enabled = false;
                    tabMain.Tabs["tabMissingSales"].Enabled = false;
                    grpInstitution.Enabled = false;
                    grpInstUnit.Visible = true;
                    flpInstitutionButtons.Visible = false;
                    
                    // The unit-editing layout shows the extra unit group, so the form is given a
                    // fixed height of 750.
                    this.Height = 750;

                    break;

                case UpdateRequestVO.UpdateRequestAction.DeleteInstitution:
                case UpdateRequestVO.UpdateRequestAction.DeletePerson:
                case UpdateRequestVO.UpdateRequestAction.MarkForDeletionPerson:
                    //person
                    tabMain.Tabs["tabPerson"].Enabled = false;
                    tabMain.Tabs["tabWorkplace"].Enabled = false;
                    //institution
                    tabMain.Tabs["tabInstitution"].Enabled = false;
                    tabMain.Tabs["tabDuplicity"].Enabled = false;
                    tabMain.Tabs["tabMissingSales"].Enabled = false;
                    break;

                case UpdateRequestVO.UpdateRequestAction.ModifyPersonAddWorkplace:
                    //duplicity
                    tabMain.Tabs["tabDuplicity"].Enabled = false;
                    tabMain.Tabs["tabMissingSales"].Enabled = false;
                    //person
                    tlpWorkplace.Enabled = true;
                    // Actions that work on a given workplace enable the workplace panel but hide
                    // its option row.
                    tlpWorkplaceOptions.Visible = false;
                    break;

                case UpdateRequestVO.UpdateRequestAction.ModifyInstitutionParametres:
                    //person 
                    tabMain.Tabs["tabPerson"].Enabled = false;
                    tabMain.Tabs["tabWorkplace"].Enabled = false;
                    tabMain.Tabs["tabDuplicity"].Enabled = false;
                    tabMain.Tabs["tabMissingSales"].Enabled = false;
                    break;

                case UpdateRequestVO.UpdateRequestAction.ModifyPerson:
                    //institution
                    tabMain.Tabs["tabInstitution"].Enabled = false;
                    tabMain.Tabs["tabDuplicity"].Enabled = false;
                    tabMain.Tabs["tabMissingSales"].Enabled = false;
                    //person
                    tlpWorkplace.Enabled = Persons != null && Persons.Count > 0;
                    break;

                case UpdateRequestVO.UpdateRequestAction.Edit_Workplace__Unit_Selected:
                    //institution
                    tabMain.Tabs["tabInstitution"].Enabled = false;
                    //duplicity
                    tabMain.Tabs["tabDuplicity"].Enabled = false;
                    tabMain.Tabs["tabMissingSales"].Enabled = false;
                    //person
                    tlpWorkplace.Enabled = true;
                    tlpWorkplaceOptions.Visible = false;
                    break;

                case UpdateRequestVO.UpdateRequestAction.ChangeWorkplace:
                case UpdateRequestVO.UpdateRequestAction.Mistake_Gender:
                    //person
                    tabMain.Tabs["tabPerson"].Enabled = false;
                    //institution
                    tabMain.Tabs["tabInstitution"].Enabled = false;
                    tabMain.Tabs["tabDuplicity"].Enabled = false;
                    tabMain.Tabs["tabMissingSales"].Enabled = false;
                    break;

                case UpdateRequestVO.UpdateRequestAction.DeleteWorkplace:
                    //person 
                    tabMain.Tabs["tabPerson"].Enabled = false;
                    tabMain.Tabs["tabWorkplace"].Enabled = false;
                    tabMain.Tabs["tabDuplicity"].Enabled = false;
                    tabMain.Tabs["tabMissingSales"].Enabled = false;
                    break;

                case UpdateRequestVO.UpdateRequestAction.ReportDuplicityInstitution:
                case UpdateRequestVO.UpdateRequestAction.ReportDuplicityPerson:
                    //person
                    tabMain.Tabs["tabPerson"].Enabled = false;
                    tabMain.Tabs["tabWorkplace"].Enabled = false;
                    //institution
                    tabMain.Tabs["tabInstitution"].Enabled = false;
                    tabMain.Tabs["tabMissingSales"].Enabled = false;
                    break;

                case UpdateRequestVO.UpdateRequestAction.ReportMissingSales:
                    //person
                    tabMain.Tabs["tabPerson"].Enabled = false;
                    tabMain.Tabs["tabWorkplace"].Enabled = false;
                    //institution
                    tabMain.Tabs["tabInstitution"].Enabled = false;
                    tabMain.Tabs["tabDuplicity"].Enabled = false;
                    break;
            }

            // Example: for ModifyInstitutionParametres four named tabs are disabled, so only the
            // remaining enabled tabs, tabInstitution among them, increase _availableSteps.
            foreach (UltraTab _tab in tabMain.Tabs)
            {
                if (_tab.Enabled)
                    _availableSteps++;
            }
        }

        /// <summary>
        /// Fills the institution tab from _instUpd. For institution and new-person-new-institution
        /// requests, _instUpd is first rebound to the request's own object. For other request
        /// types, whatever the caller placed in _instUpd is shown.
        /// </summary>
        private void refreshDataInstitution()
        {
            try
            {
                if (UpdateRequest is InstitutionUpdateRequestBO)
                {
                    _instUpd = ((InstitutionUpdateRequestBO)UpdateRequest).UpdatedBO;
                }
                else if (UpdateRequest.GetType().Equals(typeof(NewPersonNewInstitutionUpdateRequestBO)))
                {
                    _instUpd = ((NewPersonNewInstitutionUpdateRequestBO)UpdateRequest).NewInstitutionBO;
                }

                updateInstitution(_instUpd); //Update_UI
                updateAddress(addressEditCTRLinst, contactInformationEditCTRLinst, _instUpd.Values.Address);//Update_UI
                // Rebuilds the unit list from the institution's values. Then, if the institution
                // carries a unit with a non-empty name, that unit is appended and becomes
                // _instUnitUpd.
                _instUnitList = InstitutionUnitBO.listWithAddress(_instUpd.Values);

                if (_instUpd.InstitutionUnit != null && _instUpd.InstitutionUnit.Values.InstUnitName != "")
                {
                    _instUnitList.Add(_instUpd.InstitutionUnit.Values);
                    _instUnitUpd = _instUpd.InstitutionUnit;
                }
                updateInstitutionUnitList();

                // Selection happens after updateInstitutionUnitList, so the appended unit is
                // already in the combo when it is selected.
                if (_instUpd.InstitutionUnit != null && _instUpd.InstitutionUnit.Values.InstUnitName != "")
                {
                    setComboBoxItem(lstInstUnit, _instUnitUpd.Values);
                }

                //if the selected institution id has been loaded to combo but since it was removed from catalogue...
                if (_instUpd.Values.Type != null
                    && !InstitutionTypeSLFilteredByModuleSettingsForCR.List.Any(t => t.TypeKey == _instUpd.Values.Type.TypeKey))
                {
                    // A type no longer in the filtered catalogue is inserted at index 0 and
                    // selected. The combo can then still display the stored value.
                    lstInstitutionType.Items.Insert(0, _instUpd.Values.Type, _instUpd.Values.Type.DisplayName);
                    lstInstitutionType.SelectedIndex = 0;
                }
                //freeze institution type if selected and user does not have rights to modify it
                lstInstitutionType.Enabled = (!(UpdateRequest is InstitutionUpdateRequestBO)
                                                || _instUpd.Values.Type == null
                                                || AppSession.Instance.IsUserInRole(SectionType.UPDATE_UPPER_USE, ActionType.INSTITUTION_TYPE_CR));

                // The request date and reason are read only for an InstitutionUpdateRequestBO;
                // other request types keep the current values.
                if (UpdateRequest is InstitutionUpdateRequestBO)
                {
                    // DateTime.MinValue means no request date is set, and the date control then
                    // keeps its current value.
                    if (((InstitutionUpdateRequestBO)UpdateRequest).RequestDate != DateTime.MinValue)
                        dtRequestDate.Value = ((InstitutionUpdateRequestBO)UpdateRequest).RequestDate;
                    cmbRequestReason.Value = ((InstitutionUpdateRequestBO)UpdateRequest).RequestReason;
                }

                // Profiles are prepared and inserted last, after the institution fields and type
                // are in place.
                PrepareProfiles(false, grpInstitutionProfile);
                InsertProfiles(tlpInstitutionProfile);

            }
            catch (Exception exc)
            {
                AppSession.showErrorMessage(exc);
            }
        }

        /// <summary>
        /// Copies the institution's name, type and identifiers into the controls. The caption,
        /// notes and chain provider come from _instUpd and the request, not from pInstitution,
        /// which matches only when the caller passes _instUpd.
        /// </summary>
        private void updateInstitution(InstitutionBO pInstitution)
        {
            try
            {
                txtCompanyName.Text = pInstitution.Values.CompanyName;
                txtInstitution.Text = pInstitution.Values.CompanyName;

                if (pInstitution.Values.Type != null)
                {
                    // The type is resolved through the catalogue by Id, so the combo receives the
                    // catalogue's instance rather than the object stored on the institution.
                    setComboBoxItem(lstInstitutionType,
                        DramerexTypeSL<InstitutionTypeVO>.Instance.GetItemById(pInstitution.Values.Type.Id));
                }

                // An empty auto print name shows the "[name not entered]" placeholder instead of a
                // blank caption.
                lblObjectName.Text = _instUpd.Values.getAutoPrintName().Equals("") ? "[name not entered]" : _instUpd.Values.getAutoPrintName();

                txtUserNotesOld.Text = UpdateRequest.Values.Note;
                if (_instUpd.Values.ChainProviders != null && _instUpd.Values.ChainProviders.Count > 0)
                {
                    // Only the first chain provider is shown, cast to InstitutionVO for its
                    // display name.
                    teChainProvider.Text = ((InstitutionVO)_instUpd.Values.ChainProviders[0]).DisplayName;
                }

                txtICO.Text = pInstitution.Values.Ico;
                txtIBAN.Text = pInstitution.Values.IBAN;
                txtDIC.Text = pInstitution.Values.Dic;
                txtIDNO2.Text = pInstitution.Values.IdNo2;
            }
            catch (Exception exc)
            {
                AppSession.showErrorMessage(exc);
            }
        }

        /// <summary>
        /// Copies the person's names, type, gender and birth date into the person controls. The
        /// caption is taken from _persUpd rather than pPerson.
        /// </summary>
        private void updatePerson(PersonBO pPerson)
        {
            try
            {
                this.txtTitleBefore.Text = pPerson.Values.TitleBefore;
                this.txtTitleAfter.Text = pPerson.Values.TitleAfter;
                this.txtFirstName.Text = pPerson.Values.FirstName;
                this.txtLastName.Text = pPerson.Values.LastName;
                this.txtMiddleName.Text = pPerson.Values.MiddleName;

                // The type is matched against LocalPersonTypeSL with Equals. When nothing matches,
                // FirstOrDefault passes null to setComboBoxItem.
                setComboBoxItem(lstPersonType, LocalPersonTypeSL.List.FirstOrDefault(t => t.Equals(pPerson.Values.Type)));
                setComboBoxItem(lstGender, pPerson.Values.Gender);

                lblObjectName.Text = _persUpd.Values.getAutoPrintName().Equals("") ? "[name not entered]" : _persUpd.Values.getAutoPrintName();

                // A null BirthDate leaves the date control at whatever value it already holds.
                if (pPerson.Values.BirthDate != null)
                {
                    dtBirthdate.DateTime = pPerson.Values.BirthDate.Value;
                }

            }
            catch (Exception exc)
            {
                AppSession.showErrorMessage(exc);
            }
        }



        /// <summary>
        /// Shows an address in an address control and a contact control. It also writes the
        /// control's street and zip-selection state back into pAddress, so calling it changes the
        /// AddressVO.
        /// </summary>
        private void updateAddress(AddressEditCTRL pAddressControl, ContactInformationEditCTRL pContactControl, AddressVO pAddress)
        {
            try
            {
                // Change notification is suspended while the fields are set one by one, so the
                // control does not react to each intermediate value.
                pAddressControl.SuspendChangeNotification = true;

                pAddressControl.Street = pAddress.Street;
                // The district is looked up from the address's GeoUnit reference instead of being
                // stored on the address.
                pAddressControl.District = GeoUnitSL.Instance.getDistrictByObjRef(pAddress.GeoUnit);

                pAddressControl.City = pAddress.City;
                pAddressControl.Line = pAddress.AddressLine1;
                pAddressControl.Zip = pAddress.Zip;

                // Notification is re-enabled before the control's values are read back into the
                // address.
                pAddressControl.SuspendChangeNotification = false;

                // The street and ZipSelected are read back from the control, so pAddress ends up
                // holding the control's own form of those values.
                pAddress.Street = pAddressControl.Street;
                pAddress.ZipSelectedFromList = pAddressControl.ZipSelected;

                // Phone, fax and e-mail go only one way, from the address into the contact
                // control.
                pContactControl.PhoneWork1 = pAddress.PhoneWork1;
                pContactControl.PhoneWork2 = pAddress.PhoneWork2;
                pContactControl.PhoneCell = pAddress.PhoneCell;
                pContactControl.FaxWork = pAddress.FaxWork;
                pContactControl.EmailWork = pAddress.EmailWork;
            }
            catch (Exception exc)
            {
                AppSession.showErrorMessage(exc);
            }
        }
    }
}
