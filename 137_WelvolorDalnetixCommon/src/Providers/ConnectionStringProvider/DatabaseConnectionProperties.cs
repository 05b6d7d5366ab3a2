namespace Welvolor.Dalnetix.Common.Providers.ConnectionStringProvider
{
    /// <summary>
    /// Parts that BuildConnectionString joins into a connection string; empty AdditionalOptions
    /// adds nothing.
    /// </summary>
    public class DatabaseConnectionProperties
    {
        public string Server { get; set; }
        public string Database { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
        public string AdditionalOptions { get; set; }
    }
}
