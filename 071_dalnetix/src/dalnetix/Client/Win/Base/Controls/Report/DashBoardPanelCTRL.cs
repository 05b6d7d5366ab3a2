using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values.Report;
using welvolor.dalnetix.Client.Win.App.Controls.Base.Report;
using welvolor.dalnetix.Core.Values.Report;

namespace dalnetix.Client.Win.Base.Controls.Report
{
    /// <summary>
    /// Report panel of the person, institution and planner cards. SetReport shows one report in
    /// the panel: a local report in a DashBoardCTRL, a server dashboard in a
    /// ServerDashboardPageTRL, any other server report in an SsrsReportCTRL. The client (ClientId),
    /// the data owner and the day (SelectedDate) are handed to the report; RefreshData shows it
    /// again with the current values.
    /// </summary>
    public partial class DashBoardPanelCTRL : AppBaseUserControl
    {
        private readonly List<RSReportVO> _reports = new List<RSReportVO>();
        private Control _reportControl;

        public DashBoardPanelCTRL()
        {
            InitializeComponent();
            if (IsDesignMode) return;
            localizeUserControlControls(this);
        }

        /// <summary>
        /// The reports the panel shows (empty until SetReport is given one).
        /// </summary>
        [Browsable(false)]
        public IReadOnlyList<RSReportVO> Reports => _reports;

        /// <summary>
        /// Person or institution the reports are run for; Guid.Empty leaves the report default.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Guid ClientId { get; set; }

        /// <summary>
        /// Day the reports are run for (the planner's selected day); null when not set.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime? SelectedDate { get; set; }

        public async Task SetReport(RSReportVO report)
        {
            _reports.Clear();
            if (report != null)
                _reports.Add(report);
            await RefreshData();
        }

        /// <summary>
        /// Shows the report again; the report controls take their values when created, so a new
        /// one is made for the current ClientId and SelectedDate.
        /// </summary>
        public async Task RefreshData()
        {
            if (IsDesignMode) return;
            try
            {
                RemoveReportControl();
                var report = _reports.FirstOrDefault();
                lblNoReport.Visible = report == null;
                if (report == null) return;

                Guid dataOwnerId = AppSession.Instance.DataOwnerUser.Values.Id;
                if (report.ProcessingMode == RSReportVO.ReportProcessingMode.Local)
                {
                    var dashBoard = new DashBoardCTRL { Report = report, ClientId = ClientId, DataOwnerUserId = dataOwnerId };
                    ShowReportControl(dashBoard);
                    dashBoard.RefreshData();
                }
                else if (report.StandardReport?.Type?.ReportType == ReportTypes.Dashboard)
                {
                    var page = new ServerDashboardPageTRL(AppSession.Instance.MobileWebUrl, report.StandardReport, dataOwnerId, ClientId);
                    ShowReportControl(page);
                    await page.RefreshData();
                }
                else if (report.StandardReport != null)
                {
                    var ssrs = new SsrsReportCTRL
                    {
                        Report = report.StandardReport,
                        ClientId = ClientId,
                        DataOwnerUserId = dataOwnerId,
                        SelectedDate = SelectedDate,
                        CollapsedParameters = true,
                    };
                    ShowReportControl(ssrs);
                    await ssrs.RefreshData();
                }
                else
                {
                    lblNoReport.Visible = true;
                }
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        private void ShowReportControl(Control control)
        {
            control.Dock = DockStyle.Fill;
            _reportControl = control;
            Controls.Add(control);
            control.BringToFront();
        }

        private void RemoveReportControl()
        {
            if (_reportControl == null) return;
            Controls.Remove(_reportControl);
            if (_reportControl is DashBoardCTRL dashBoard)
                dashBoard.ClearTimers();
            _reportControl.Dispose();
            _reportControl = null;
        }
    }
}
