using Dalnetix.Common.Domain;

namespace Dalnetix.Dashboard.Domain
{
    /// <summary>
    /// Dashboard module settings read from the shared XML document of the stored setting; the
    /// settings key comes from the provider that loads it.
    /// </summary>
    public class DashboardModuleSettings : ModuleSetting
    {
        public DashboardModuleSettings(ModuleSetting ms) : base(ms)
        {
        }

        public string MainDashboardKey => GetValue("main-dashboard-key");

        public string TargetDashboardKey => GetValue("target-dashboard-key");

        public string PersonTargetDashboardKey => GetValue("person-target-dashboard-key");

        public string CustomerKey => GetValue("customer-key");

        /// <summary>
        /// Object definitions (XML) for the data providers; null when the element is missing.
        /// </summary>
        public string ProviderConfiguration => GetValue("provider-configuration");

        public string InstitutionKeyForTargetDashboard => GetValue("institution-key-for-target-dashboard");

        public string NativeDashboardStorageType => GetValue("native-dashboard-storage-type");
    }
}
