using PRIVONOR.Configuration;
using TelsaVio.Data.Sql;
using Welvolor.Dalnetix.AdminTool.DataProcessor;
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using Welvolor.Dalnetix.Common.Providers.ConnectionStringProvider;

namespace Dalnetix.Tests.AdminToolDataProcessor;

[Collection("ConnectionProviderManager")]
public class ProcessFileWorkerTests
{
    [Fact]
    public void Each_file_goes_to_its_first_database_step_and_a_failing_file_does_not_stop_the_others()
    {
        // As the program starts (no Spring context): SqlHelper on ConnectionStrings:Default, where no SQL Server
        // listens, so every database step of the loop fails when it opens its connection.
        var saved = (AppConfiguration.AppName, AppConfiguration.Company, AppConfiguration.Country, Dalnetix.Core.ServiceLocator.Locator.Resolver);
        Dalnetix.Core.ServiceLocator.Locator.Resolver = null;
        Environment.SetEnvironmentVariable("ConnectionStrings__Default", "Server=127.0.0.1,1;Database=crm;User Id=app;Password=x;Connect Timeout=2");
        AppConfiguration.Init();
        ConnectionProviderManager.Initialize(new ConfigurationConnectionProvider());
        var thread = Environment.CurrentManagedThreadId;
        var attempts = 0;
        SqlConnector.ConnectionFailedHandler onFailed = (_, _) =>
        {
            if (Environment.CurrentManagedThreadId == thread) attempts++;
            return false;
        };
        SqlConnector.ConnectionFailed += onFailed;
        try
        {
            var imported = new ProcessFile
            {
                Id = 1, Filename = "ims.xlsx", Status = ProcessStatus.Imported,
                FileType = new ProcessFileType { InputClass = "Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.ImsSkProvider" }
            };
            var processed = new ProcessFile
            {
                Id = 2, Filename = "iban.xlsx", Status = ProcessStatus.Processed,
                FileType = new ProcessFileType { ExportClass = "Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Exporters.InstitutionIBANDeleteExporter" }
            };

            new ProcessFileWorker().Process([imported, processed]);

            // The imported file stops at its Processing status update; the processed one is exported
            // (its exporter's reading of the export records) and then marked ExportFailed.
            Assert.Equal(3, attempts);
            Assert.Equal(ProcessStatus.Imported, imported.Status);
        }
        finally
        {
            SqlConnector.ConnectionFailed -= onFailed;
            Environment.SetEnvironmentVariable("ConnectionStrings__Default", null);
            AppConfiguration.Init();
            (AppConfiguration.AppName, AppConfiguration.Company, AppConfiguration.Country, Dalnetix.Core.ServiceLocator.Locator.Resolver) = saved;
        }
    }
}
