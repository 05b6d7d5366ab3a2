namespace Dalnetix.Common.Domain
{
	/// <summary>
	/// Which reports a report list covers: the role keys (application, section, action) the user
	/// must hold for them, and whether reports stored only locally are listed too.
	/// </summary>
	public class ReportListScope
	{
		/// <summary>
		/// The reports of the web report application; local reports are not listed.
		/// </summary>
		public static readonly ReportListScope Web = new ReportListScope("WebReports", null, null, false);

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
