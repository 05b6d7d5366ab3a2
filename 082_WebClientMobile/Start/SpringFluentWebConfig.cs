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

namespace WebClient.Mobile
{
    /// <summary>
    /// The web application's Spring root context: the shared web pieces (020's Init_*), what only a web host
    /// registers, and the database last, with the connection string from the configuration.
    /// </summary>
    public class SpringFluentWebConfig : IContextConfigurator
    {
        public void LoadObjectDefinitions(IConfigurableApplicationContext ctx)
        {
            var appCtx = (AbstractApplicationContext)ctx;

            MobileConfig.Init_server(appCtx);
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
}
