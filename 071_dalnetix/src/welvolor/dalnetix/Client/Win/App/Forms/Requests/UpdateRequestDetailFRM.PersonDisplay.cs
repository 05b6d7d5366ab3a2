/*
 * Fills the person, workplace, profile, duplicate-merge and missing-sales parts of the update
 * request detail form from the current UpdateRequest, and styles controls that changed or are
 * required. refreshDataPerson takes the person out of the request, shows it through updatePerson,
 * copies the first listed institution into its workplace, and then calls updateWorkplace, which
 * selects combo entries through the setComboBoxItem overloads and fills address and contact
 * controls through updateAddress. PrepareProfiles then rebuilds UpdateRequest.UpdatedProfiles from
 * the module setting's profile list, and InsertProfiles must run after it because it creates one
 * editor per entry of that list. Exceptions in the person refresh are caught and shown through
 * AppSession instead of being thrown on.
 */
namespace welvolor.dalnetix.Client.Win.App.Forms.Requests
{
    using Seltevan.Common.Utils;
    using TelsaVio.Client.Win.Base.Services;
    using TelsaVio.Core.Objects;
    using TelsaVio.Core.Values;
    using welvolor.dalnetix.Client.Win.App.Controls;
    using TelsaVio.Client.Win.App.Controls.Profiles;
    using welvolor.dalnetix.Core.Objects;
    using welvolor.dalnetix.Core.Values.ModuleSettings;
    using Infragistics.Win;
    using Infragistics.Win.Misc;
    using Infragistics.Win.UltraWinEditors;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using welvolor.dalnetix.Client.Win.Base.Controls;
    using TelsaVio.Core.Objects.StaticLists;

    public partial class UpdateRequestDetailFRM : AppBaseForm
    {
        #region methods
        #region person

        /// <summary>
        /// Shows one workplace in the workplace controls. Any exception, for example from a null
        /// pWorkplace or a workplace without an institution, is shown as an error and leaves the
        /// remaining controls unfilled.
        /// </summary>
        private void updateWorkplace(WorkplaceBO pWorkplace)
        {
            try
            {
                txtInstitution.Text = pWorkplace.Values.Institution.CompanyName;
                
                // GetType().Equals is an exact type match, so a subclass of
                // NewPersonNewInstitutionUpdateRequestBO would take the else branch and get the
                // institution's stored units.
                if (UpdateRequest.GetType().Equals(typeof(NewPersonNewInstitutionUpdateRequestBO)))
                {
                    cmbWpInstUnit.Items.Clear();
                    // For a request that creates both person and institution, the unit combo
                    // offers only the new unit and a "None" entry that holds an empty
                    // InstitutionUnitVO, not null.
                    cmbWpInstUnit.Items.Add(_instUnitUpd.Values, _instUnitUpd.Values.DisplayName);
                    cmbWpInstUnit.Items.Add(new InstitutionUnitVO(), SharedStringsHelper.Text("lblNone", "None"));
                }
                else
                {
                    cmbWpInstUnit.ResetItems();
                    foreach (InstitutionUnitVO lInstUnitVO in InstitutionUnitBO.list(pWorkplace.Values.Institution))
                    {
                        cmbWpInstUnit.Items.Add(lInstUnitVO, lInstUnitVO.DisplayName);
                    }
                }
                // Selection runs after the item list is rebuilt, because the overloads search only
                // the items present at call time.
                setComboBoxItem(cmbWpInstUnit, pWorkplace.Values.InstitutionUnit);
                setComboBoxItem(lstPosition, pWorkplace.Values.Position);
                setComboBoxItem(lstSpecialization1, SpecializationSL.Instance.getItemByObjRef(pWorkplace.Values.Specialization1));
                setComboBoxItem(lstSpecialization2, SpecializationSL.Instance.getItemByObjRef(pWorkplace.Values.Specialization2));
                setComboBoxItem(lstSpecialization3, SpecializationSL.Instance.getItemByObjRef(pWorkplace.Values.Specialization3));

                updateAddress(addressEditCTRLworkplace, contactInformationEditWorkplace, pWorkplace.Values.Address);

            }
            catch (Exception lEx)
            {
                AppSession.showErrorMessage(lEx);
            }

        }

