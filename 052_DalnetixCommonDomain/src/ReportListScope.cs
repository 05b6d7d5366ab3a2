namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Which reports a user's report list holds: the application, section and action keys narrow
    /// it (a null key does not), IncludeLocal adds the local (offline) reports.
    /// </summary>
    public class ReportListScope
    {
        /// <summary>
        /// The web list: no narrowing by keys, local reports left out.
        /// </summary>
        public static readonly ReportListScope Web = new ReportListScope(null, null, null, false);

        public ReportListScope(string appKey, string sectionKey, string actionKey, bool includeLocal)
        {
            AppKey = appKey;
            SectionKey = sectionKey;
            ActionKey = actionKey;
            IncludeLocal = includeLocal;
        }

        public string AppKey { get; }
        public string SectionKey { get; }
        public string ActionKey { get; }
        public bool IncludeLocal { get; }
    }
}
