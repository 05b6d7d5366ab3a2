using System.Windows.Forms;
using TelsaVio.Client.Win.Base.Services;

namespace dalnetix.Client.Win.Base.Controls.Report
{
    /// <summary>
    /// Busy indicator DashBoardCTRL lays over its report viewer while a report is being
    /// prepared: a caption and a running marquee bar. The owner shows, hides and centres it.
    /// </summary>
    public partial class ReportProgresCTRL : AppBaseUserControl
    {
        public ReportProgresCTRL()
        {
            InitializeComponent();
            if (IsDesignMode) return;
            localizeUserControlControls(this);
        }

        /// <summary>
        /// The bar only runs while the control is visible, so a hidden indicator costs nothing.
        /// </summary>
        protected override void OnVisibleChanged(System.EventArgs e)
        {
            base.OnVisibleChanged(e);
            progressBar.Style = Visible ? ProgressBarStyle.Marquee : ProgressBarStyle.Blocks;
            progressBar.MarqueeAnimationSpeed = Visible ? 30 : 0;
        }
    }
}
