using Dalnetix.Common.Business;
using Dalnetix.Core.Server;
using Microsoft.AspNetCore.Http;
using PRIVONOR.Configuration;
using Spring.Context;
using Spring.Context.Support;
using Spring.FluentContext;
using WebClient.Core.AppInfo;
using WebClient.Core.Core.TimeZone;
using WebClient.Core.Security;
using MobileConfig = WebClient.Mobile.Config.SpringFluentConfig;

namespace WebClient.Mobile;

/// <summary>
/// The web application's Spring root context: the shared web pieces (020's Init_*), what only a web host
/// registers, and the database last, with the connection string from the configuration.
/// </summary>
public class SpringFluentWebConfig : IContextConfigurator
{
    public void LoadObjectDefinitions(IConfigurableApplicationContext ctx)
    {
        var appCtx = (AbstractApplicationContext)ctx;

        // The fluent mapping assemblies of this build, as the desktop client names them; the built-in list names
        // host assemblies that are not part of it.
        MobileConfig.FluentMapping = ["Dalnetix.Common.Dao.Hibernate", "Dalnetix.StateMachine", "Dalnetix.Notification", "Dalnetix.Templates", "Dalnetix.Audit",
            "Dalnetix.Contract", "Dalnetix.TOrder.Dao.Hibernate", "Dalnetix.Security.Dao.Hibernate", "Dalnetix.UpdateRequest.Service", "Dalnetix.Warehouse.Dao.Hibernate", "Dalnetix.GrossToNet", "Dalnetix.CyclePlan", "Dalnetix.Issues",
            "Dalnetix.Resources", "Dalnetix.Social.Service"];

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
        MobileConfig.Init_eforms(appCtx);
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
        Init_web(appCtx);

        MobileConfig.ConfigureDatabase(appCtx, AppConfiguration.GetConnectionString(), null);
    }

    /// <summary>
    /// What only a web host registers: the request accessor, the application id and version check, the
    /// request's time zone and the signed-in user kept per request.
    /// </summary>
    public static void Init_web(IConfigurableApplicationContext ctx)
    {
        ctx.RegisterNamed<HttpContextAccessor>("HttpContextAccessor");
        ctx.RegisterNamed<WebAppInfoManager>("IAppInfoManager")
            .BindProperty(x => x.Strategy).ToInlineDefinition<WebAppManagerStrategy>();
        ctx.RegisterNamed<WebTimeZoneConverter>("ITimeZoneConverter")
            .BindConstructorArg<IHttpContextAccessor>().ToRegistered("HttpContextAccessor");
        ctx.RegisterNamed<AspNetCoreIdentityStorage>("IdentityStorage")
            .BindConstructorArg<Entitlements>().ToRegistered("Entitlements")
            .BindConstructorArg<IHttpContextAccessor>().ToRegistered("HttpContextAccessor");
    }
}
