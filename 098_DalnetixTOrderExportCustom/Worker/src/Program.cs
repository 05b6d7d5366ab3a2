using Dalnetix.Common.Service.Resolver;
using Dalnetix.Core;
using Dalnetix.Core.ServiceLocator;
using PRIVONOR.Configuration;

namespace Dalnetix.TOrder.Export.Worker
{
    /// <summary>
    /// The order export worker ("TOExporter"): the Spring context of the order services on the database of
    /// ConnectionStrings:Default, then the export cycle every minute until the process is asked to stop.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            AppConfiguration.AppName ??= "TOExporter";
            AppConfiguration.StartApp(Run);
        }

        private static void Run()
        {
            var connectionString = AppConfiguration.GetConnectionString()
                                   ?? throw new InvalidOperationException("ConnectionStrings:Default is not set");
            Spring.FluentContext.ContextRegistry.RegisterContext(ctx => new OrderExportSpringConfig(connectionString).LoadObjectDefinitions(ctx));
            Locator.Resolver = new Resolver { ApplicationContext = Spring.Context.Support.ContextRegistry.GetContext() };

            var worker = Locator.Get<IResolver>("TOExporterResolver").Resolve<OrderExportWorker>();
            worker.Run(AppConfiguration.ApplicationExitingTokenSource.Token);
        }
    }
}
