/*
 * Event handlers of a WinForms update-request detail form copy what the user edits in Infragistics
 * editors into the current UpdateRequest business object. The concrete request subtype
 * (institution, new person with new institution, missing sales, duplicity) decides which property
 * a handler writes, and many handlers cast UpdateRequest directly. Institution edits go into
 * _instUpd and are compared with _instBO to mark changed fields. Picking a chain provider is a
 * token-matched round trip through GuiRequestor: subscribe, show the dialog, then match, apply and
 * unsubscribe in the completion handler. Public-registry handlers look up the ICO text and either
 * open its web address or fill institution and address fields.
 */
using System;
using System.Windows.Forms;
using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.dalnetix.Client.Win.Base.Forms;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using Dalnetix.Core.Dto;
using dalnetix.Client.Win.SharedStrings.Resources;
using Dalnetix.UpdateRequest.Service.Contract.PublicRegistry;
using TelsaVio.Client.Win.Base.Services;
using static TelsaVio.Client.Win.Base.Services.GuiRequestor;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using StaticLists = TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTabControl;

namespace welvolor.dalnetix.Client.Win.App.Forms.Requests
{
    /// <summary>
    /// Summary description for UpdateRequestDetailFRM.
    /// </summary>	
    public partial class UpdateRequestDetailFRM : AppBaseForm
    {
        #region 'Person handlers'
        /// <summary>
        /// Runs only while a workplace unit is selected. The edited text becomes the display text
        /// of every lstInstUnit item whose unit Id equals the edited unit's Id, so items are
        /// matched by Id rather than by instance.
        /// </summary>
        private void lstInstUnit_Validated(object sender, EventArgs e)
        {
            if (_instUnitUpd != null)
            {
                foreach (ValueListItem vli in lstInstUnit.Items)
                {
                    if (((InstitutionUnitVO)vli.DataValue).Id == _instUnitUpd.Values.Id)
                    {
                        vli.DisplayText = lstInstUnit.Text;
                    }
                }

                // The exact type comparison excludes subclasses. The unit is also renamed in
                // cmbWpInstUnit only when it was added in this form.
                if (UpdateRequest.GetType().Equals(typeof(NewPersonNewInstitutionUpdateRequestBO)) && _instUnitWasAdded)
                {
                    foreach (ValueListItem vli in cmbWpInstUnit.Items)
                    {
                        if (((InstitutionUnitVO)vli.DataValue).Id == _instUnitUpd.Values.Id)
                        {
                            vli.DisplayText = lstInstUnit.Text;
                        }
                    }
                }
                // For institution requests, the original unit receives Clone() of the edited
                // values rather than the edited values object itself.
                if (UpdateRequest is InstitutionUpdateRequestBO)
                {
                    ((InstitutionUpdateRequestBO)UpdateRequest).OriginalBO.InstitutionUnit.Values =
                        _instUnitUpd.Values.Clone();
                }
            }
        }
        /// <summary>
        /// Wraps the selected VO in a new InstitutionUnitBO and stores it in _instUnitUpd, which
        /// lstInstUnit_Validated later uses. It is then attached to the updated or new institution,
        /// depending on the request type. Other request types only get the address refresh below.
        /// </summary>
        private void lstInstUnit_ValueChanged(object sender, EventArgs e)
        {
            if (lstInstUnit.SelectedItem != null && lstInstUnit.SelectedItem.DataValue != null)
            {
                _instUnitUpd = new InstitutionUnitBO((InstitutionUnitVO)lstInstUnit.SelectedItem.DataValue);

                if (UpdateRequest is InstitutionUpdateRequestBO)
                    ((InstitutionUpdateRequestBO)UpdateRequest).UpdatedBO.InstitutionUnit = _instUnitUpd;
                else if (UpdateRequest is NewPersonNewInstitutionUpdateRequestBO)
                    ((NewPersonNewInstitutionUpdateRequestBO)UpdateRequest).NewInstitutionBO.InstitutionUnit = _instUnitUpd;

                // nastavenie udajov v spodnej casti prevadzarne
                var address = new AddressBO(((InstitutionUnitVO)lstInstUnit.SelectedItem.DataValue).Address);
                // The section's address and contact controls are refreshed from the address of the
                // selected unit.
                updateAddress(addressEditCTRLsection, contactInformationEditCTRLsection, address.Values);
            }
        }
        /// <summary>
        /// Precondition: the form is showing a MissingSalesUpdateRequestBO, because any other type
        /// makes this cast throw InvalidCastException. The same holds for the other missing-sales
        /// handlers below.
        /// </summary>
        private void dteMissingSD_ValueChanged(object sender, EventArgs e)
        {
            ((MissingSalesUpdateRequestBO)UpdateRequest).Date = dteMissingSD.DateTime;    
        }
        /// <summary>
        /// Precondition: UpdateRequest is an InstitutionUpdateRequestBO, as the direct cast
        /// requires.
        /// </summary>
        private void dtRequestDate_ValueChanged(object sender, EventArgs e)
        {
            ((InstitutionUpdateRequestBO)UpdateRequest).RequestDate = dtRequestDate.DateTime;
        }
        private void uteMSDDistributor_Validated(object sender, EventArgs e)
        {
            // With no selection the previously stored distributor is kept, not cleared.
            if (cmbMSDDistributor.SelectedItem != null)
            {
                ((MissingSalesUpdateRequestBO)UpdateRequest).Distributor =
                    (DistributorVO)cmbMSDDistributor.SelectedItem.DataValue;
            }        
        }
        private void cmbRequestReason_Validated(object sender, EventArgs e)
        {
            if (cmbRequestReason.SelectedItem != null)
            {
                ((InstitutionUpdateRequestBO)UpdateRequest).RequestReason = (string)cmbRequestReason.SelectedItem.DataValue;
            }
        }

