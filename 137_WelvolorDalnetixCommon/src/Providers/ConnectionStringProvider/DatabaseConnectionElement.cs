using static Welvolor.Dalnetix.Common.Providers.DalnetixConfigProvider.DalnetixConfig;

namespace Welvolor.Dalnetix.Common.Providers.ConnectionStringProvider
{
    /// <summary>
    /// Groups one connection's environment, country key and either a raw connection string or its
    /// separate parts.
    /// </summary>
    public class DatabaseConnectionElement
    {
        public EnvironmentType EnvType { get; set; }
        public string CountryKey { get; set; }
        public string ConnectionString { get; set; }
        public DatabaseConnectionProperties ConnProperties { get; set; }
    }
}