        /// <summary>
        /// Rebuilds lstInstUnit from _instUnitList and disables it when the list is empty, so an
        /// institution without units shows an inactive box.
        /// </summary>
        private void updateInstitutionUnitList()
        {
            lstInstUnit.Items.Clear();
            foreach (InstitutionUnitVO lInstUnitVO in _instUnitList)
            {
                lstInstUnit.Items.Add(lInstUnitVO, lInstUnitVO.DisplayName);
            }
            lstInstUnit.Enabled = _instUnitList.Count > 0;
        }

        /// <summary>
        /// Selects the item whose BaseVO Id equals pItem.Id. A null pItem leaves the current
        /// selection unchanged, unlike the object overload, which clears it. Every item's DataValue
        /// is cast to BaseVO. The loop does not stop at a match, so with duplicate Ids the last
        /// matching item stays selected, and with no match the previous selection remains.
        /// </summary>
        private void setComboBoxItem(UltraComboEditor pCbo, BaseVO pItem)
        {
            if (pItem == null) return;
            foreach (ValueListItem lItem in pCbo.Items)
            {
                if (((BaseVO)lItem.DataValue).Id.Equals(pItem.Id))
                {
                    pCbo.SelectedItem = lItem;
                }
            }
        }

        /// <summary>
        /// A null pItem clears the selection (SelectedIndex -1). Items with a null DataValue are
        /// skipped. Value objects are matched by IsIdEqual, so a copy with the same Id but other
        /// field values still matches; any other value uses Equals. As in the BaseVO overload, the
        /// last match wins and no match keeps the old selection.
        /// </summary>
        private void setComboBoxItem(UltraComboEditor pCbo, object pItem)
        {
            if (pItem == null)
            {
                pCbo.SelectedIndex = -1;
                return;
            }
            foreach (ValueListItem lItem in pCbo.Items)
            {
                if (lItem.DataValue != null)
                {
                    if (pItem is IValueObject)
                    {
                        if (((IValueObject)lItem.DataValue).IsIdEqual((IValueObject)pItem))
                            pCbo.SelectedIndex = pCbo.Items.IndexOf(lItem);
                    }
                    else
                    {
                        if (lItem.DataValue.Equals(pItem))
                            pCbo.SelectedIndex = pCbo.Items.IndexOf(lItem);
                    }
                }
            }
        }
        /// <summary>
        /// Loads the person part of the request into the form. If the request is neither a
        /// PersonUpdateRequestBO nor a NewPersonNewInstitutionUpdateRequestBO, _persUpd keeps
        /// whatever it held before.
        /// </summary>
        private void refreshDataPerson()
        {
            try
            {
                // persons
                if (UpdateRequest is PersonUpdateRequestBO)
                {
                    _persUpd = ((PersonUpdateRequestBO)UpdateRequest).UpdatedBO;
                }
                else if (UpdateRequest.GetType().Equals(typeof(NewPersonNewInstitutionUpdateRequestBO)))
                {
                    _persUpd = ((NewPersonNewInstitutionUpdateRequestBO)UpdateRequest).NewPersonBO;
                }

                // base
                updatePerson(_persUpd);

                // institution
                if (Institutions?.Count > 0)
                {
                    // Only the first institution is used. ensureLoaded runs before its Values are
                    // read, and the workplace's institution and address are overwritten with the
                    // institution's own before the workplace is displayed.
                    InstitutionBO lInstBO = Institutions[0];
                    lInstBO.ensureLoaded();
                    _persUpd.Workplace.Values.Institution = lInstBO.Values;
                    _persUpd.Workplace.Values.Address = lInstBO.Values.Address;
                    tlpWorkplace.Enabled = true;
                }

                updateWorkplace(_persUpd.Workplace);

                txtUserNotesOld.Text = UpdateRequest.Values.Note;
                txtOperatorNotes.Text = UpdateRequest.Values.OpNote;
                
                // A person type missing from the filtered type list is inserted at the top and
                // selected, so the stored value stays visible even though the list would not
                // normally offer it.
                if (_persUpd.Values.Type != null && !global::dalnetix.Client.Win.Base.Services.LocalPersonTypeSLFilteredByModuleSettingsForCR.List.Any(t => t.TypeKey == _persUpd.Values.Type.TypeKey))
                {
                    lstPersonType.Items.Insert(0, _persUpd.Values.Type, _persUpd.Values.Type.DisplayName);
                    lstPersonType.SelectedIndex = 0;
                }

                // Must run before InsertProfiles, which builds its editors from the list
                // PrepareProfiles assigns.
                PrepareProfiles(true, grpPersonProfile);
                InsertProfiles(tlpPersonProfile);
            }
            catch (Exception e)
            {
                AppSession.showErrorMessage(e);
            }
        }

