/*
 * Lets the user choose a representative for a double-visit summary activity and copies that choice
 * into the activity. Assigning Activity asks the data owner user, through listRepsForAM, for the
 * reps tied to the activity's schedule day and rebinds the combo to a copy of that list.
 * updateFromActivity then selects the row matching ReferencedRelatedObject2. updateToActivity
 * writes the selected Rep_Id into both referenced-object slots and resets targets. Clicking the
 * combo selects all of its text.
 */
using System;
using System.Data;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using Infragistics.Win.UltraWinGrid;

namespace welvolor.dalnetix.Client.Win.App.Controls.Activity
{
    public partial class ActivityDoubleVisitSummaryCTRL : ActivityTypeBaseCTRL
    {
        public ActivityDoubleVisitSummaryCTRL()
        {
            InitializeComponent();
            this.initializeComponents();
        }

        public override ActivityBO Activity
        {
            get { return _activity; }
            set
            {
                // Reloads the list immediately, so the assigned activity needs Values.ScheduleDay
                // set.
                _activity = value;
                this.refreshData();
            }
        }

        private void initializeComponents()
        {
            // Returns early in the designer, so localization, styling and binding happen only at
            // runtime.
            if (IsDesignMode)
            {
                return;
            }

            this.localizeUserControlControls(this);

            // Binds a placeholder table without Rep_Id until populateRepresenatives supplies the
            // full three-column table.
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

            // Leaves the selection unchanged when there is no referenced representative or when no
            // row's Rep_Id matches its id.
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
            // Keyed by the schedule day's ArtificialId rather than a date; the result's first
            // table must contain Rep_Name, Rep_Id and LINE columns.
            DataSet subordinatesList = AppSession.Instance.DataOwnerUser.listRepsForAM(AppSession.Instance.DataOwnerUser.Values, _activity.Values.ScheduleDay.ArtificialId);

            // A null result leaves the earlier data source bound.
            if (subordinatesList != null)
            {
                DataSet ds = new DataSet();
                ds.Tables.Add("Main");
                ds.Tables[0].Columns.Add("Rep_Name", typeof(string));
                ds.Tables[0].Columns.Add("Rep_Id", typeof(Guid));
                ds.Tables[0].Columns.Add("LINE", typeof(string));

                // Copies each row into a fresh table. A DBNull name or line becomes an empty
                // string through ToString, while a DBNull Rep_Id fails the Guid cast.
                foreach (DataRow row in subordinatesList.Tables[0].Rows)
                {
                    DataRow newRow = ds.Tables[0].NewRow();
                    newRow["Rep_Name"] = row["Rep_Name"].ToString();
                    newRow["Rep_Id"] = (Guid)row["Rep_Id"];
                    newRow["LINE"] = row["LINE"].ToString();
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
            // Returns false without calling the base class when nothing is selected.
            if (this.cmbRepresentative.SelectedRow != null)
            {
                if (!base.updateToActivity())
                {
                    return false;
                }

                // Both slots receive a new UserVO built from the same selected Rep_Id;
                // selectRepInCombo matches on ReferencedRelatedObject2.
                _activity.Values.ReferencedObject = new UserVO((Guid)cmbRepresentative.SelectedRow.Cells["Rep_Id"].Value);
                _activity.Values.ReferencedRelatedObject2 = new UserVO((Guid)cmbRepresentative.SelectedRow.Cells["Rep_Id"].Value);

                _activity.ResetTargets();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Selects the whole text on each click, so typing replaces the shown name instead of
        /// appending to it.
        /// </summary>
        private void cmbRepresentative_Click(object sender, EventArgs e)
        {
            cmbRepresentative.Textbox.SelectAll();
        }

    }
}