        /// <summary>
        /// The product list is rebuilt on each validation, so deselected products are dropped and
        /// an empty selection leaves an empty list.
        /// </summary>
        private void uteMSDProducts_Validated(object sender, EventArgs e)
        {
            ((MissingSalesUpdateRequestBO)UpdateRequest).Products.Clear();
            foreach (ProductVO productVo in multiCmbProducts.SelectedValueMembers)
            {
                ((MissingSalesUpdateRequestBO)UpdateRequest).Products.Add(productVo);
            }
        }
        private void uneMSDAmount_Validated(object sender, EventArgs e)
        {
            ((MissingSalesUpdateRequestBO)UpdateRequest).MissingAmount = decimal.Parse(numMSDAmount.Value.ToString());
        }

        private void optMerge_ValueChanged(object sender, EventArgs e)
        {
            // Nothing is changed while no merge target is checked. Once past this return,
            // btnViewDetail is always enabled.
            if (optMerge.CheckedItem == null)
                return;

            // Nastavenie objektu, s ktorym sa zlucuje
            if (UpdateRequest is DuplicityInstitutionUpdateRequestBO)
                ((DuplicityInstitutionUpdateRequestBO)UpdateRequest).UpdatedBO =
                    optMerge.CheckedItem.DataValue as InstitutionBO;
            else if (UpdateRequest is DuplicityPersonUpdateRequestBO)
                ((DuplicityPersonUpdateRequestBO)UpdateRequest).UpdatedBO =
                    optMerge.CheckedItem.DataValue as PersonBO;

            // zobrazenie informacii ak je vybrana zluc-pola
            btnViewDetail.Enabled = optMerge.CheckedItem != null;
        }
        /// <summary>
        /// Empties the list of originals to merge for either duplicity type.
        /// RefreshDuplicityMerging then redraws the merge choices from the emptied list.
        /// </summary>
        private void btnRemoveAllItems_Click(object sender, EventArgs e)
        {
            if (UpdateRequest is DuplicityInstitutionUpdateRequestBO)
                ((DuplicityInstitutionUpdateRequestBO)UpdateRequest).OriginalBOList.Clear();
            else if (UpdateRequest is DuplicityPersonUpdateRequestBO)
                ((DuplicityPersonUpdateRequestBO)UpdateRequest).OriginalBOList.Clear();
            RefreshDuplicityMerging();
        }
        private void txtUserNotesNew_Enter(object sender, EventArgs e)
        {
            // Selecting the whole placeholder on entry lets the first keystroke replace it.
            if (txtUserNotesNew.Text == _emptyNote)
                txtUserNotesNew.SelectAll();
        }
        private void txtUserNotesNew_Validated(object sender, EventArgs e)
        {
            // Text equal to the placeholder is stored as an empty note, so the placeholder itself
            // is never saved as a note.
            UpdateRequest.Values.Note = txtUserNotesNew.Text.Equals(_emptyNote) ? string.Empty : txtUserNotesNew.Text;
        }
        #endregion