        /// <summary>
        /// Builds the editable profile list from the module setting's ProfilesOnUR, filtered to
        /// personal or institutional entries. Example: settings list Ids 5 and 9, and the request
        /// holds 9 with value V plus 7; the result is item 5 with an empty value and item 9 with V,
        /// in settings order, and 7 is dropped.
        /// </summary>
        private void PrepareProfiles(bool isPersonal, UltraGroupBox grp)
        {
            var profilesFromURSettings =
                TelsaVio.Client.Win.Base.Services.AppSession.Instance
                    .GetModuleSetting<UpdateRequestModuleSetting>().ProfilesOnUR
                .Where(x => isPersonal ? x.IsPersonal: x.IsInstitutional)
                .ToList();

            // The catalog is the items of each profile group plus the items of their direct
            // subgroups; Union removes duplicates by default equality. Deeper subgroup levels are
            // not searched.
            var all = (isPersonal
                    ? TelsaVio.Client.Win.Base.Services.AppSession.Instance.PersonProfiles.SelectMany(x => x.Items)
                        .Union(TelsaVio.Client.Win.Base.Services.AppSession.Instance.PersonProfiles
                            .SelectMany(x => x.SubGroups).SelectMany(z => z.Items))
                    : TelsaVio.Client.Win.Base.Services.AppSession.Instance.InstitutionProfiles.SelectMany(x => x.Items)
                        .Union(TelsaVio.Client.Win.Base.Services.AppSession.Instance.InstitutionProfiles
                            .SelectMany(x => x.SubGroups).SelectMany(z => z.Items)));

            // The group box is hidden when the settings list no profiles for this side.
            grp.Visible = profilesFromURSettings.Count > 0;
            
            var editableprofiles = new List<DynFldItemVO>();
            foreach (var profile in profilesFromURSettings)
            {
                // The catalog item, not the request's copy, is what gets edited; it takes the
                // request's value when one exists, otherwise a new empty ItemValue.
                var profileItem = all.FirstOrDefault(x => x.Id == profile.ProfileID);

                var profileFromUR = UpdateRequest.UpdatedProfiles.FirstOrDefault(x => x.Id == profile.ProfileID);

                if (profileFromUR == null)
                {
                    UpdateRequest.UpdatedProfiles.Add(profileItem);
                    profileItem.Value = new DynFldItemVO.ItemValue();
                }
                else
                    profileItem.Value = profileFromUR.Value;
                
                editableprofiles.Add(profileItem);
            }

            // Replacing the whole list drops every request profile not named in the settings and
            // fixes the order to the settings order.
            UpdateRequest.UpdatedProfiles = editableprofiles;
        }

        /// <summary>
        /// Clears the panel, then adds one editable ValueEditorCTRL per entry of UpdatedProfiles,
        /// each filling its cell, so calling it again does not duplicate editors.
        /// </summary>
        private void InsertProfiles(TableLayoutPanel targetPanel)
        {
            targetPanel.Controls.Clear();
            
            foreach (var prof in UpdateRequest.UpdatedProfiles)
            {
                ValueEditorCTRL ctrl = new ValueEditorCTRL()
                {
                    Location = new Point(0, 0), 
                    IGStyleSetName = IGStyleSetName,
                    OverrideAllowEdit = true,
                    ShowRelation = false,
                    Size = new Size(330, 50),
                    Item = prof,
                    Dock = DockStyle.Fill
                };
                targetPanel.Controls.Add(ctrl);
            }
        }

        private void enableInstUnitUpdate(bool pEnable)
        {
            grpInstUnit.Visible = pEnable;
        }

