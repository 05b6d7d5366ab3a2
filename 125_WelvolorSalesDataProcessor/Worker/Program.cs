using Dalnetix.Core.Server;
using Dalnetix.Core.ServiceLocator;
using Microsoft.Extensions.Configuration;
using PRIVONOR.Configuration;
using PRIVONOR.Configuration.Monitoring;
using Spring.FluentContext;
using Welvolor.Dalnetix.Common.Providers.ConnectionStringProvider;
using Welvolor.SalesDataProcessor.Service;
using WebClient.Core.AppInfo;
using WebClient.Mobile.Config;

namespace Welvolor.SalesDataProcessor.Worker
{
    /// <summary>
    /// Starts the sales-data processor: settings and logging, the connection provider, the Spring
    /// context the processor looks its services up in, the health probes on port 8080, and the
    /// consumer of sdp.processFiles, which runs once at the start and then on each message until the
    /// process is stopped.
    /// </summary>
    public static class Program
    {
        public static void Main() => AppConfiguration.StartApp(Run);

        private static void Run()
        {
            AppConfiguration.Configuration.GetSection(nameof(MailOptions)).Bind(MailOptions.Instance);
            ConnectionProviderManager.Initialize(new ConfigurationConnectionProvider());
            InitSpring(AppConfiguration.GetConnectionString("Default"));

            using var health = new HealthCheckListener();
            health.AddLivenessProbe<DbHealthCheck>();
            health.AddReadinessProbe();
            health.Start();

            var consumer = new SdpProcessConsumer();
            var bus = new SpringInternalMessageBus { Consumers = [consumer] };
            ReadyHealthCheck.IsReady = true;
            bus.Publish(new SdpProcessRequestMessage());
            consumer.Task.Wait();
        }

        /// <summary>
        /// The objects 125 looks up by name (NHibernateSessionFactory, UserDao, MaintainDistributorService,
        /// ManageContactDetailService, the Products, InstitutionTypes, AddressTypes and GeoUnits tables), from 020's
        /// shared server pieces, the application info and the database, as the order export worker builds its context.
        /// </summary>
        public static void InitSpring(string connectionString)
        {
            ContextRegistry.RegisterContext(ctx =>
            {
                var appCtx = (global::Spring.Context.Support.AbstractApplicationContext)ctx;
                SpringFluentConfig.Init_server(appCtx);
                ctx.RegisterNamed<WebAppInfoManager>("IAppInfoManager");
                SpringFluentConfig.ConfigureDatabase(appCtx, connectionString, null);
            });
            Locator.Resolver = new global::Dalnetix.Common.Service.Resolver.Resolver { ApplicationContext = global::Spring.Context.Support.ContextRegistry.GetContext() };
        }
    }
}