        #region 'Institution handlers'
        #region 'General'
        private void btnSave_Click(object sender, EventArgs e)
        {
            // saveData(false) saves without sending and saveData(true) also sends. The dialog
            // closes with OK only when saveData returns true; otherwise the form stays open.
            if (saveData(false)) DialogResult = DialogResult.OK;
        }
        private void btnSend_Click(object sender, EventArgs e)
        {
            if (saveData(true)) DialogResult = DialogResult.OK;
        }
        #endregion
        #region 'Provider of Chain'
        private void btnPickChainProvider_Click(object sender, EventArgs e)
        {
            try
            {
                // The handler and a fresh token are set before subscribing and showing the dialog,
                // so the completion event can be matched to this request. The dialog receives
                // true, the token, "institution" and the completion notify type.
                _browseInstDL.EventHandler = browseInstChain_DialogCompleted;
                _browseInstDL.NewToken();
                GuiRequestor.Instance.OnDialogCompletedMessageHandler += _browseInstDL.EventHandler;
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.DialogBrowseInstitution, new object[] { true, _browseInstDL.Token, "institution", GuiRequestor.DialogCompletedNotifyType.DialogCompleted });
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }
        /// <summary>
        /// Events without a token, or carrying a token other than the current one, are ignored, and
        /// the handler stays subscribed for the next event.
        /// </summary>
        private void browseInstChain_DialogCompleted(object sender, DialogCompletedEventArgs e)
        {
            try
            {
                // ochrana => je nutny event token
                if (e == null || e.Token == null)
                    return;
                if (!e.Token.Equals(_browseInstDL.Token))
                    return;

                // The dialog's result and parameters are kept on _browseInstDL whether or not the
                // user confirmed.
                _browseInstDL.Parameters = e.Parameters;
                _browseInstDL.DialogResult = e.DialogResult;

                if (e.DialogResult.Equals(DialogResult.OK))
                {
                    // The first parameter is taken as the chosen institution. After ensureLoaded
                    // it becomes the single chain provider, because the list is cleared first, and
                    // its display name is shown.
                    var bo = (InstitutionBO)e.Parameters[0];
                    bo.ensureLoaded();

                    _instUpd.Values.ChainProviders.Clear();
                    _instUpd.Values.ChainProviders.Add(bo.Values);
                    teChainProvider.Text = bo.Values.DisplayName;
                }
                // The handler is removed after any matching result, OK or not, and tlpWorkplace is
                // re-enabled.
                GuiRequestor.Instance.OnDialogCompletedMessageHandler -= _browseInstDL.EventHandler;
                tlpWorkplace.Enabled = true;
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }
        #endregion
        #region 'Duplicity merge'
        /// <summary>
        /// Display detail of duplicity objects
        /// </summary>
        private void showItemsDetail()
        {
            // Opens the institution or person detail form for the checked merge candidate, passing
            // it with true. Nothing happens when no candidate is checked.
            if (optMerge.CheckedItem != null)
            {
                if (UpdateRequest is DuplicityInstitutionUpdateRequestBO)
                    GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.InstitutionDetailFRM,
                                                            new object[]
                                                                {
                                                                    (optMerge.CheckedItem.DataValue as InstitutionBO),
                                                                    true
                                                                });
                else if (UpdateRequest is DuplicityPersonUpdateRequestBO)
                    GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PersonDetailFRM,
                                                            new object[]
                                                                {
                                                                    (optMerge.CheckedItem.DataValue as PersonBO),
                                                                    true
                                                                });
            }
        }
        /// <summary>
        /// The button and a double-click on the option set both open the same detail view.
        /// </summary>
        private void btnViewDetail_Click(object sender, EventArgs e) => showItemsDetail();
        private void optMerge_DoubleClick(object sender, EventArgs e) => showItemsDetail();
        #endregion
        /// <summary>
        /// Each identifier handler writes the editor text into _instUpd and marks the editor
        /// through updateControlDisplay when the text differs from _instBO's value. The comparison
        /// is ordinal and case-sensitive, so "0123" against an original "123" is marked as changed.
        /// </summary>
        private void txtICO_Validated(object sender, EventArgs e)
        {
            _instUpd.Values.Ico = txtICO.Text;
            updateControlDisplay((UltraTextEditor)sender, !_instUpd.Values.Ico.Equals(_instBO.Values.Ico));
        }
        private void txtIBAN_Validated(object sender, EventArgs e)
        {
            _instUpd.Values.IBAN = txtIBAN.Text;
            updateControlDisplay((UltraTextEditor)sender, !_instUpd.Values.IBAN.Equals(_instBO.Values.IBAN));
        }
        private void txtDIC_Validated(object sender, EventArgs e)
        {
            _instUpd.Values.Dic = txtDIC.Text;
            updateControlDisplay((UltraTextEditor)sender, !_instUpd.Values.Dic.Equals(_instBO.Values.Dic));
        }
        private void txtIDNO2_Validated(object sender, EventArgs e)
        {
            _instUpd.Values.IdNo2 = txtIDNO2.Text;
            updateControlDisplay((UltraTextEditor)sender, !_instUpd.Values.IdNo2.Equals(_instBO.Values.IdNo2));
        }
        #endregion

