using System;
using System.Windows.Forms;
using TelsaVio.Client.Win.App.Controls.ActRep;
using TelsaVio.Client.Win.App.Objects;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

namespace TelsaVio.Client.Win.App.Forms.Activity
{
    /// <summary>
    /// Activity (contact) report of one activity of a planner: the questionnaire result stored for the
    /// activity, shown by the activity report summary. Opened modal by AppCommander; the planner
    /// refreshes the activity's report status when it closes.
    /// </summary>
    public class ActivityReportFRM : AppBaseForm
    {
        private readonly ActivityReportSummaryCTRL ctlSummary;
        private readonly Button cmdClose;

        public ActivityReportFRM()
        {
            ctlSummary = new ActivityReportSummaryCTRL { Dock = DockStyle.Fill };
            cmdClose = new Button { Text = "Close", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            Controls.Add(ctlSummary);
            Controls.Add(cmdClose);
            AcceptButton = cmdClose;
            CancelButton = cmdClose;
            Width = 800;
            Height = 600;
        }

        /// <summary>The planner the activity belongs to.</summary>
        public ScheduleGUIO Schedule { get; set; }

        public ActivityVO Activity { get; set; }

        /// <summary>The questionnaire the report is answered with, when the caller chose one.</summary>
        public StdQuestionaireBO Questionaire { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ActivityVO activity = Activity ?? Schedule?.ActiveActivity;
            if (activity == null)
            {
                return;
            }

            Text = activity.Type != null ? activity.Type.ToString() : Text;
            ctlSummary.CanViewAttachments = true;
            ctlSummary.refreshDataFromSelectedActivity(new ActivityBO(activity), activity);
        }
    }
}
