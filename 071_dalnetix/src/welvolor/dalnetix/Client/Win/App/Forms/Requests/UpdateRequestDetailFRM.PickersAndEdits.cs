/*
 * Copies user input from the update-request form's editors, pickers and browse dialogs into the
 * working objects _persUpd, _instUpd, _instUnitUpd and UpdateRequest, and validates them per tab.
 * Browse buttons create a fresh token on a dialog holder, subscribe a completion handler on
 * GuiRequestor, then ask GuiRequestor to display the dialog; the handler ignores events whose
 * token differs, applies an OK result, then unsubscribes. Validated and change events write
 * control values into the working objects, and some compare them with _instBO to mark changed
 * fields. ValidateBySpring runs the ValidationManager on the object behind a tab and highlights
 * controls found by reflection from the error providers' dotted field paths.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Core.Objects;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using static TelsaVio.Client.Win.Base.Services.GuiRequestor;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTabControl;
using Spring.Validation;
using dalnetix.Validation;


namespace welvolor.dalnetix.Client.Win.App.Forms.Requests
{
    public partial class UpdateRequestDetailFRM : AppBaseForm
    {
        /// <summary>
        /// Validate controls bound to the given tab control.
        /// </summary>
        /// <param name="ultraTab">Tab control to validate</param>
        /// <param name="showMessage">Show detailed description of invalid controls in message box</param>
        /// <returns>True if controls on the specified tab control pass validation</returns>
        private bool ValidateBySpring(UltraTab ultraTab, bool showMessage)
        {
            // Stays null when the tab key matches none of the four cases, so the highlighting and
            // message block is skipped and the method returns true.
            ValidationErrors validationErrors = null;

            var vm = Dalnetix.Core.ServiceLocator.Locator.Get<ValidationManager>();

            // Each known tab key selects one object to validate: the person, the person's
            // workplace, the institution, or the whole update request; any other key passes.
            var res =
                ultraTab.Key switch
                {
                    "tabPerson" => vm.Validate(_persUpd, out validationErrors, null, null),
                    "tabWorkplace" => vm.Validate(_persUpd.Workplace, out validationErrors, null, null),
                    "tabInstitution" => vm.Validate(_instUpd, out validationErrors, null, null),
                    "tabMissingSales" => vm.Validate(UpdateRequest, out validationErrors, null, null),
                    _ => true
                };

            if (validationErrors != null)
            {
                // Each provider is read as a dotted path of private fields starting at this form:
                // a provider "a.b" reads field a of the form, then field b of that value. When
                // GetProperty returns null or a non-control, nothing is styled.
                foreach (var prov in validationErrors.Providers)
                {
                    // An exception from reflection or SetValue is swallowed, so only that
                    // provider's control stays unmarked and the loop continues with the next
                    // provider.
                    try
                    {
                        if (GetProperty(prov, this) is System.Windows.Forms.Control ctrl)
                        {
                            // Controls exposing StyleSetName get RedStyle; only controls without
                            // it fall back to setting BackColor to a fixed RGB value.
                            System.Reflection.PropertyInfo caprop = ctrl.GetType().GetProperty("StyleSetName");
                            if (caprop != null)
                            {
                                caprop.SetValue(ctrl, RedStyle, null);
                            }
                            else
                            {
                                caprop = ctrl.GetType().GetProperty("BackColor");
                                if (caprop != null)
                                {
                                    caprop.SetValue(ctrl, System.Drawing.Color.FromArgb(255, 223, 214), null);
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                // Controls are marked even when showMessage is false; the message box needs both a
                // non-empty error set and showMessage.
                if (!validationErrors.IsEmpty && showMessage)
                {
                    // The text is the Id of each error under the "validationSummary" key, each
                    // followed by a newline, so two errors with ids A and B give "A\nB\n".
                    AppMessageBox.Show(
                        validationErrors.GetErrors("validationSummary")
                        .Aggregate(string.Empty, (agg, next) => agg + next.Id + "\n"),
                        LocalizeKey("TO_Validation_Errors", "Errors"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Stop);
                }
            }

            // The result comes from Validate alone; the highlighting above never changes it.
            return res;
        }

        /// <summary>
        /// Get property value.
        /// </summary>
        /// <param name="name">Path to given object property. Properties are delimited with dots</param>
        /// <param name="obj">Object to use as a starting point</param>
        /// <returns>Value of an evaluated object property</returns>
        public object GetProperty(string name, object obj)
        {
            // Each segment is looked up only as a non-public instance field on the runtime type of
            // the current value; public fields and properties are not found and end the walk with
            // null.
            foreach (var namepart in name.Split(new char[] { '.' }))
            {
                object context = obj;
                // A null value part way along ends the walk with null rather than throwing; for
                // "a.b" with field a holding null, the result is null.
                if (context == null) return null;
                var fi = context.GetType().GetField(namepart, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                if (fi == null) return null;
                obj = fi.GetValue(context);
            }
            // With every segment resolved, the last field's value is returned, which may itself be
            // null.
            return obj;
        }

        private void btnPickInstitution_Click(object sender, EventArgs e)
        {
            try
            {
                // The delegate is kept on _browseInstDL so the same instance can be removed from
                // the event once the dialog completes.
                _browseInstDL.EventHandler = new DialogCompletedEventHandler(browseInstWorkplace_DialogCompleted);
                // A fresh token lets the completion handler tell this request's result from other
                // dialogs' results on the shared GuiRequestor event.
                _browseInstDL.NewToken();
                // Subscribing before the dialog is requested means a completion raised while it is
                // displayed still reaches the handler.
                GuiRequestor.Instance.OnDialogCompletedMessageHandler += _browseInstDL.EventHandler;
                // The notify type DialogCompleted matches the OnDialogCompletedMessageHandler
                // event subscribed above; the duplicity pickers pass DialogCompletedExt and use
                // the Ext event instead.
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.DialogBrowseInstitution,
                    new object[] { true, _browseInstDL.Token, "institution", GuiRequestor.DialogCompletedNotifyType.DialogCompleted });
            }
            catch (Exception exc)
            {
                AppSession.showErrorMessage(exc);
            }
        }

        private void browseInstWorkplace_DialogCompleted(object sender, DialogCompletedEventArgs e)
        {
            try
            {
                // Completions carrying another token return at once without recording results or
                // unsubscribing.
                if (!e.Token.Equals(_browseInstDL.Token))
                    return;

                _browseInstDL.Parameters = e.Parameters;
                _browseInstDL.DialogResult = e.DialogResult;

                // Any other result only records Parameters and DialogResult and unsubscribes; only
                // OK applies the chosen institution.
                if (e.DialogResult.Equals(System.Windows.Forms.DialogResult.OK))
                {
                    // Choosing an existing institution clears the flag that
                    // btnCreateNewInstitution_Click sets.
                    _newInstitutionClicked = false;
                    InstitutionBO inst = (InstitutionBO)e.Parameters[0];
                    // Loaded before its Values and Address are read into the workplace.
                    inst.ensureLoaded();
                    _persUpd.Workplace.Values.Institution = inst.Values;
                    // The institution's Address is assigned directly, without the Clone that
                    // btnCopyAddress_Click uses.
                    _persUpd.Workplace.Values.Address = inst.Values.Address;
                    updateWorkplace(_persUpd.Workplace);
                    tlpWorkplace.Enabled = true;
                }

                // Removed after both OK and other results, so later completions no longer reach
                // this handler until the button is clicked again.
                GuiRequestor.Instance.OnDialogCompletedMessageHandler -= _browseInstDL.EventHandler;
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Create a new institution, which will be linked to the related person. (Unless having the institution be selected from the dialog)
        /// </summary>
        private void btnCreateNewInstitution_Click(object sender, EventArgs e)
        {
            _newInstitutionClicked = true;

            // The ReportDuplicityPerson branch keeps the existing UpdateRequest and _instUpd and
            // only changes the action; the other branch replaces both with new objects.
            if (SelectedURType == UpdateRequestVO.UpdateRequestAction.ReportDuplicityPerson)
            {
                // Both branches set four available steps and move to step 2.
                _availableSteps = 4;
                _actualStep = 2;
                tabMain.Tabs["tabPerson"].Enabled = true;
                // Reorder the tabs so they appear correctly
                tabMain.Tabs["tabPerson"].VisibleIndex = 0;
                tabMain.Tabs["tabInstitution"].VisibleIndex = 1;
                tabMain.Tabs["tabWorkplace"].VisibleIndex = 2;
                // Setting SelectedURType as well means a second click no longer matches
                // ReportDuplicityPerson and takes the else branch, replacing the request.
                UpdateRequest.Values.Action = UpdateRequestVO.UpdateRequestAction.Duplicity_Person_NewInstitution;
                SelectedURType = UpdateRequestVO.UpdateRequestAction.Duplicity_Person_NewInstitution;
            }
            else
            {
                // A fresh institution that the following request and the workplace link to.
                _instUpd = new InstitutionBO();
                _availableSteps = 4;
                _actualStep = 2;
                // Reorder the tabs so they appear correctly
                tabMain.Tabs["tabInstitution"].VisibleIndex = 1;
                tabMain.Tabs["tabWorkplace"].VisibleIndex = 2;
                // UpdateRequest is replaced, and InitializeUpdateRequest ties the new institution
                // and the current person into it.
                UpdateRequest = new NewPersonNewInstitutionUpdateRequestBO();
                UpdateRequest.Values.Action = UpdateRequestVO.UpdateRequestAction.NewPersonNewInstitution;
                SelectedURType = UpdateRequestVO.UpdateRequestAction.NewPersonNewInstitution;
                ((NewPersonNewInstitutionUpdateRequestBO)UpdateRequest).InitializeUpdateRequest(_instUpd, _persUpd);
            }
            tlpWorkplaceOptions.Visible = false;

            tabMain.Tabs["tabInstitution"].Enabled = true;
            // _skipValidation is raised only for the tab switch and lowered right after it, so
            // code reacting to the selection change sees it set only during this switch.
            _skipValidation = true;
            tabMain.SelectedTab = tabMain.Tabs["tabInstitution"];
            _skipValidation = false;
            btnCopyAddress.Visible = true;
            tlpWorkplace.Enabled = true;

            // Without a workplace no institution link is made here.
            if (_persUpd.Workplace != null)
            {
                _persUpd.Workplace.Values.Institution = _instUpd.Values;
            }
        }

        private void btnCopyAddress_Click(object sender, EventArgs e)
        {
            // Needs both a workplace and an institution address; a Clone of the address is
            // assigned rather than the institution's Address itself.
            if (_persUpd.Workplace != null && _instUpd.Values.Address != null)
            {
                _persUpd.Workplace.Values.Address = _instUpd.Values.Address.Clone();
                updateWorkplace(_persUpd.Workplace);
            }
        }

        private void btnAddItem_Click(object sender, EventArgs e)
        {
            // The request type chooses the browser: institution duplicity opens the institution
            // dialog, person duplicity opens the person dialog, and any other type does nothing.
            if (UpdateRequest is DuplicityInstitutionUpdateRequestBO)
            {
                try
                {
                    // Uses EventExtHandler and the Ext event, separate from the EventHandler used
                    // by the workplace picker, although both pickers renew the same _browseInstDL
                    // token.
                    _browseInstDL.EventExtHandler = new DialogCompletedEventHandler(browseInstDuplicity_DialogCompleted);
                    _browseInstDL.NewToken();
                    GuiRequestor.Instance.OnDialogCompletedExtMessageHandler += _browseInstDL.EventExtHandler;
                    GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.DialogBrowseInstitution,
                        new object[] { true, _browseInstDL.Token, "institution", GuiRequestor.DialogCompletedNotifyType.DialogCompletedExt });
                }
                catch (Exception exc)
                {
                    AppSession.showErrorMessage(exc);
                }
            }
            else if (UpdateRequest is DuplicityPersonUpdateRequestBO)
            {
                try
                {
                    // Same pattern as the institution branch, on the person holder
                    // _browsePersonDL.
                    _browsePersonDL.EventExtHandler = new DialogCompletedEventHandler(browsePersonDuplicity_DialogCompleted);
                    _browsePersonDL.NewToken();
                    GuiRequestor.Instance.OnDialogCompletedExtMessageHandler += _browsePersonDL.EventExtHandler;
                    // The person browse form is keyed "person" and reports through the Ext event.
                    GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PersonDataBrowse,
                        new object[] { true, _browsePersonDL.Token, "person", GuiRequestor.DialogCompletedNotifyType.DialogCompletedExt });
                }
                catch (Exception exc)
                {
                    AppSession.showErrorMessage(exc);
                }
            }
        }

        private void browsePersonDuplicity_DialogCompleted(object sender, DialogCompletedEventArgs e)
        {
            try
            {
                // Completions with another token return without changing state or unsubscribing.
                if (!e.Token.Equals(_browsePersonDL.Token))
                    return;

                _browsePersonDL.Parameters = e.Parameters;
                _browsePersonDL.DialogResult = e.DialogResult;

                if (e.DialogResult.Equals(System.Windows.Forms.DialogResult.OK))
                {
                    // The first parameter is read as an ArrayList whose items are cast to PersonBO
                    // by the loop.
                    System.Collections.ArrayList pers_list = (System.Collections.ArrayList)e.Parameters[0];

                    foreach (PersonBO pers in pers_list)
                    {
                        // Persons the list already Contains are skipped, so picking the same
                        // person again does not add a second entry.
                        if (!((DuplicityPersonUpdateRequestBO)UpdateRequest).OriginalBOList.Contains(pers))
                        {
                            // Only newly added persons are loaded, before they join
                            // OriginalBOList.
                            pers.ensureLoaded(true, false, false);
                            ((DuplicityPersonUpdateRequestBO)UpdateRequest).OriginalBOList.Add(pers);
                        }
                    }
                    // Called once after all additions, not per person.
                    RefreshDuplicityMerging();
                }

                // Unsubscribes after OK and other results alike.
                GuiRequestor.Instance.OnDialogCompletedExtMessageHandler -= _browsePersonDL.EventExtHandler;
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        private void browseInstDuplicity_DialogCompleted(object sender, DialogCompletedEventArgs e)
        {
            try
            {
                // Same token check as the person handler, against the _browseInstDL token.
                if (!e.Token.Equals(_browseInstDL.Token))
                    return;

                _browseInstDL.Parameters = e.Parameters;
                _browseInstDL.DialogResult = e.DialogResult;

                if (e.DialogResult.Equals(System.Windows.Forms.DialogResult.OK))
                {
                    System.Collections.ArrayList inst_list = (System.Collections.ArrayList)e.Parameters[0];

                    foreach (InstitutionBO inst in inst_list)
                    {
                        // Institutions already in OriginalBOList are skipped, as in the person
                        // handler.
                        if (!((DuplicityInstitutionUpdateRequestBO)UpdateRequest).OriginalBOList.Contains(inst))
                        {
                            // Loaded with the parameterless ensureLoaded, unlike the person call
                            // that passes three flags.
                            inst.ensureLoaded();
                            ((DuplicityInstitutionUpdateRequestBO)UpdateRequest).OriginalBOList.Add(inst);
                        }
                    }
                    // Called once after all additions.
                    RefreshDuplicityMerging();
                }

                // Removes the Ext handler only; the EventHandler used by the workplace picker is
                // left as it is.
                GuiRequestor.Instance.OnDialogCompletedExtMessageHandler -= _browseInstDL.EventExtHandler;
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        private void btnRemoveItem_Click(object sender, EventArgs e)
        {
            // With no item checked the click does nothing, not even a refresh.
            if (optMerge.CheckedItem == null)
                return;

            // The checked item's DataValue is cast to the element type matching the request type;
            // other request types remove nothing but still refresh.
            if (UpdateRequest is DuplicityInstitutionUpdateRequestBO)
            {
                ((DuplicityInstitutionUpdateRequestBO)UpdateRequest).OriginalBOList.Remove((InstitutionBO)optMerge.CheckedItem.DataValue);
            }
            else if (UpdateRequest is DuplicityPersonUpdateRequestBO)
            {
                ((DuplicityPersonUpdateRequestBO)UpdateRequest).OriginalBOList.Remove((PersonBO)optMerge.CheckedItem.DataValue);
            }
            // Runs whenever an item is checked, whichever branch ran.
            RefreshDuplicityMerging();
        }

        private void txtCompanyName_Validated(object sender, EventArgs e)
        {
            // The company name is stored on the institution and mirrored into the workplace's
            // institution text box.
            _instUpd.Values.CompanyName = txtCompanyName.Text;

            txtInstitution.Text = txtCompanyName.Text;

            // The change mark comes from comparing the edited name with the original _instBO name.
            updateControlDisplay((UltraTextEditor)sender, (!_instUpd.Values.CompanyName.Equals(_instBO.Values.CompanyName)));
            updateDisplay(txtCompanyName.Text);

            // An exact type check, so only NewPersonNewInstitutionUpdateRequestBO itself, not a
            // subclass, pushes the name into the workplace's institution.
            if (UpdateRequest.GetType() == typeof(NewPersonNewInstitutionUpdateRequestBO))
            {
                txtInstitution.Text = txtCompanyName.Text;
                _persUpd.Workplace.Values.Institution.CompanyName = txtCompanyName.Text;
            }
        }

        private void lstInstitutionType_Validated(object sender, EventArgs e)
        {
            lstInstitutionType.Tag = null;

            // No selection stores null as the institution type.
            _instUpd.Values.Type = lstInstitutionType.SelectedItem == null ? null :
                (InstitutionTypeVO)lstInstitutionType.SelectedItem.DataValue;

            // The change mark compares the new type with _instBO's type through
            // areValueObjectsEqual.
            updateControlDisplay((UltraComboEditor)sender, (!areValueObjectsEqual(_instUpd.Values.Type, _instBO.Values.Type)));
        }

        #region Institution Units

        private void btnAddSection_Click(object sender, EventArgs e)
        {
            // Warns only when a pending unit exists with a non-empty DisplayName; Cancel returns
            // before anything changes.
            if (_instUnitUpd != null && _instUnitUpd.Values.DisplayName != "")
            {
                if (AppMessageBox.Show(SharedStringsHelper.Text("InstUnit_YouHaveAdded", "You have already added or modified one Unit. The old one will be discarded"), SharedStringsHelper.Text("capWarning", "WARNING"), MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.Cancel)
                {
                    return;
                }
            }

            // Removes the first list item whose Id equals the current unit's Id; breaking right
            // after the Remove stops the enumeration over the collection just changed.
            foreach (ValueListItem currItem in lstInstUnit.Items)
            {
                if (((InstitutionUnitVO)currItem.DataValue).Id == _instUpd.InstitutionUnit.Values.Id)
                {
                    lstInstUnit.Items.Remove(currItem);
                    break;
                }
            }

            // The current unit's values also leave the backing list, which is rebuilt into the
            // list box below.
            _instUnitList.Remove(_instUpd.InstitutionUnit.Values);

            _instUnitUpd = new InstitutionUnitBO();
            _instUnitUpd.Values.Address = new AddressVO();
            // A placeholder name that the user replaces by typing into lstInstUnit, picked up by
            // lstInstUnit_TextChanged.
            _instUnitUpd.Values.InstUnitName = SharedStringsHelper.Text("InstUnit_added", "Added - enter real name");
            _instUnitList.Add(_instUnitUpd.Values);
            updateInstitutionUnitList();
            _instUpd.InstitutionUnit = _instUnitUpd;

            // The workplace combo ends with two items: the new unit at index 0 and an empty
            // InstitutionUnitVO labelled None at index 1, so SelectedIndex 1 selects None.
            cmbWpInstUnit.Items.Clear();
            cmbWpInstUnit.Items.Add(_instUnitUpd.Values, _instUnitUpd.Values.DisplayName);
            cmbWpInstUnit.Items.Add(new InstitutionUnitVO(), SharedStringsHelper.Text("lblNone", "None"));
            cmbWpInstUnit.SelectedIndex = 1;
            // Selects the last item in lstInstUnit.
            lstInstUnit.SelectedIndex = lstInstUnit.Items.Count - 1;

            // Takes a Clone of the institution's address when it has one; otherwise keeps the
            // empty AddressVO set above.
            _instUnitUpd.Values.Address = _instUpd.Values.Address?.Clone() ?? _instUnitUpd.Values.Address;
            updateAddress(addressEditCTRLsection, contactInformationEditCTRLsection, _instUnitUpd.Values.Address);

            lstInstUnit.Focus();
            lstInstUnit.SelectAll();
            // Marks the pending unit as added; btnModifySection_Click sets this flag to false.
            _instUnitWasAdded = true;
            enableInstUnitUpdate(true);
        }

        private void btnModifySection_Click(object sender, EventArgs e)
        {
            // While grpInstUnit is hidden the click only calls enableInstUnitUpdate(true) and
            // returns, with no warning and no reload.
            if (!grpInstUnit.Visible)
            {
                enableInstUnitUpdate(true);
                return;
            }
            // Warns whenever a unit is pending, unlike adding, which also requires a non-empty
            // DisplayName.
            if (_instUnitUpd != null)
            {
                if (AppMessageBox.Show(SharedStringsHelper.Text("InstUnit_YouHaveAdded", "You have already added or modified one Unit. The old one will be discarded"), SharedStringsHelper.Text("capWarning", "WARNING"), MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.Cancel)
                {
                    return;
                }
            }
            // Without a selection it returns after the confirmation, leaving _instUnitUpd
            // unchanged.
            if (lstInstUnit.SelectedItem == null)
            {
                return;
            }
            // The pending unit wraps the selected unit's values and becomes the institution's
            // unit.
            _instUnitUpd = new InstitutionUnitBO(((InstitutionUnitVO)lstInstUnit.SelectedItem.DataValue));
            enableInstUnitUpdate(true);
            _instUpd.InstitutionUnit = _instUnitUpd;
            _instUnitWasAdded = false;

            // Replaces _instUnitList with a fresh list for the institution, from which lstInstUnit
            // is rebuilt.
            _instUnitList = InstitutionUnitBO.listWithAddress(_instUpd.Values);

            lstInstUnit.Items.Clear();
            ValueListItem selectedItem = null;
            foreach (InstitutionUnitVO instUnit in _instUnitList)
            {
                ValueListItem item = new ValueListItem(instUnit, instUnit.DisplayName);
                lstInstUnit.Items.Add(item);
                // Matches by Id; when no unit matches, selectedItem stays null and the list box
                // selection is cleared.
                if (instUnit.Id == _instUnitUpd.Values.Id)
                {
                    selectedItem = item;
                }
            }
            lstInstUnit.SelectedItem = selectedItem;
        }

        #endregion Institution Units

        #region Person Updates

        private void txtFirstName_Validated(object sender, EventArgs e)
        {
            // The person handlers copy text as entered and, unlike the institution handlers, mark
            // no changes.
            _persUpd.Values.FirstName = txtFirstName.Text;
        }

        private void txtMiddleName_Validated(object sender, EventArgs e)
        {
            _persUpd.Values.MiddleName = txtMiddleName.Text;
        }

        private void txtLastName_Validated(object sender, EventArgs e)
        {
            _persUpd.Values.LastName = txtLastName.Text;
        }

        private void txtTitleAfter_Validated(object sender, EventArgs e)
        {
            _persUpd.Values.TitleAfter = txtTitleAfter.Text;
        }

        private void lstGender_Validated(object sender, EventArgs e)
        {
            lstGender.Tag = null;
            // No selection stores PersonGender.Unknown, since the gender is an enum value rather
            // than an object.
            _persUpd.Values.Gender = lstGender.SelectedItem == null ? PersonVO.PersonGender.Unknown :
                (PersonVO.PersonGender)lstGender.SelectedItem.DataValue;
        }

        private void lstPersonType_Validated(object sender, EventArgs e)
        {
            lstPersonType.Tag = null;

            _persUpd.Values.Type = lstPersonType.SelectedItem == null ? null :
                (PersonTypeVO)lstPersonType.SelectedItem.DataValue;
        }

        private void txtTitleBefore_Validated(object sender, EventArgs e)
        {
            _persUpd.Values.TitleBefore = txtTitleBefore.Text;
        }

        private void txtInstitution_Validated(object sender, EventArgs e)
        {
            // Writes into the workplace's institution values, which after a pick or a new
            // institution are the institution's Values.
            _persUpd.Workplace.Values.Institution.CompanyName = txtInstitution.Text;
        }

        private void cmbWpInstUnit_Validated(object sender, EventArgs e)
        {
            // The None item carries an empty InstitutionUnitVO, so choosing None stores that
            // object, not null; null is stored only with no selection.
            _persUpd.Workplace.Values.InstitutionUnit = cmbWpInstUnit.SelectedItem == null ? null :
                (InstitutionUnitVO)cmbWpInstUnit.SelectedItem.DataValue;
        }

        private void lstPosition_Validated(object sender, EventArgs e)
        {
            lstPosition.Tag = null;

            _persUpd.Workplace.Values.Position = lstPosition.SelectedItem == null ? null :
                (PositionVO)lstPosition.SelectedItem.DataValue;
        }

        private void lstSpecizalition1_Validated(object sender, EventArgs e)
        {
            lstSpecialization1.Tag = null;

            _persUpd.Workplace.Values.Specialization1 = lstSpecialization1.SelectedItem == null ? null :
                (SpecializationVO)lstSpecialization1.SelectedItem.DataValue;
        }

        private void lstSpecizalition2_Validated(object sender, EventArgs e)
        {
            lstSpecialization2.Tag = null;

            _persUpd.Workplace.Values.Specialization2 = lstSpecialization2.SelectedItem == null ? null :
               (SpecializationVO)lstSpecialization2.SelectedItem.DataValue;
        }

        private void lstSpecizalition3_Validated(object sender, EventArgs e)
        {
            lstSpecialization3.Tag = null;

            _persUpd.Workplace.Values.Specialization3 = lstSpecialization3.SelectedItem == null ? null :
                (SpecializationVO)lstSpecialization3.SelectedItem.DataValue;
        }

        #endregion Person Updates

        #region Address & Contact info changes

        private void addressEditCTRLinst_OnAddressChanged(object sender, EventArgs e)
        {
            // The address is created on demand, then all eight fields are overwritten from the
            // editor on each change.
            if (_instUpd.Values.Address == null)
            {
                _instUpd.Values.Address = new AddressVO();
            }

            _instUpd.Values.Address.AddressLine1 = addressEditCTRLinst.Line;
            _instUpd.Values.Address.City = addressEditCTRLinst.City;
            _instUpd.Values.Address.Zip = addressEditCTRLinst.Zip;
            _instUpd.Values.Address.GeoUnit = addressEditCTRLinst.District;
            _instUpd.Values.Address.Street = addressEditCTRLinst.Street;
            _instUpd.Values.Address.CitySelectedFromList = addressEditCTRLinst.CitySelected;
            _instUpd.Values.Address.StreetSelectedFromList = addressEditCTRLinst.StreetSelected;
            _instUpd.Values.Address.ZipSelectedFromList = addressEditCTRLinst.ZipSelected;
        }

        private void addressEditCTRLsection_OnAddressChanged(object sender, EventArgs e)
        {
            // Requires _instUnitUpd, which btnAddSection_Click or btnModifySection_Click sets.
            if (_instUnitUpd.Values.Address == null)
            {
                _instUnitUpd.Values.Address = new AddressVO();
            }

            _instUnitUpd.Values.Address.AddressLine1 = addressEditCTRLsection.Line;
            _instUnitUpd.Values.Address.City = addressEditCTRLsection.City;
            _instUnitUpd.Values.Address.Zip = addressEditCTRLsection.Zip;
            _instUnitUpd.Values.Address.GeoUnit = addressEditCTRLsection.District;
            _instUnitUpd.Values.Address.Street = addressEditCTRLsection.Street;
            _instUnitUpd.Values.Address.CitySelectedFromList = addressEditCTRLsection.CitySelected;
            _instUnitUpd.Values.Address.StreetSelectedFromList = addressEditCTRLsection.StreetSelected;
            _instUnitUpd.Values.Address.ZipSelectedFromList = addressEditCTRLsection.ZipSelected;
        }

        private void addressEditCTRLworkplace_OnAddressChanged(object sender, EventArgs e)
        {
            // Requires an existing workplace on _persUpd.
            if (_persUpd.Workplace.Values.Address == null)
            {
                _persUpd.Workplace.Values.Address = new AddressVO();
            }

            _persUpd.Workplace.Values.Address.AddressLine1 = addressEditCTRLworkplace.Line;
            _persUpd.Workplace.Values.Address.City = addressEditCTRLworkplace.City;
            _persUpd.Workplace.Values.Address.Zip = addressEditCTRLworkplace.Zip;
            _persUpd.Workplace.Values.Address.GeoUnit = addressEditCTRLworkplace.District;
            _persUpd.Workplace.Values.Address.Street = addressEditCTRLworkplace.Street;
            _persUpd.Workplace.Values.Address.CitySelectedFromList = addressEditCTRLworkplace.CitySelected;
            _persUpd.Workplace.Values.Address.StreetSelectedFromList = addressEditCTRLworkplace.StreetSelected;
            _persUpd.Workplace.Values.Address.ZipSelectedFromList = addressEditCTRLworkplace.ZipSelected;
        }

        private void contactInformationEditCTRLinst_OnContactInfoChanged(object sender, EventArgs e)
        {
            // Contact fields live on the same AddressVO as the address editor's fields, so both
            // handlers create it on demand and each writes only its own fields.
            if (_instUpd.Values.Address == null)
            {
                _instUpd.Values.Address = new AddressVO();
            }

            _instUpd.Values.Address.PhoneWork1 = contactInformationEditCTRLinst.PhoneWork1;
            _instUpd.Values.Address.PhoneWork2 = contactInformationEditCTRLinst.PhoneWork2;
            _instUpd.Values.Address.PhoneCell = contactInformationEditCTRLinst.PhoneCell;
            _instUpd.Values.Address.FaxWork = contactInformationEditCTRLinst.FaxWork;
            _instUpd.Values.Address.EmailWork = contactInformationEditCTRLinst.EmailWork;
        }

        private void contactInformationEditCTRLsection_OnContactInfoChanged(object sender, EventArgs e)
        {
            // Requires _instUnitUpd, like the unit address handler.
            if (_instUnitUpd.Values.Address == null)
            {
                _instUnitUpd.Values.Address = new AddressVO();
            }

            _instUnitUpd.Values.Address.PhoneWork1 = contactInformationEditCTRLsection.PhoneWork1;
            _instUnitUpd.Values.Address.PhoneWork2 = contactInformationEditCTRLsection.PhoneWork2;
            _instUnitUpd.Values.Address.PhoneCell = contactInformationEditCTRLsection.PhoneCell;
            _instUnitUpd.Values.Address.FaxWork = contactInformationEditCTRLsection.FaxWork;
            _instUnitUpd.Values.Address.EmailWork = contactInformationEditCTRLsection.EmailWork;
        }

        private void contactInformationEditCTRL1_OnContactInfoChanged(object sender, EventArgs e)
        {
            // Reads contactInformationEditWorkplace into the workplace address, which is created
            // on demand.
            if (_persUpd.Workplace.Values.Address == null)
            {
                _persUpd.Workplace.Values.Address = new AddressVO();
            }

            _persUpd.Workplace.Values.Address.PhoneWork1 = contactInformationEditWorkplace.PhoneWork1;
            _persUpd.Workplace.Values.Address.PhoneWork2 = contactInformationEditWorkplace.PhoneWork2;
            _persUpd.Workplace.Values.Address.PhoneCell = contactInformationEditWorkplace.PhoneCell;
            _persUpd.Workplace.Values.Address.FaxWork = contactInformationEditWorkplace.FaxWork;
            _persUpd.Workplace.Values.Address.EmailWork = contactInformationEditWorkplace.EmailWork;
        }

        #endregion Address & Contact info changes

        private void lstInstUnit_TextChanged(object sender, EventArgs e)
        {
            // Text typed into lstInstUnit renames the pending unit; with no pending unit the text
            // is ignored.
            if (_instUnitUpd != null)
            {
                _instUnitUpd.Values.InstUnitName = lstInstUnit.Text;
            }
        }

    }
}
