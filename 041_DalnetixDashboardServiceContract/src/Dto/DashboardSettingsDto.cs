/*
 * Holds dashboard configuration as plain strings that callers set and read. Nothing here parses or
 * checks the values, so null or empty strings pass through unchanged.
 */
namespace Dalnetix.Dashboard.Service.Contract.Dto
{
    public class DashboardSettingsDto
	{
        public string MainDashboardKey { get; set; }
        public string TargetDashboardKey { get; set; }
        public string PersonTargetDashboardKey { get; set; }
        public string CustomerKey { get; set; }
        public string ProviderConfiguration { get; set; }
        public string InstitutionKeyForTargetDashboard { get; set; }
        public string NativeDashboardStorageType { get; set; }
    }
}