        #region 'Tab control handlers'

        private void tabMain_SelectedTabChanged(object sender, SelectedTabChangedEventArgs e)
        {
            // The tab Key serves as both resource key and fallback text, and the info label uses
            // the Key with "_Info" appended. With _actualStep 2 and _availableSteps 5 the counter
            // shows "Step 2/5" in the default text.
            lblStepInfo.Text = LocalizeKey(tabMain.SelectedTab.Key + "_Info", tabMain.SelectedTab.Key);
            lblStepCounter.Text = string.Format(LocalizeKey("lblStepCounter", "Step {0}/{1}"), _actualStep, _availableSteps);
            lblStepName.Text = LocalizeKey(tabMain.SelectedTab.Key, tabMain.SelectedTab.Key);
        }
        #endregion
        #region 'Person'
        #region'Data'
        #region'Date'
        private void dtBirthdate_Validated(object sender, EventArgs e)
        {
            // Dates not later than 1 January 1800 are ignored, and the previously stored birth
            // date is kept.
            if (dtBirthdate.DateTime > new DateTime(1800, 1, 1))
                _persUpd.Values.BirthDate = dtBirthdate.DateTime;
        }
        #endregion
        #endregion
        #endregion
        #region 'Institution handling'
        #region 'Workplaces'

        /// <summary>
        /// Display bottom of section of workplace
        /// </summary>
        private void btnShowSection_Click(object sender, EventArgs e)
        {
            // Toggles the unit section, and the add and modify buttons follow its visibility.
            grpInstUnit.Visible = !grpInstUnit.Visible;
            btnAddSection.Visible = grpInstUnit.Visible;
            btnModifySection.Visible = grpInstUnit.Visible;

            btnShowSection.Text = grpInstUnit.Visible
                                      ? LocalizeKey("btnHideSection", "Hide Section")
                                      : LocalizeKey("btnShowSection", "Show Section");
            // Besides the label, the form height switches between 845 when the section is shown
            // and 689 when it is hidden.
            Height = grpInstUnit.Visible ? 845 : 689;
        }

