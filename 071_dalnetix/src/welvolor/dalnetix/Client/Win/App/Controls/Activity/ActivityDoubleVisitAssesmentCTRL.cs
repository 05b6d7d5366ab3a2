/*
 * Edits a double-visit assessment activity by choosing a representative and then one target,
 * either a person or an institution. Setting Activity reloads the representative list. Selecting a
 * representative fills the person and institution combos with entries tied to that
 * representative's activities as of the activity's start date. Typing a first character into
 * either combo replaces its list with a lookup by that letter. Choosing a person clears the
 * institution side and vice versa, and updateToActivity writes each target that is set, together
 * with the chosen representative, back to the activity.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

using Infragistics.Win.UltraWinGrid;
using dalnetix.Client.Win.SharedResources;

namespace welvolor.dalnetix.Client.Win.App.Controls.Activity
{
    public partial class ActivityDoubleVisitAssesmentCTRL : ActivityTypeBaseCTRL
    {        
        /// <summary>
        /// Representatives returned for the session's data owner user; replaced on every
        /// populateRepresenatives call and may be null, in which case the combo is bound to an
        /// empty table.
        /// </summary>
        private ArrayList _representatives;

        bool doUpdate = true;

        #region Constructors and destructors

        public ActivityDoubleVisitAssesmentCTRL()
        {
            // The designer setup must run first, because InitializeComponents binds and localizes
            // the combos and tabs it creates.
            InitializeComponent();
            InitializeComponents();
        }
        #endregion
        #region Public properties

        public override ActivityBO Activity
        {
            get { return _activity; }
            // Assigning an activity reloads the representative list and the person detail;
            // selecting the activity's own representative happens later, in updateFromActivity.
            set
            {
                _activity = value;
                refreshdata();
            }
        }

        #endregion 

        private void InitializeComponents()
        {
            // Stops here in the designer, so data sets, localization and session-dependent
            // resources are set up only at run time.
            if (this.IsDesignMode)
                return;

            // Placeholder tables give each combo a band with columns before any real data arrives,
            // so the localizeCombo calls below have Bands[0] columns to work on.
            DataSet ds = new DataSet();
            ds.Tables.Add("Main");
            ds.Tables[0].Columns.Add("Pers_SortName", typeof(string));
            ds.Tables[0].Columns.Add("Distr_Name", typeof(string));
            ds.Tables[0].Columns.Add("Inst_Name", typeof(string));
            ds.Tables[0].Columns.Add("Spec1_Name", typeof(string));
            ds.Tables[0].Columns.Add("Addr_SortName", typeof(string));
            cmbPerson.DataSource = ds;

            ds = new DataSet();
            ds.Tables.Add("Main");
            ds.Tables[0].Columns.Add("Distr_Name", typeof(string));
            ds.Tables[0].Columns.Add("Inst_Name", typeof(string));
            ds.Tables[0].Columns.Add("Addr_SortName", typeof(string));
            cmbInstitution.DataSource = ds;

            //init
            cmbInstitution.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.SuggestAppend;
            cmbPerson.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.SuggestAppend;

            localizeUserControlControls(this);
            CommonGuiServices.localizeCombo(this, cmbPerson, cmbPerson.DisplayLayout.Bands[0]);
            CommonGuiServices.localizeCombo(this, cmbInstitution, cmbInstitution.DisplayLayout.Bands[0]);
            tabInstPers.Tabs[0].Text = Seltevan.Common.Utils.LocalizationHelper.Instance.getResString(this, "Person", tabInstPers.Tabs[0].Text);
            tabInstPers.Tabs[1].Text = Seltevan.Common.Utils.LocalizationHelper.Instance.getResString(this, "Institution", tabInstPers.Tabs[1].Text);

            welvolor.Common.Utils.WinFormStyleHelper.Instance.LoadResources(this);

            cmdDoctor.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("User_doctor.png");
            cmdPharmacy.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("Institution_pharmacy.png");

            // Changing the z-order changes the order in which docked siblings take their space.
            grpNote.SendToBack();

            // The representative comes first, because its selection loads the person and
            // institution lists and updateToActivity returns false without it.
            cmbRepresentative.Focus();
        }

        private void refreshdata()
        {
            // load representatives
            populateRepresenatives();
            updatePersonDetail();
        }

        #region "Activity detail"
        /// <summary>
        /// Builds the shown person from the hidden Pers_Id and Workpl_Id cells of the selected row;
        /// with no selected row, or no activity, the current Person is left as it is.
        /// </summary>
        private void updatePersonDetail()
        {
            if (_activity == null)
                return;

            if (cmbPerson.SelectedRow != null)
                personDetail.Person = new PersonBO((Guid)cmbPerson.SelectedRow.Cells["Pers_Id"].Value, (Guid)cmbPerson.SelectedRow.Cells["Workpl_Id"].Value);
        }

        /// <summary>
        /// Same as updatePersonDetail but keyed only by the hidden Inst_Id cell.
        /// </summary>
        private void updateInstitutionDetail()
        {
            if (_activity == null)
                return;

            if (cmbInstitution.SelectedRow != null)
                institutionDetail.Institution = new InstitutionBO((Guid)cmbInstitution.SelectedRow.Cells["Inst_Id"].Value);
        }

        /// <summary>
        /// Scans the representative rows for the first Rep_Id equal to the activity's
        /// ReferencedRelatedObject2 id; with no match the combo selection is left unchanged.
        /// </summary>
        private void selectRepInCombo()
        {
            if (_activity != null && _activity.Values != null && _activity.Values.ReferencedRelatedObject2 != null)
            {
                foreach (UltraGridRow row in cmbRepresentative.Rows)
                {
                    if ((Guid)row.Cells["Rep_Id"].Value == _activity.Values.ReferencedRelatedObject2.Id)
                    {
                        cmbRepresentative.SelectedRow = row;
                        break;
                    }
                }
            }
        }

        private void populateRepresenatives()
        {
            // The list depends on the session's data owner user, not on the activity.
            _representatives = UserBO.listRepsForAM(AppSession.Instance.DataOwnerUser.Values);

            DataSet ds = new DataSet();
            ds.Tables.Add("Main");
            ds.Tables[0].Columns.Add("Rep_Name", typeof(string));
            ds.Tables[0].Columns.Add("Rep_Id", typeof(Guid));
            if (_representatives != null)
            {
                foreach (UserVO repUser in _representatives)
                {
                    DataRow dr = ds.Tables[0].NewRow();
                    dr["Rep_Name"] = repUser.DisplayName;
                    dr["Rep_Id"] = repUser.Id;
                    ds.Tables[0].Rows.Add(dr);
                }
            }
            cmbRepresentative.DataSource = ds;
            // Localized after every rebinding, because the band columns come from the new data
            // set.
            CommonGuiServices.localizeCombo(this, cmbRepresentative, cmbRepresentative.DisplayLayout.Bands[0]);
        }
        #endregion

        #region Base overrides

        public override void updateFromActivity()
        {
            // The base state is loaded first, then the representative, then the target that
            // matches the type of the activity's referenced object.
            base.updateFromActivity();

            selectRepInCombo();

            if (_activity.Values.ReferencedObject is PersonVO)
            {
                personDetail.Person = _activity.getPersonValues();
                this.cmbPerson.Text = personDetail.Person.Values.SortName;
                tabInstPers.SelectedTab = tabInstPers.Tabs[0];
                // If the combo still has a selected row, this replaces the person just taken from
                // the activity with that row's person.
                this.updatePersonDetail();
            }
            else if (_activity.Values.ReferencedObject is InstitutionVO)
            {
                this.institutionDetail.Institution = _activity.getInstitutionValues();
                this.cmbInstitution.Text = this.institutionDetail.Institution.Values.SortName;
                tabInstPers.SelectedTab = tabInstPers.Tabs[1];
                this.updateInstitutionDetail();
            }            
        }

        /// <summary>
        /// Returns false, leaving the activity untouched, when no representative is selected or the
        /// base update fails. Otherwise each detail control holding a value is written with the
        /// representative id taken from the hidden Rep_Id cell, and then the targets are reset.
        /// </summary>
        public override bool updateToActivity()
        {
            if (cmbRepresentative.SelectedRow != null)
            {
                if (!(base.updateToActivity())) return false;

                if (personDetail.Person != null)
                    _activity.updateActivityValues(personDetail.Person,
                                                    new UserVO((Guid)cmbRepresentative.SelectedRow.Cells["Rep_Id"].Value));
                
                if (institutionDetail.Institution != null)
                    _activity.updateActivityValues(institutionDetail.Institution,
                                                    new UserVO((Guid)cmbRepresentative.SelectedRow.Cells["Rep_Id"].Value));
                
                _activity.ResetTargets();

                return true;
            }
            return false;
        }
        #endregion

        #region Events

        /// <summary>
        /// Queries only when the text is exactly one character long: typing "M" loads every person
        /// matching that letter, while "Ma" sends no new query and leaves autocomplete to filter
        /// the loaded rows.
        /// </summary>
        private void cmbPerson_TextChanged(object sender, EventArgs e)
        {
            if (cmbPerson.Text.ToString().Length == 1)
            {
                bool displayCodeName = false;
                // The code-name option is read only when the user has that setting, and it counts
                // as on only when its value is "1".
                if (AppSession.Instance.DataOwnerUser.UserSetting(UserSettingVO.KeyEnum.APP_USERSETTING_PERSON_SHOWCODENAME))
                    displayCodeName = AppSession.Instance.DataOwnerUser.GetUserSetting(UserSettingVO.KeyEnum.APP_USERSETTING_PERSON_SHOWCODENAME).Value == "1";

                string Text = cmbPerson.Text.ToString();
                DataSet ds_persons = new DataSet("Persons");

                ds_persons = PersonBO.listByFirstLastNamesLetterDS(Text, AppSession.Instance.DataOwnerUser.Values.Person.Id, AppSession.Instance.DataOwnerUser.Values.Id, displayCodeName, this.Activity.Values.DateFrom, AppSession.Instance.FilterByTag);

                // Keyed by workplace, so one person with two workplaces appears as two rows.
                ds_persons.Tables[0].PrimaryKey = new DataColumn[] { ds_persons.Tables[0].Columns["Workpl_Id"] };
                this.LoadPersons(ds_persons);
            }
        }

        private void LoadPersons(DataSet personsDS)
        {
            cmbPerson.DataSource = personsDS;
            CommonGuiServices.localizeCombo(this, cmbPerson, cmbPerson.DisplayLayout.Bands[0]);
        }

        /// <summary>
        /// Same single-character lookup as for persons, but with institutions keyed by Inst_Id.
        /// </summary>
        private void cmbInstitution_TextChanged(object sender, EventArgs e)
        {
            if (cmbInstitution.Text.ToString().Length == 1)
            {
                bool displayCodeName = false;
                if (AppSession.Instance.DataOwnerUser.UserSetting(UserSettingVO.KeyEnum.APP_USERSETTING_PERSON_SHOWCODENAME))
                    displayCodeName = AppSession.Instance.DataOwnerUser.GetUserSetting(UserSettingVO.KeyEnum.APP_USERSETTING_PERSON_SHOWCODENAME).Value == "1";

                string Text = cmbInstitution.Text.ToString();
                DataSet ds_institutions = new DataSet("Institutions");

                ds_institutions = InstitutionBO.listByFirstNamesLetterDS(Text, AppSession.Instance.DataOwnerUser.Values.Person.Id, AppSession.Instance.DataOwnerUser.Values.Id, displayCodeName, this.Activity.Values.DateFrom, AppSession.Instance.FilterByTag);

                ds_institutions.Tables[0].PrimaryKey = new DataColumn[] { ds_institutions.Tables[0].Columns["Inst_Id"] };
                this.LoadInstitutions(ds_institutions);
            }
        }

        /// <summary>
        /// After rebinding, the visible columns are reordered to name, address and district, with
        /// widths of 200, 200 and 100.
        /// </summary>
        private void LoadInstitutions(DataSet institutionsDS)
        {
            cmbInstitution.DataSource = institutionsDS;
            cmbInstitution.DisplayLayout.Bands[0].Columns["Inst_Name"].Header.VisiblePosition = 0;
            cmbInstitution.DisplayLayout.Bands[0].Columns["Addr_SortName"].Header.VisiblePosition = 1;
            cmbInstitution.DisplayLayout.Bands[0].Columns["Distr_Name"].Header.VisiblePosition = 2;
            cmbInstitution.DisplayLayout.Bands[0].Columns["Inst_Name"].Width = 200;
            cmbInstitution.DisplayLayout.Bands[0].Columns["Addr_SortName"].Width = 200;
            cmbInstitution.DisplayLayout.Bands[0].Columns["Distr_Name"].Width = 100;
            CommonGuiServices.localizeCombo(this, cmbInstitution, cmbInstitution.DisplayLayout.Bands[0]);
        }

        /// <summary>
        /// Once a person is resolved, the institution side is emptied so that only the person is
        /// set as the target.
        /// </summary>
        private void cmbPerson_RowSelected(object sender, RowSelectedEventArgs e)
        {
            this.updatePersonDetail();
            if (personDetail.Person != null)
            {
                institutionDetail.Institution = null;
                institutionDetail.clear();
                this.cmbInstitution.Text = "";
                this.cmbInstitution.SelectedRow = null;
            }
        }

        private void cmdDoctor_Click(object sender, EventArgs e)
        {
            // The combo text is updated only when browsing reports that a person was picked; the
            // institution side is then cleared.
            if (personDetail.browsePerson())
            {
                this.cmbPerson.Text = personDetail.Person.Values.SortName;
                if (personDetail.Person != null)
                {
                    institutionDetail.Institution = null;
                    institutionDetail.clear();
                    this.cmbInstitution.Text = "";
                    this.cmbInstitution.SelectedRow = null;
                }
            }
        }

        private void cmbRepresentative_Click(object sender, EventArgs e)
        {
            // Selecting all the text on click means the next key typed replaces it, giving a
            // one-character text that starts a fresh lookup.
            cmbRepresentative.Textbox.SelectAll();
        }

        private void cmbPerson_Click(object sender, EventArgs e)
        {
            cmbPerson.Textbox.SelectAll();
        }

        /// <summary>
        /// Mirror of cmbPerson_RowSelected: once an institution is resolved, the person side is
        /// emptied.
        /// </summary>
        private void cmbInstitution_RowSelected(object sender, RowSelectedEventArgs e)
        {
            updateInstitutionDetail();
            if (institutionDetail.Institution != null)
            {
                personDetail.Person = null;
                personDetail.clear();
                this.cmbPerson.Text = "";
                this.cmbPerson.SelectedRow = null;
            }
        }

        private void cmdPharmacy_Click(object sender, EventArgs e)
        {
            // The person side is cleared here only when a person was set.
            if (institutionDetail.browseInstitution())
            {
                this.cmbInstitution.Text = institutionDetail.Institution.Values.SortName;
                if (personDetail.Person != null)
                {
                    personDetail.Person = null;
                    personDetail.clear();
                    this.cmbPerson.Text = "";
                    this.cmbPerson.SelectedRow = null;
                }
            }
        }

        private void cmbInstitution_Click(object sender, EventArgs e)
        {
            cmbInstitution.Textbox.SelectAll();
        }

        /// <summary>
        /// Ignores events without a row.
        /// </summary>
        private void cmbRepresentative_RowSelected(object sender, RowSelectedEventArgs e)
        {
            if (e == null || e.Row == null)
                return;
            
            try
            {
                // Loads the persons and institutions linked to this representative under the
                // session's manager user, as of the activity's start date.
                UserVO userRepVO = new UserVO((Guid)e.Row.Cells["Rep_Id"].Value); ;
                UserVO userMngVO = AppSession.Instance.DataOwnerUser.Values;

                DataSet ds_persons = new DataSet("Persons");
                ds_persons = TelsaVio.Core.Objects.PersonBO.ListPersonsForUserActivities(userMngVO, userRepVO, this.Activity.Values.DateFrom);
                ds_persons.Tables[0].PrimaryKey = new DataColumn[] { ds_persons.Tables[0].Columns["Workpl_Id"] };
                this.LoadPersons(ds_persons);

                // The hint text depends on whether any rows came back. These hints are longer than
                // one character, so setting them does not start a letter lookup.
                if (ds_persons == null || ds_persons.Tables[0] == null || ds_persons.Tables[0].Rows.Count == 0)
                    this.cmbPerson.Text = this.LocalizeKey("txtStartTypingName", "(start typing name...)");
                else
                    this.cmbPerson.Text = this.LocalizeKey("msgSelPers", "Select Person");

                DataSet ds_institutions = new DataSet("Institutions");
                ds_institutions = TelsaVio.Core.Objects.InstitutionBO.ListInstitutionsForUserActivities(userMngVO, userRepVO, this.Activity.Values.DateFrom);
                ds_institutions.Tables[0].PrimaryKey = new DataColumn[] { ds_institutions.Tables[0].Columns["Inst_Id"] };
                this.LoadInstitutions(ds_institutions);

                if (ds_institutions == null || ds_institutions.Tables[0] == null || ds_institutions.Tables[0].Rows.Count == 0)
                    this.cmbInstitution.Text = this.LocalizeKey("txtStartTypingName", "(start typing name...)");
                else
                    this.cmbInstitution.Text = this.LocalizeKey("msgSelInst", "Select Institution");

                // Clears the selections so that no row chosen under the previous representative
                // stays selected.
                cmbPerson.SelectedRow = null;
                cmbInstitution.SelectedRow = null;
            }
            catch (Exception ex)
            {
                // A failure is shown to the user; anything loaded before it stays bound.
                AppSession.showErrorMessage(ex);
            }

        }

        #endregion
    }
}
