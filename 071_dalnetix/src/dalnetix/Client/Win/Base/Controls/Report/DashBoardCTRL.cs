/*
 * Runs a locally processed report in a ReportViewer, takes its parameters from an embedded
 * parameter editor and fills its data sources through the session's report manager. RefreshData
 * loads the definition and configures the viewer, then RefreshReportAsync writes
 * application-specific values into the parameters and feeds them to the editor, and RefreshReport
 * fetches data on a background task and renders in the completion callback. StartRefresh and that
 * callback bracket each run: they show and hide a centred progress overlay, set and clear
 * _isRefreshing under a lock on Report, and start and end a duration measurement. After a
 * successful run, an optional timer asks the viewer to refresh at a fixed interval, and
 * drillthrough builds a sub-report the same way inside its handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using welvolor.dalnetix.Client.Win.Base.Services;
using dalnetix.Client.Win.Base.Services;
using TelsaVio.Core.Objects.Report;
using TelsaVio.Core.Values.Report;
using welvolor.dalnetix.Shared;
using TelsaVio.Client.Win.Base.Services;
using Microsoft.Reporting.WinForms;
using static welvolor.dalnetix.Client.Win.Base.Services.PerfMonAuditor;
using ProcessingMode = TelsaVio.Core.Values.Report.RSReportVO.ReportProcessingMode;
using IoPath = System.IO.Path;
using Timer = System.Windows.Forms.Timer;
using welvolor.dalnetix.Core.Values;

namespace dalnetix.Client.Win.Base.Controls.Report
{
    public partial class DashBoardCTRL : AppBaseUserControl
    {
        /// <summary>
        /// Shared logger tagged with this control's type, used for parameter, data set and viewer
        /// errors.
        /// </summary>
        private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<DashBoardCTRL>();
        /// <summary>
        /// Added on top of the other controls while a run is in progress and hidden when it ends;
        /// the Resize handler keeps it centred.
        /// </summary>
        private readonly ReportProgresCTRL _reportProgressControl = new();
        /// <summary>
        /// Started after a successful run only when the report defines a nonzero auto-refresh time;
        /// ClearTimers is the only place it is stopped.
        /// </summary>
        private readonly Timer autoRefreshTimer = new Timer();
        /// <summary>
        /// True from StartRefresh until the background completion callback. Button clicks and
        /// refresh requests that arrive during a run return early.
        /// </summary>
        private bool _isRefreshing;
        public DashBoardCTRL()
        {
            InitializeComponent();

            // The print and export buttons appear only when the session user holds the matching
            // action on the dashboard section; this is checked once, at construction.
            reportViewer1.ShowPrintButton = AppSession.Instance.IsUserInRole(SectionType.ProductsDashboard, ActionType.Print);
            reportViewer1.ShowExportButton = AppSession.Instance.IsUserInRole(SectionType.ProductsDashboard, ActionType.Export);
        }

        /// <summary>
        /// Runtime-only value that must be set before RefreshData is called; RefreshData returns
        /// early when it is null or not in local mode.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RSReportVO Report { get; init; }

        /// <summary>
        /// Read on every use, so a null manager at call time turns RefreshData into a no-op.
        /// </summary>
        private static RSReportManagerBO ReportManager => AppSession.Instance.ReportManager;

        /// <summary>
        /// When set, replaces the values of the DataOwnerUserId and winClientUSER_ID parameters in
        /// UpdateParameterValues.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Guid? DataOwnerUserId { get; init; }

        /// <summary>
        /// The default empty Guid means a ClientId parameter keeps the manager's
        /// application-specific value.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Guid ClientId { get; init; }

        /// <summary>
        /// Passes straight through to the viewer's toolbar; nothing is stored here.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowToolbar
        {
            get => reportViewer1.ShowToolBar;
            set => reportViewer1.ShowToolBar = value;
        }

        public void RefreshData()
        {
            if (Report is not { ProcessingMode: ProcessingMode.Local } || ReportManager == null)
            {
                return;
            }

            // The definition is loaded once; the report path, parameters and data sets read below
            // all come from it.
            if (!Report.IsLoaded)
            {
                ReportManager.LoadReportDefinition(Report);
            }

            // Reset returns the viewer to its defaults, so the path, external-image and zoom
            // settings must follow it.
            reportViewer1.Reset();
            reportViewer1.LocalReport.ReportPath = Report.LocalReport.ReportPath;
            reportViewer1.LocalReport.EnableExternalImages = true;
            // SetZoomMode maps the DefaultZoom keyword; null or unknown values fall back to page
            // width.
            SetZoomMode(Report.StandardReport.DefaultZoom);

            // All is also true for an empty dictionary, so a report with no parameters hides the
            // parameter row and splitter too.
            if (Report.LocalReport.ReportParameters.Values.All(p => p.Hidden))
            {
                tableLayoutPanel1.Visible = false;
                ultraSplitter1.Visible = false;
            }

            RefreshReportAsync();
        }

        /// <summary>
        /// Only the data fetch in RefreshReport runs in the background; the parameter steps here
        /// run on the calling thread.
        /// </summary>
        private void RefreshReportAsync()
        {
            lock (Report)
            {
                // Returns without starting while a run is in progress; the flag is cleared only in
                // RefreshReport's completion callback.
                if (_isRefreshing)
                {
                    return;
                }
            }

            var durationToken = StartRefresh();

            // The editor gets the manager and the report before the application-specific values
            // are written, so its RefreshData shows the overridden values.
            rsReportWinReportParametersCTRL1.ReportManager = ReportManager;
            rsReportWinReportParametersCTRL1.LocalReport = Report.LocalReport;
            UpdateParameterValues(Report.LocalReport.ReportParameters);
            rsReportWinReportParametersCTRL1.RefreshData();

            RefreshReport(durationToken);
        }

        /// <summary>
        /// Reruns with the parameters as currently edited, without reapplying the
        /// application-specific overrides that RefreshReportAsync writes.
        /// </summary>
        private void cmdShowReport_Click(object sender, EventArgs e)
        {
            lock (Report)
            {
                if (_isRefreshing)
                {
                    return;
                }
            }

            var durationToken = StartRefresh();

            RefreshReport(durationToken);
        }

        /// <summary>
        /// Shows the overlay, marks the run as in progress and returns the token that EndMeasure
        /// later uses to close this run's measurement.
        /// </summary>
        private Guid StartRefresh()
        {
            NotifyProgress(true);

            lock (Report)
            {
                _isRefreshing = true;
            }

            return StartMeasure(AuditActionType.Report, Report.ReportKey);
        }

        /// <summary>
        /// The background lambda returns false on any failure. The callback always clears the flag
        /// and hides the overlay, but only a success refreshes the viewer, starts the timer and
        /// collapses the parameter area.
        /// </summary>
        private void RefreshReport(Guid durationToken)
        {
            AsyncHelper.RunAsync(() =>
            {
                // Edited values are written back into Report first, so CreateReportParameters and
                // later runs see them.
                Report.LocalReport.ReportParameters = rsReportWinReportParametersCTRL1.GetUpdatedParameters();
                var reportParameters = CreateReportParameters(Report.LocalReport.ReportParameters);

                try
                {
                    reportViewer1.LocalReport.SetParameters(reportParameters);
                }
                catch (Exception e)
                {
                    // A rejected parameter set is logged at information level and ends the run
                    // before any data source is touched.
                    Log.Information(e, "Unable to set parameters");
                    return false;
                }

                // Cleared so that sources from a previous run are not kept; each data set name
                // becomes a source bound to the first table of its fetched DataSet.
                reportViewer1.LocalReport.DataSources.Clear();

                foreach (var dataSetName in Report.LocalReport.DataSets.Keys)
                {
                    System.Data.DataSet dataSet;
                    try
                    {
                        dataSet = ReportManager.fetchDataSet(Report.LocalReport, dataSetName);
                    }
                    catch (Exception e)
                    {
                        Log.Information(e, "DataSet {Key} is not valid", dataSetName);
                        return false;
                    }

                    // The control can be disposed while a fetch runs on the background task; the
                    // run stops instead of touching the viewer.
                    if (reportViewer1.IsDisposed || reportViewer1.Disposing)
                    {
                        return false;
                    }

                    reportViewer1.LocalReport.DataSources.Add(new ReportDataSource(dataSetName, dataSet.Tables[0]));
                }

                // Reached only when every data set has loaded, so the measured duration covers
                // parameter setup and all fetches.
                EndMeasure(durationToken);

                return true;
            }, success =>
            {
                if (success)
                {
                    if (!reportViewer1.IsDisposed && !reportViewer1.Disposing)
                    {
                        reportViewer1.RefreshReport();
                    }
                    StartTimer();
                    // Collapsing the splitter and turning off auto-size shrinks the parameter
                    // area, giving the viewer the space once a report is shown.
                    ultraSplitter1.Collapsed = true;
                    tableLayoutPanel1.AutoSize = false;
                }

                lock (Report)
                {
                    // Cleared whatever the outcome, so a failed run does not block later ones.
                    _isRefreshing = false;
                }
                NotifyProgress(false);
            });
        }

        /// <summary>
        /// Overwrites, in place, each parameter whose name matches a key in the manager's
        /// ApplicationSpecificParameterValues. For example, a ClientId parameter gets
        /// ClientId.ToString() when ClientId is set, and the manager's value when it is empty.
        /// </summary>
        private void UpdateParameterValues(Dictionary<string, RSReportParameterVO> pReportParameters)
        {
            foreach (var rsValue in pReportParameters.Values)
            {
                foreach (var (parameterName, parameterValue) in ReportManager.ApplicationSpecificParameterValues)
                {
                    if (parameterName != rsValue.Name)
                    {
                        continue;
                    }

                    // Values are cleared before exactly one value is added, so every matched
                    // parameter ends with a single value.
                    rsValue.Values.Clear();
                    if (parameterName == "ClientId" && ClientId != default)
                    {
                        rsValue.Values.Add(ClientId.ToString());
                    }
                    else if (DataOwnerUserId.HasValue && (parameterName == "DataOwnerUserId" || parameterName == "winClientUSER_ID"))
                    {
                        rsValue.Values.Add(DataOwnerUserId.ToString());
                    }
                    else
                    {
                        rsValue.Values.Add(parameterValue.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for null input. Parameters with an empty Prompt are left out; each
        /// remaining one becomes a ReportParameter holding its values as a string array.
        /// </summary>
        private static IEnumerable<ReportParameter> CreateReportParameters(Dictionary<string, RSReportParameterVO> rsReportParameters)
        {
            if (rsReportParameters == null)
            {
                return null;
            }

            var reportParams = new List<ReportParameter>();
            foreach (var p in rsReportParameters.Values)
            {
                if (p.Prompt.Equals(string.Empty))
                {
                    continue;
                }

                var coll = ConvertObjectValuesToStringCollection(p);
                var strValues = new string[coll.Count];
                coll.CopyTo(strValues, 0);
                reportParams.Add(new ReportParameter(p.Name, strValues));
            }

            return reportParams;
        }

        /// <summary>
        /// In a multi-value parameter a null entry stands for all valid values. For example, Values
        /// {"A", null} with valid values X and Y gives X, Y, while Values {"A", "B"} gives A, B.
        /// </summary>
        private static System.Collections.Specialized.StringCollection ConvertObjectValuesToStringCollection(RSReportParameterVO p)
        {
            bool blnBreak = false;
            var retVal = new System.Collections.Specialized.StringCollection();

            // A null parameter becomes a collection that holds only one null entry; any entries
            // left in Values are skipped.
            if (p.IsNull)
            {
                retVal.Add(null);
                blnBreak = true;
            }
            else if (p.MultiValue)
            {
                foreach (object value in p.Values)
                {
                    if (value == null)
                    {
                        foreach (var validvalue in p.ValidValuesResolved)
                        {
                            if (validvalue?.Value != null)
                            {
                                retVal.Add(validvalue.Value);
                            }
                        }

                        blnBreak = true;
                        break;
                    }
                }
            }

            // Taken for single-value parameters and for multi-value ones with no null entry; any
            // null entry becomes a null string.
            if (!blnBreak)
            {
                foreach (object strValue in p.Values)
                {
                    retVal.Add(strValue?.ToString());
                }
            }

            return retVal;
        }

        private void NotifyProgress(bool start)
        {
            // The background callback can arrive after the control is disposed, so it does nothing
            // then.
            if (IsDisposed || Disposing)
            {
                return;
            }

            if (start)
            {
                // Removing the overlay first keeps a single instance in Controls; BringToFront
                // then places it above the viewer.
                if (Controls.Contains(_reportProgressControl))
                {
                    Controls.Remove(_reportProgressControl);
                }

                Controls.Add(_reportProgressControl);

                _reportProgressControl.BackColor = reportViewer1.BackColor;
                _reportProgressControl.Show();
                _reportProgressControl.BringToFront();
            }
            else
            {
                _reportProgressControl.Hide();
            }
        }

        private void DashBoardCTRL_Resize(object sender, EventArgs e)
        {
            // Integer centring: a width of 652 with a 200-wide overlay gives Left 226.
            _reportProgressControl.Left = (Width - _reportProgressControl.Width) / 2;
            _reportProgressControl.Top = (Height - _reportProgressControl.Height) / 2;
        }

        private void reportViewer1_ReportRefresh(object sender, CancelEventArgs e)
        {
            // Each refresh request from the viewer goes back through the override and editor steps
            // before a new fetch; the event args are not cancelled.
            RefreshReportAsync();
        }

        
        
        private void StartTimer()
        {
            // AutorefreshTime is in seconds: 30 gives an interval of 30000 ms. Zero disables the
            // timer, and the Enabled check stops a second Tick subscription after later successful
            // runs.
            if (Report.StandardReport.AutorefreshTime == 0 || autoRefreshTimer.Enabled)
            {
                return;
            }

            autoRefreshTimer.Interval = Report.StandardReport.AutorefreshTime * 1000;
            autoRefreshTimer.Tick += autoRefreshTimer_Tick;
            autoRefreshTimer.Start();
        }
        
        /// <summary>
        /// The timer is not added to components, so the designer's Dispose does not release it;
        /// this method stops it, unsubscribes the handler and disposes it.
        /// </summary>
        public void ClearTimers()
        {
            autoRefreshTimer.Stop();
            autoRefreshTimer.Tick -= autoRefreshTimer_Tick;
            autoRefreshTimer.Dispose();
        }

        private void autoRefreshTimer_Tick(object sender, EventArgs e)
        {
            // A tick is ignored unless the hosting form is the active document and no run is in
            // progress.
            if (!DocumentHost.IsActiveDocument(ParentForm))
            {
                return;
            }

            // skip iteration if the report is still running to avoid overlapping
            if (_isRefreshing)
            {
                return;
            }

            reportViewer1.RefreshReport();
        }

        private void reportViewer1_ReportError(object sender, ReportErrorEventArgs e)
        {
            // Hides the global busy indicator that drillthrough shows, then logs the viewer's
            // exception.
            GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
            Log.Error(e.Exception, "Report error");
        }

        private void reportViewer1_Drillthrough(object sender, DrillthroughEventArgs e)
        {
            // Builds the sub-report inside the handler. It reloads the definition from the same
            // path with an rdl extension (for example Sales/Detail.rdlc becomes Sales/Detail.rdl),
            // copies the values the viewer passed, applies the application overrides, then sets
            // the parameters and data sources.
            LocalReport subReport = e.Report as LocalReport;
            if (subReport is null)
            {
                return;
            }

            GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.ShowBusy);

            var subReportVO = new RSReportVO
            {
                ProcessingMode = ProcessingMode.Local,
                LocalReport = new RSLocalReportVO
                {
                    ReportPath = IoPath.ChangeExtension(subReport.ReportPath, "rdl")
                }
            };

            ReportManager.LoadReportDefinition(subReportVO);

            subReportVO.LocalReport.ReportParameters = GetUpdatedSubReportParameters(subReportVO, subReport);

            UpdateParameterValues(subReportVO.LocalReport.ReportParameters);

            var reportParameters = CreateReportParameters(subReportVO.LocalReport.ReportParameters);
            subReport.SetParameters(reportParameters);

            subReport.DataSources.Clear();
            foreach (var dataSet in subReportVO.LocalReport.DataSets)
            {
                // As in RefreshReport, each data set is bound by its key to the first table of its
                // fetched DataSet.
                var dt = ReportManager.fetchDataSet(subReportVO.LocalReport, dataSet.Key);
                subReport.DataSources.Add(new ReportDataSource(dataSet.Key, dt.Tables[0]));
            }

            GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
        }

        /// <summary>
        /// Copies the values that the viewer passed to the sub-report into the definition's
        /// parameters with the same name; unmatched ones keep their loaded values. It changes and
        /// returns the same dictionary.
        /// </summary>
        private Dictionary<string, RSReportParameterVO> GetUpdatedSubReportParameters(RSReportVO subReportVO, LocalReport subReport)
        {
            var parms = subReport.GetParameters();
            foreach (var v in subReportVO.LocalReport.ReportParameters.Values)
            {
                foreach (var parm in parms)
                {
                    if (!v.Name.Equals(parm.Name))
                    {
                        continue;
                    }

                    v.Values.Clear();
                    foreach (var parmValueObject in parm.Values)
                    {
                        v.Values.Add(parmValueObject);
                    }
                }
            }

            return subReportVO.LocalReport.ReportParameters;
        }

        private void reportViewer1_Back(object sender, BackEventArgs e)
        {
            // Going back from a drillthrough turns the show button and the parameter editor back
            // on.
            EnableParameterAndSearchControls(true);
        }

        private void EnableParameterAndSearchControls(bool bEnable)
        {
            cmdShowReport.Enabled = bEnable;
            rsReportWinReportParametersCTRL1.Enabled = bEnable;
        }

        /// <summary>
        /// Maps the definition's zoom keyword. For example, "PERCENT150" gives Percent mode at 150;
        /// the suffix must parse as an int, and null or unknown values fall back to PageWidth.
        /// </summary>
        private void SetZoomMode(string zoom)
        {
            if (zoom == "FULLPAGE")
            {
                reportViewer1.ZoomMode = ZoomMode.FullPage;
            }
            else if (zoom == "PAGEWIDTH")
            {
                reportViewer1.ZoomMode = ZoomMode.PageWidth;
            }
            else if (zoom?.StartsWith("PERCENT") == true)
            {
                reportViewer1.ZoomMode = ZoomMode.Percent;
                reportViewer1.ZoomPercent = int.Parse(zoom.Substring("PERCENT".Length));
            }
            else
            {
                reportViewer1.ZoomMode = ZoomMode.PageWidth;
            }
        }

    }
}