        #endregion
        #region ARES
        private void AresOpenClick(object sender, EventArgs e)
        {
            // Builds the registry web address for the current ICO text. A null result opens
            // nothing, and any other result is passed to CommonGuiServices.OpenFile.
            var buffFile = _publicRegistry.GetWebUrl(txtICO.Text);
            if (buffFile != null)
            {
                CommonGuiServices.OpenFile(buffFile);
            }
        }

        /// <summary>
        /// Async void event handler that awaits the registry lookup. Any result other than OK shows
        /// a warning and leaves all fields untouched.
        /// </summary>
        private async void AresFillClick(object sender, EventArgs e)
        {
            var buff = await _publicRegistry.GetData(txtICO.Text);
            if (buff.Result != OperationResultDto.OpResult.OK)
            {
                StyledMessageBoxFRM.Show(Strings.MSG_Warning, Strings.MsgRecordNotFound, StyledMessageBoxFRM.StyledMessageBoxButton.Ok,
                    StyledMessageBoxFRM.StyledMessageBoxImage.Denied);
                return;
            }

            // ICO and company name are always overwritten by the registry data.
            _instUpd.Values.Ico = buff.Data.IdentityNumber;
            _instUpd.Values.CompanyName = buff.Data.SubjectName;

            // The tax number is replaced only when the registry returns a non-blank one; otherwise
            // the existing value stays.
            if (!string.IsNullOrWhiteSpace(buff.Data.IdentityTaxNumber))
            {
                _instUpd.Values.Dic = buff.Data.IdentityTaxNumber;
            }

            _instUpd.Values.Address.AddressLine1 = buff.Data.Street;

            // Appends the house number unless the street already ends with it. Street "Main" with
            // number "12" gives "Main 12", while street "Main 12" stays as it is. A null street
            // with number "12" gives " 12".
            if (!string.IsNullOrWhiteSpace(buff.Data.HouseNumber) && !(buff.Data.Street ?? string.Empty).EndsWith(buff.Data.HouseNumber))
            {
                _instUpd.Values.Address.AddressLine1 += " " + buff.Data.HouseNumber;
            }

            _instUpd.Values.Address.HouseNo = buff.Data.HouseNumber;
            _instUpd.Values.Address.City = buff.Data.City;
            _instUpd.Values.Address.Zip = buff.Data.Zip;
            _instUpd.Values.Address.Parish = buff.Data.Parish;
            // The district is looked up by name in the static list of geo units. When no unit
            // matches, the existing geo unit is kept.
            var geoUnitVo = StaticLists.GeoUnitSL.GetByName(buff.Data.District);

            if (geoUnitVo != null)
            {
                _instUpd.Values.Address.GeoUnit = geoUnitVo;
            }

            // After filling, the institution editors and the institution address and contact
            // controls are refreshed from _instUpd.
            updateInstitution(_instUpd);
            updateAddress(addressEditCTRLinst, contactInformationEditCTRLinst, _instUpd.Values.Address);
        }
        #endregion
        #endregion

        #region Clean Up
        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The designer components are disposed only on an explicit dispose, before the base
			// form releases its own resources.
			if (disposing && (components != null)) components.Dispose();
			base.Dispose(disposing);
		}
		#endregion
	}
}
