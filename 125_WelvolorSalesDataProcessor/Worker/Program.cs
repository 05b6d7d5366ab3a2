using Dalnetix.Core.Server;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Service;
using Microsoft.Extensions.Configuration;
using PRIVONOR.Configuration;
using PRIVONOR.Configuration.Monitoring;
using Spring.FluentContext;
using Welvolor.Dalnetix.Common.Providers.ConnectionStringProvider;
using Welvolor.SalesDataProcessor.Service;
using WebClient.Mobile.Config;

namespace Welvolor.SalesDataProcessor.Worker;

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
    /// The objects 125 looks up by name (NHibernateSessionFactory, UserDao, MaintainDistributorService),
    /// from the web configuration's Init_dao and Init_dao_torder, the way the client registers them.
    /// </summary>
    public static void InitSpring(string connectionString)
    {
        ContextRegistry.RegisterContext(ctx =>
        {
            // the client's mapping list: the order mappings refer to entities of the other assemblies
            SpringFluentConfig.FluentMapping = ["Dalnetix.Common.Dao.Hibernate", "Dalnetix.StateMachine", "Dalnetix.Notification", "Dalnetix.Templates", "Dalnetix.Audit",
                "Dalnetix.Contract", "Dalnetix.TOrder.Dao.Hibernate", "Dalnetix.Security.Dao.Hibernate", "Dalnetix.UpdateRequest.Service", "Dalnetix.Warehouse.Dao.Hibernate", "Dalnetix.GrossToNet", "Dalnetix.CyclePlan", "Dalnetix.Issues",
                "Dalnetix.Resources", "Dalnetix.Social.Service"];
            SpringFluentConfig.Init_dao(ctx);
            SpringFluentConfig.Init_dao_torder(ctx);
            ctx.RegisterNamed<MaintainDistributorService>("MaintainDistributorService")
                .BindProperty(x => x.DistributorDao).ToRegistered<IDistributorDao>("DistributorDao")
                .BindProperty(x => x.DistributorInstitutionCodeDao).ToRegistered<IDistributorInstitutionCodeDao>("DistributorInstitutionCodeDao")
                .BindProperty(x => x.DistributorInstitutionCodeChainDao).ToRegistered<IDistributorInstitutionCodeChainDao>("DistributorInstitutionCodeChainDao")
                .BindProperty(x => x.StockInfoDao).ToRegistered<IStockInfoDao>("StockInfoDao")
                .BindProperty(x => x.StockInfoMinimumDao).ToRegistered<IStockInfoMinimumDao>("StockInfoMinimumDao");
            SpringFluentConfig.ConfigureDatabase(ctx, connectionString, null);
        });
        Locator.Resolver = new global::Dalnetix.Common.Service.Resolver.Resolver { ApplicationContext = global::Spring.Context.Support.ContextRegistry.GetContext() };
    }
}
