/*
 * Lets the user pick one subordinate representative for a double-visit activity and writes that
 * choice back into the activity. Assigning Activity fills the representative combo with the data
 * owner's subordinates for the activity's schedule day. updateFromActivity then selects the row
 * whose id matches ReferencedRelatedObject2, and updateToActivity stores the selected id back into
 * the activity. Activity must be set before updateFromActivity runs, because otherwise the combo
 * has no rows to match.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Client.Win.App.Controls.Activity
{
    public partial class ActivityDoubleVisitNoTargetCTRL : ActivityTypeBaseCTRL
    {
        public ActivityDoubleVisitNoTargetCTRL()
        {
            InitializeComponent();
            initializeComponents();
        }

        public override ActivityBO Activity
        {
            get { return _activity; }
            // Setting the activity reloads the representative list at once, so its
            // Values.ScheduleDay must already be filled in when it is assigned.
            set
            {
                _activity = value;
                this.refreshData();
            }
        }

        private void initializeComponents()
        {
            // Returns early in the designer, so localization, styling and data binding run only at
            // runtime.
            if (IsDesignMode)
            {
                return;
            }

            this.localizeUserControlControls(this);

            // Binds an empty table with only name and line columns until populateRepresenatives
            // replaces it with one that also holds Rep_Id.
            DataSet ds = new DataSet();
            ds.Tables.Add("Main");
            ds.Tables[0].Columns.Add("Rep_Name", typeof(string));
            ds.Tables[0].Columns.Add("LINE", typeof(string));

            cmbRepresentative.DataSource = ds;
            cmbRepresentative.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.SuggestAppend;
            CommonGuiServices.localizeCombo(this, cmbRepresentative, cmbRepresentative.DisplayLayout.Bands[0]);

            welvolor.Common.Utils.WinFormStyleHelper.Instance.LoadResources(this);
            grpNote.SendToBack();
            cmbRepresentative.Focus();
        }

        private void refreshData()
        {
            this.populateRepresenatives();
        }

        private void selectRepInCombo()
        {

            // Does nothing when there is no activity or referenced representative; if no row's
            // Rep_Id equals that id, the current selection stays as it is.
            if (_activity != null && _activity.Values != null && _activity.Values.ReferencedRelatedObject2 != null)
            {
                foreach (Infragistics.Win.UltraWinGrid.UltraGridRow row in cmbRepresentative.Rows)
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
            List<UserVO> subordinatesList;
            // Start and end are both the schedule day's date, so the query covers that single day.
            subordinatesList = UserBO.listSubordinatesInHistory(AppSession.Instance.DataOwnerUser.Values, _activity.Values.ScheduleDay.Date,
                                                                _activity.Values.ScheduleDay.Date);
            // On a null result, the combo keeps its previously bound data source.
            if (subordinatesList != null)
            {
                DataSet ds = new DataSet();
                ds.Tables.Add("Main");
                ds.Tables[0].Columns.Add("Rep_Name", typeof(string));
                ds.Tables[0].Columns.Add("Rep_Id", typeof(Guid));
                ds.Tables[0].Columns.Add("LINE", typeof(string));

                foreach (var user in subordinatesList)
                {
                    DataRow newRow = ds.Tables[0].NewRow();
                    newRow["Rep_Name"] = user.UserName;
                    newRow["Rep_Id"] = user.Id;
                    newRow["LINE"] = user.BUName;
                    ds.Tables[0].Rows.Add(newRow);
                }

                cmbRepresentative.DataSource = ds;
            }
        }

        public override void updateFromActivity()
        {
            base.updateFromActivity();
            this.selectRepInCombo();
        }

        public override bool updateToActivity()
        {
            // With no representative selected, it returns false before the base class writes
            // anything.
            if (this.cmbRepresentative.SelectedRow != null)
            {
                if (!base.updateToActivity())
                {
                    return false;
                }

                // The same Rep_Id goes into both slots; ReferencedRelatedObject2 is the one that
                // selectRepInCombo later reads back.
                _activity.Values.ReferencedObject = new UserVO((Guid)cmbRepresentative.SelectedRow.Cells["Rep_Id"].Value);
                _activity.Values.ReferencedRelatedObject2 = new UserVO((Guid)cmbRepresentative.SelectedRow.Cells["Rep_Id"].Value);

                _activity.ResetTargets();
                return true;
            }
            return false;
        }

    }
}
