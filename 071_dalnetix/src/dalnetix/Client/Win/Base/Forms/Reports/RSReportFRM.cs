using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values.Report;

namespace dalnetix.Client.Win.Base.Forms.Reports
{
    /// <summary>
    /// Shows one report of the report manager. RefreshData loads the report definition when the
    /// session has not yet, fetches the data sets of a local report off the UI thread and renders
    /// them with the parameter values (or their defaults).
    /// </summary>
    public class RSReportFRM : AppBaseForm
    {
        private readonly ReportViewer reportViewer1;

        public RSReportFRM()
        {
            reportViewer1 = new ReportViewer { Dock = DockStyle.Fill };
            Controls.Add(reportViewer1);
            Width = 1000;
            Height = 720;
        }

        public RSReportVO Report { get; set; }

        /// <summary>The culture of the captions; null means the current UI culture.</summary>
        public CultureInfo CultureInfo { get; set; }

        public async Task RefreshData()
        {
            reportViewer1.Reset();
            if (Report == null)
            {
                Text = string.Empty;
                return;
            }

            var culture = CultureInfo ?? CultureInfo.CurrentUICulture;
            Text = Report.CaptionByLang(culture.TwoLetterISOLanguageName);
            var manager = AppSession.Instance.ReportManager;
            var report = Report;

            if (report.ProcessingMode != RSReportVO.ReportProcessingMode.Local)
            {
                // Server reports are shown by the report server; only local ones are rendered here.
                reportViewer1.ProcessingMode = ProcessingMode.Remote;
                return;
            }

            var dataSets = await Task.Run(() =>
            {
                if (!report.IsLoaded)
                {
                    manager.LoadReportDefinition(report);
                }

                var fetched = new Dictionary<string, DataTable>();
                foreach (var dataSetName in report.LocalReport.DataSets.Keys)
                {
                    DataSet dataSet = manager.fetchDataSet(report.LocalReport, dataSetName);
                    fetched[dataSetName] = dataSet.Tables.Count > 0 ? dataSet.Tables[0] : new DataTable(dataSetName);
                }
                return fetched;
            });

            if (IsDisposed || !ReferenceEquals(report, Report))
            {
                return;
            }

            reportViewer1.ProcessingMode = ProcessingMode.Local;
            reportViewer1.LocalReport.ReportPath = report.LocalReport.ReportPath;
            reportViewer1.LocalReport.SetParameters(CreateReportParameters(report.LocalReport.ReportParameters));
            reportViewer1.LocalReport.DataSources.Clear();
            foreach (var dataSet in dataSets)
            {
                reportViewer1.LocalReport.DataSources.Add(new ReportDataSource(dataSet.Key, dataSet.Value));
            }
            reportViewer1.RefreshReport();
        }

        /// <summary>Parameters with values keep them; the others get their resolved default values.</summary>
        private static IEnumerable<ReportParameter> CreateReportParameters(Dictionary<string, RSReportParameterVO> parameters)
        {
            foreach (var parameter in parameters.Values)
            {
                string[] values = parameter.Values.Count > 0
                    ? parameter.Values.Select(v => Convert.ToString(v, CultureInfo.InvariantCulture)).ToArray()
                    : (parameter.DefaultValuesResolved ?? parameter.DefaultValues).Select(v => v.Value).ToArray();
                if (values.Length > 0 || parameter.Nullable || parameter.AllowBlank)
                {
                    yield return new ReportParameter(parameter.Name, values);
                }
            }
        }
    }
}
