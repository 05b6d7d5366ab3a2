using System.Collections.Generic;

namespace welvolor.dalnetix.Client.Win.App.Controls.Base.Report
{
    /// <summary>
    /// Body of the server call Dashboard/RenderDashboardPage: which dashboard report to render and
    /// the external parameters (UserId, ClientId, ...) its provider supports.
    /// </summary>
    public class RenderDashboardPageQuery
    {
        public string ReportKey { get; set; }

        public Dictionary<string, object> Parameters { get; set; } = new Dictionary<string, object>();
    }
}