        /// <summary>
        /// A changed value gets a solid red border in the VisualStudio2005 style; otherwise the
        /// OfficeXP style, empty border colour and default border are restored. The text editor
        /// overload below applies the same two states.
        /// </summary>
        private void updateControlDisplay(UltraComboEditor pControl, bool pValueChanged)
        {
            if (pValueChanged)
            {
                pControl.DisplayStyle = EmbeddableElementDisplayStyle.VisualStudio2005;
                pControl.Appearance.BorderColor = Color.Red;
                pControl.BorderStyle = UIElementBorderStyle.Solid;
            }
            else
            {
                pControl.DisplayStyle = EmbeddableElementDisplayStyle.OfficeXP;
                pControl.Appearance.BorderColor = Color.Empty;
                pControl.BorderStyle = UIElementBorderStyle.Default;
            }
        }

        private void updateControlDisplay(UltraTextEditor pControl, bool pValueChanged)
        {
            if (pValueChanged)
            {
                pControl.DisplayStyle = EmbeddableElementDisplayStyle.VisualStudio2005;
                pControl.Appearance.BorderColor = Color.Red;
                pControl.BorderStyle = UIElementBorderStyle.Solid;
            }
            else
            {
                pControl.DisplayStyle = EmbeddableElementDisplayStyle.OfficeXP;
                pControl.Appearance.BorderColor = Color.Empty;
                pControl.BorderStyle = UIElementBorderStyle.Default;
            }
        }

        /// <summary>
        /// Two nulls are equal and one null is not. Two value objects compare by Id only, so two
        /// VOs with Id 4 and different names count as equal. Other values use Equals. An exception
        /// is shown and counts as not equal.
        /// </summary>
        private bool areValueObjectsEqual(object pVal1, object pVal2)
        {
            try
            {
                if (pVal1 == null || pVal2 == null)
                {
                    return (pVal1 == null && pVal2 == null);
                }
                if (pVal1 is IValueObject && pVal2 is IValueObject)
                {
                    return ((IValueObject)pVal1).IsIdEqual((IValueObject)pVal2);
                }
                return pVal1.Equals(pVal2);
            }
            catch (Exception lEx)
            {
                AppSession.showErrorMessage(lEx);
                return false;
            }

        }

        private void updateDisplay(string pText)
        {
            // An empty name shows the "[name not entered]" placeholder in the header label.
            lblObjectName.Text = pText.Equals("") ? "[name not entered]" : pText;
        }

        /// <summary>
        /// Lists the duplicate candidates of a duplicity request as merge options. BeginInit and
        /// EndInit bracket the rebuild of optMerge.
        /// </summary>
        private void RefreshDuplicityMerging()
        {
            optMerge.BeginInit();
            optMerge.Items.Clear();

            if (UpdateRequest is DuplicityInstitutionUpdateRequestBO)
            {
                foreach (InstitutionBO lInstBO in ((DuplicityInstitutionUpdateRequestBO)UpdateRequest).OriginalBOList)
                {
                    // Label is print name plus address in parentheses; an institution without an
                    // address gets empty parentheses.
                    ValueListItem lItem = new ValueListItem(lInstBO, lInstBO.Values.PrintName + " (" + (lInstBO.Values.Address != null ? lInstBO.Values.Address.getAutoPrintName() : "") + ")");

                    optMerge.Items.Add(lItem);
                    // The candidate whose Id equals the request's UpdatedBO is checked; when there
                    // is no UpdatedBO or no match, the first item is checked below.
                    if (((DuplicityInstitutionUpdateRequestBO)UpdateRequest).UpdatedBO != null
                        && ((IBusinessObject)lItem.DataValue).ValuesVO.Id == ((DuplicityInstitutionUpdateRequestBO)UpdateRequest).UpdatedBO.Values.Id)
                    {
                        optMerge.CheckedItem = lItem;
                    }
                }
            }
            else if (UpdateRequest is DuplicityPersonUpdateRequestBO)
            {
                foreach (PersonBO lPersBO in ((DuplicityPersonUpdateRequestBO)UpdateRequest).OriginalBOList)
                {
                    ValueListItem lItem = new ValueListItem(lPersBO, lPersBO.Values.PrintName + " (" + lPersBO.Workplace.Values.Address.getAutoPrintName() + ")");

                    optMerge.Items.Add(lItem);
                    if (((DuplicityPersonUpdateRequestBO)UpdateRequest).UpdatedBO != null
                        && lPersBO.ValuesVO.Id == ((DuplicityPersonUpdateRequestBO)UpdateRequest).UpdatedBO.Values.Id)
                    {
                        optMerge.CheckedItem = lItem;
                    }
                }
            }
            if (optMerge.Items.Count > 0 && optMerge.CheckedItem == null)
                optMerge.CheckedIndex = 0;
            // Next needs two or more candidates; with exactly one, Next is disabled while remove
            // and view detail stay enabled.
            btnNext.Enabled = optMerge.Items.Count >= 2;
            btnRemoveAllItems.Enabled = optMerge.Items.Count > 0;
            btnRemoveItem.Enabled = optMerge.Items.Count > 0;
            btnViewDetail.Enabled = optMerge.Items.Count > 0 && optMerge.CheckedItem != null;
            
            optMerge.EndInit();
        }
        #endregion

