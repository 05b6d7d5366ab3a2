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

namespace Dalnetix.TOrder.Export.Worker;

/// <summary>
/// The worker's Spring context: the shared (web) registrations the desktop client's configuration
/// also loads (the order service reading the mobile order settings), the application info, the
/// scheduler service, and a resolver over the "APP_TOEXPORTER_LIVE" module setting, whose Spring XML defines the
/// "OrderExportWorker" with its workers, preprocessors, Map and providers.
/// </summary>
public class OrderExportSpringConfig(string connectionString) : IContextConfigurator
{
    public const string SettingsKey = "APP_TOEXPORTER_LIVE";

    public void LoadObjectDefinitions(IConfigurableApplicationContext ctx)
    {
        var appCtx = (AbstractApplicationContext)ctx;
        MobileConfig.DbUserPrefix = string.Empty;
        MobileConfig.FluentMapping = new[] { "Dalnetix.Common.Dao.Hibernate", "Dalnetix.StateMachine", "Dalnetix.Notification", "Dalnetix.Templates", "Dalnetix.Audit",
            "Dalnetix.Contract", "Dalnetix.TOrder.Dao.Hibernate", "Dalnetix.Security.Dao.Hibernate", "Dalnetix.UpdateRequest.Service", "Dalnetix.Warehouse.Dao.Hibernate", "Dalnetix.GrossToNet", "Dalnetix.CyclePlan", "Dalnetix.Issues",
            "Dalnetix.Resources", "Dalnetix.Social.Service" };

        // The shared pieces in the order the client's configuration calls them.
        MobileConfig.Init_aspects_logging(appCtx);
        MobileConfig.Init_dao(appCtx);
        MobileConfig.Init_bus(appCtx);
        MobileConfig.Init_dao_contract(appCtx);
        MobileConfig.Init_dao_cycleplan(appCtx);
        MobileConfig.Init_dao_g2n(appCtx);
        MobileConfig.Init_dao_issues(appCtx);
        MobileConfig.Init_dao_security(appCtx);
        MobileConfig.Init_dao_social(appCtx);
        MobileConfig.Init_dao_tm(appCtx);
        MobileConfig.Init_dao_torder(appCtx);
        MobileConfig.Init_dao_updateRequest(appCtx);
        MobileConfig.Init_dao_warehouse(appCtx);
        MobileConfig.Init_enums(appCtx);
        MobileConfig.Init_enums_contract(appCtx);
        MobileConfig.Init_enums_cycleplan(appCtx);
        MobileConfig.Init_enums_g2n(appCtx);
        MobileConfig.Init_enums_issues(appCtx);
        MobileConfig.Init_enums_torder(appCtx);
        MobileConfig.Init_enums_warehouse(appCtx);
        MobileConfig.Init_notification(appCtx, true);
        MobileConfig.Init_services(appCtx);
        MobileConfig.Init_services_comment(appCtx);
        Dalnetix.Config.SpringFluentConfig.Init_services_activity(ctx);
        MobileConfig.Init_services_core(appCtx);
        MobileConfig.Init_services_contract(appCtx);
        MobileConfig.Init_services_cycleplan(appCtx);
        MobileConfig.Init_services_g2n(appCtx);
        MobileConfig.Init_services_issues(appCtx);
        Dalnetix.Config.SpringFluentConfig.Init_services_sytevia(appCtx);
        MobileConfig.Init_services_social(appCtx);
        MobileConfig.Init_services_tm(appCtx);
        MobileConfig.Init_services_tools(appCtx);
        MobileConfig.Init_services_torder(appCtx);
        MobileConfig.Init_services_torder_stockinfo(appCtx);
        MobileConfig.Init_services_updateRequest(appCtx);
        MobileConfig.Init_services_warehouse(appCtx);
        MobileConfig.Init_statemachine(appCtx);
        MobileConfig.Init_statemachine_activity(appCtx);
        MobileConfig.Init_statemachine_cycleplan(appCtx);
        MobileConfig.Init_statemachine_g2n(appCtx);
        MobileConfig.Init_statemachine_issues(appCtx);
        Dalnetix.Config.SpringFluentConfig.Init_statemachine_contract(appCtx);
        MobileConfig.Init_statemachine_torder(appCtx);
        MobileConfig.Init_validation(appCtx);
        MobileConfig.Init_helpers(appCtx);
        Dalnetix.Config.SpringFluentWinConfig.Init_security(appCtx);
        Dalnetix.Config.SpringFluentConfig.Init_managers(appCtx);

        MobileConfig.Init_services_torder_manage(appCtx, "TOSettingsProvider");
        ctx.RegisterNamed<WebAppInfoManager>("IAppInfoManager");

        // BaseRetry asks it for the "TOexporter" schedules.
        ctx.RegisterNamed<SchedulerService>("SchedulerService")
            .BindProperty(x => x.ModuleSettingDao).ToRegistered<IModuleSettingDao>("ModuleSettingDao");

        ctx.RegisterNamed<StringSettingsProvider>("TOExporterSettings")
            .BindProperty(x => x.SettingsKey).ToValue(SettingsKey)
            .BindProperty(x => x.ModuleSettingDao).ToRegistered<IModuleSettingDao>("ModuleSettingDao")
            .BindProperty(x => x.Cache).ToRegistered<ISettingsCache>("SettingsCache");
        ctx.RegisterNamed<ModuleSettingsResourceAdapter>("TOExporterSettingsResourceAdapter")
            .BindProperty(x => x.Settings).ToRegistered<BaseSettingsProvider<string>>("TOExporterSettings");
        ctx.RegisterNamed<Resolver>("TOExporterResolver")
            .BindProperty(x => x.Name).ToValue("TOExporterResolver")
            .BindProperty(x => x.Providers).ToList(Def.Reference<IConfigurationAdapter>("TOExporterSettingsResourceAdapter"));

        MobileConfig.ConfigureDatabase(appCtx, connectionString, null);
    }
}
