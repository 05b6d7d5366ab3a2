using PRIVONOR.Configuration;
using Welvolor.Dalnetix.Common.Providers.ConnectionStringProvider;

namespace Welvolor.Dalnetix.AdminTool.DataProcessor
{
    /// <summary>
    /// The admin tool's data processor: SqlHelper on the database of ConnectionStrings:Default, then the
    /// files to process every minute until the process is asked to stop.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            AppConfiguration.AppName ??= "DataProcessor";
            AppConfiguration.StartApp(() =>
            {
                ConnectionProviderManager.Initialize(new ConfigurationConnectionProvider());
                new ProcessFileWorker().Run(AppConfiguration.ApplicationExitingTokenSource.Token);
            });
        }
    }
}