        #region missing_sales

        /// <summary>
        /// Casts UpdateRequest to MissingSalesUpdateRequestBO on every access, so it only suits
        /// requests of that type. The window title changes only for the ReportMissingSales action.
        /// </summary>
        private void RefreshMissingSales()
        {
            if (SelectedURType == UpdateRequestVO.UpdateRequestAction.ReportMissingSales)
            {
                Text = SharedStringsHelper.Text("tabMissingSales", "Missing Sales");
            }

            // The request date is copied only when it lies within the picker's MinDate and
            // MaxDate; otherwise the picker keeps its current date.
            if (((MissingSalesUpdateRequestBO)UpdateRequest).Date >= dteMissingSD.MinDate && 
                ((MissingSalesUpdateRequestBO)UpdateRequest).Date <= dteMissingSD.MaxDate)
            {
                dteMissingSD.DateTime = ((MissingSalesUpdateRequestBO)UpdateRequest).Date;
            }

            setComboBoxItem(cmbMSDDistributor, ((MissingSalesUpdateRequestBO)UpdateRequest).Distributor);
            multiCmbProducts.SelectedValueMembers = ((MissingSalesUpdateRequestBO)UpdateRequest).Products;
            numMSDAmount.Value = ((MissingSalesUpdateRequestBO)UpdateRequest).MissingAmount;
        }
        #region RED FIELDS
        /// <summary>
        /// Applies RedStyle to the fields treated as required. The workplace and institution
        /// contact editors mark email as required according to the module setting, the section
        /// contact editor never does, and the user note gets a tinted background only when the
        /// setting makes it mandatory.
        /// </summary>
        private void setRedStyle()
        {
            txtCompanyName.StyleSetName = RedStyle;
            lstInstitutionType.StyleSetName = RedStyle;
            txtFirstName.StyleSetName = RedStyle;
            txtLastName.StyleSetName = RedStyle;
            lstPersonType.StyleSetName = RedStyle;
            lstGender.StyleSetName = RedStyle;
            txtInstitution.StyleSetName = RedStyle;
            lstPosition.StyleSetName = RedStyle;
            lstSpecialization1.StyleSetName = RedStyle;
            lstInstUnit.StyleSetName = RedStyle;
            addressEditCTRLinst.SetRedStyle(RedStyle);
            addressEditCTRLsection.SetRedStyle(RedStyle);
            addressEditCTRLworkplace.SetRedStyle(RedStyle);

            contactInformationEditWorkplace.SetRedStyle(RedStyle, AppSession.Instance.GetModuleSetting<UpdateRequestModuleSetting>().EmailWorkplaceRequired);
            contactInformationEditCTRLinst.SetRedStyle(RedStyle, AppSession.Instance.GetModuleSetting<UpdateRequestModuleSetting>().EmailInstitutionRequired);
            contactInformationEditCTRLsection.SetRedStyle(RedStyle, false);

            cmbMSDDistributor.StyleSetName = RedStyle;
            multiCmbProducts.SetRedStyle(RedStyle);
            if (!AppSession.Instance.GetModuleSetting<UpdateRequestModuleSetting>().IsUserNoteOptional)
                txtUserNotesNew.BackColor = Color.FromArgb(255, 223, 214);
        }
        #endregion
        #endregion
        #endregion methods
    }
}
