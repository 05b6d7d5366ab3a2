using System.ComponentModel;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

namespace TelsaVio.Client.Win.App.Controls.Activity
{
    /// <summary>
    /// Card with the main facts of one activity (type, time, whom it concerns, district,
    /// specialization, contact report state), as listed when a day is closed.
    /// </summary>
    public partial class ActivityCardViewCTRL : AppBaseUserControl
    {
        private ActivityBO _activity;

        public ActivityCardViewCTRL()
        {
            InitializeComponent();

            // Captions are localized after InitializeComponent, whose texts are the fallbacks.
            lblContactReport.Text = LocalizeKey("lblContactReport", lblContactReport.Text);
        }

        /// <summary>Setting the activity shows it at once.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ActivityBO Activity
        {
            get { return _activity; }
            set
            {
                _activity = value;
                refreshData();
            }
        }

        private void refreshData()
        {
            ActivityVO vo = _activity?.Values;
            if (vo == null)
            {
                lblActivityType.Text = lblTime.Text = lblPersonName.Text = lblPersonInstitution.Text = string.Empty;
                lblInstitution.Text = lblDistrict.Text = lblSpecialization.Text = lblContactReportValue.Text = string.Empty;
                return;
            }

            lblActivityType.Text = vo.Type?.TypeName ?? string.Empty;
            lblTime.Text = _activity.getTimeFormattedForDisplay();

            // A person visit names the person and the institution the person is met at; an
            // institution visit names the institution only.
            if (vo.ReferencedObject is PersonVO)
            {
                lblPersonName.Text = _activity.getReferencedObjectPrintName();
                lblPersonInstitution.Text = vo.ReferencedRelatedObject1?.DisplayName ?? string.Empty;
                lblInstitution.Text = string.Empty;
            }
            else
            {
                lblPersonName.Text = string.Empty;
                lblPersonInstitution.Text = string.Empty;
                lblInstitution.Text = _activity.getReferencedObjectPrintName();
            }

            lblDistrict.Text = _activity.getDistrictName();
            lblSpecialization.Text = _activity.getSpecializationName();
            lblContactReportValue.Text = LocalizeKey("reportStatus_" + vo.ReportStatus, vo.ReportStatus.ToString());
        }
    }
}
