/*
 * Builds the worker's Spring object definitions. It applies the shared mobile server setup and
 * registers the app info manager and the scheduler service. It then chains a string settings
 * provider for the module setting key into a resource adapter and a resolver named
 * TOExporterResolver, from which Program resolves the OrderExportWorker. The database is
 * configured last, with the connection string given to the constructor.
 */
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Service;
using Dalnetix.Common.Service.Contract;
using WebClient.Core.AppInfo;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service.Resolver;
using Dalnetix.Core;
using Dalnetix.ModuleSettings;
using Dalnetix.Scheduler.Service;
using Spring.Context;
using Spring.Context.Support;
using Spring.FluentContext;
using Spring.FluentContext.Definitions;
using MobileConfig = WebClient.Mobile.Config.SpringFluentConfig;

namespace Dalnetix.TOrder.Export.Worker
{
    /// <summary>
    /// The worker's Spring context: the shared server registrations (Init_server), the application info, the
    /// scheduler service, and a resolver over the "APP_TOEXPORTER_LIVE" module setting, whose Spring XML defines the
    /// "OrderExportWorker" with its workers, preprocessors, Map and providers.
    /// </summary>
    public class OrderExportSpringConfig(string connectionString) : IContextConfigurator
    {
        public const string SettingsKey = "APP_TOEXPORTER_LIVE";

        public void LoadObjectDefinitions(IConfigurableApplicationContext ctx)
        {
            // The cast throws InvalidCastException for a context that is not an
            // AbstractApplicationContext, which the mobile config helpers below take.
            var appCtx = (AbstractApplicationContext)ctx;
            // This static prefix is set before both Init_server and ConfigureDatabase are called,
            // so both see it empty.
            MobileConfig.DbUserPrefix = string.Empty;
            MobileConfig.Init_server(appCtx);
            ctx.RegisterNamed<WebAppInfoManager>("IAppInfoManager");

            // BaseRetry asks it for the "TOexporter" schedules.
            ctx.RegisterNamed<SchedulerService>("SchedulerService")
                .BindProperty(x => x.ModuleSettingDao).ToRegistered<IModuleSettingDao>("ModuleSettingDao");

            // The provider, adapter and resolver point at each other by these registered names, so
            // renaming one means renaming every reference to it.
            ctx.RegisterNamed<StringSettingsProvider>("TOExporterSettings")
                .BindProperty(x => x.SettingsKey).ToValue(SettingsKey)
                .BindProperty(x => x.ModuleSettingDao).ToRegistered<IModuleSettingDao>("ModuleSettingDao")
                .BindProperty(x => x.Cache).ToRegistered<ISettingsCache>("SettingsCache");
            ctx.RegisterNamed<ModuleSettingsResourceAdapter>("TOExporterSettingsResourceAdapter")
                .BindProperty(x => x.Settings).ToRegistered<BaseSettingsProvider<string>>("TOExporterSettings");
            // The resolver's only provider is the adapter, so it draws its definitions from the
            // one module setting.
            ctx.RegisterNamed<Resolver>("TOExporterResolver")
                .BindProperty(x => x.Name).ToValue("TOExporterResolver")
                .BindProperty(x => x.Providers).ToList(Def.Reference<IConfigurationAdapter>("TOExporterSettingsResourceAdapter"));

            MobileConfig.ConfigureDatabase(appCtx, connectionString, null);
        }
    }
}
