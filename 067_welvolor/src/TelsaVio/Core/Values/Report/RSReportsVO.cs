/*
 * Top-level container for report configuration. It holds the report, cache and HTML folder paths,
 * server credentials keyed by name, and reports grouped under a string key and then by Guid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace TelsaVio.Core.Values.Report
{
    public class RSReportsVO
    {
        public string ReportsFolder { get; set; } = "";
        public string LocalReportCacheFolder { get; set; } = string.Empty;
        public string LocalReportHtmlFolder { get; set; } = string.Empty;
        public Dictionary<string, RSServerCredentialsVO> CredentialsDictionary { get; } = new Dictionary<string, RSServerCredentialsVO>();
        public Dictionary<string, Dictionary<Guid, RSReportVO>> ReportList { get; } = new Dictionary<string, Dictionary<Guid, RSReportVO>>();

        /// <summary>
        /// Flattens every group and returns the first report whose StandardReport.Id equals id, or
        /// null if none match. The inner Guid dictionary keys are not consulted, and reports
        /// without a StandardReport are skipped.
        /// </summary>
        public RSReportVO Find(Guid id) =>
            ReportList.Values.SelectMany(v => v.Values).FirstOrDefault(r => r.StandardReport != null && r.StandardReport.Id == id);
    }
}
