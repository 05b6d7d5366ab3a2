/*
 * Starts the mobile web application. Main names the application and hands Run to
 * AppConfiguration.StartApp. Run builds the Spring root context before the ASP.NET Core host,
 * because the static hooks and the container's IHttpContextAccessor are both read from that
 * context. Both resolve the object named HttpContextAccessor, so Spring-built objects and ASP.NET
 * Core use the same accessor. Run then registers services, builds the pipeline and blocks until
 * the application-exiting token is cancelled or the host stops.
 */
using Dalnetix.AspNetCore.Attributes;
using Dalnetix.AspNetCore.DataProtection;
using Dalnetix.AspNetCore.Extensions;
using Dalnetix.AspNetCore.Middlewares;
using Dalnetix.Common.Service.Resolver;
using Dalnetix.Core;
using Dalnetix.Core.Localization;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.Security.Service.Contract;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Diagnostics.HealthChecks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using PRIVONOR.Configuration;
using PRIVONOR.Configuration.Monitoring;
using Spring.FluentContext;
using WebClient.Core.Core;
using WebClient.Core.Core.TimeZone;
using WebClient.Core.Security;

namespace WebClient.Mobile
{
    /// <summary>
    /// The mobile web application's start: configuration and logging (AppConfiguration.StartApp), the Spring root
    /// context, then the ASP.NET Core host until the application is asked to exit.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            AppConfiguration.AppName = "WebClient.Mobile";
            // Run is passed in rather than called, so everything below runs only when StartApp
            // invokes it.
            AppConfiguration.StartApp(() => Run(args));
        }

        private static void Run(string[] args)
        {
            // Spring goes first, because InitHooks and the IHttpContextAccessor registration
            // resolve objects through the Locator that InitSpring sets up.
            InitSpring<SpringFluentWebConfig>();
            var builder = WebApplication.CreateBuilder(args);
            // The configured timeout bounds how long the host waits for its services to stop on
            // exit.
            builder.Services.Configure<HostOptions>(o => o.ShutdownTimeout = AppConfiguration.ShutdownTimeout);
            AddServices(builder.Services);
            var app = builder.Build();
            UsePipeline(app);
            // Blocking on RunAsync keeps Run, and so the StartApp callback, from returning until
            // the exit token is cancelled and the host has shut down.
            app.RunAsync(AppConfiguration.ApplicationExitingTokenSource.Token).GetAwaiter().GetResult();
        }

        /// <summary>
        /// The Spring root context, the locator over it (as the desktop client's ApplicationContext.InitSpringOnly) and
        /// the static hooks that read the request's user, culture and time zone.
        /// </summary>
        public static void InitSpring<TConfigurator>() where TConfigurator : IContextConfigurator, new()
        {
            Spring.FluentContext.ContextRegistry.RegisterContext(ctx => new TConfigurator().LoadObjectDefinitions(ctx));
            // The context just registered with the fluent registry is read back through Spring's
            // registry, and Locator.Get calls then resolve named objects from it.
            Locator.Resolver = new Resolver { ApplicationContext = Spring.Context.Support.ContextRegistry.GetContext() };
            InitHooks();
        }

        public static void InitHooks()
        {
            // This must follow the Resolver assignment in InitSpring, because the accessor is read
            // from the Locator at once.
            var accessor = Locator.Get<IHttpContextAccessor>("HttpContextAccessor");
            SecurityPrincipalHelper.Context = new AspNetCorePrincipalContext(accessor);
            BaseUserScopeFactory.Factory = new UserScopeFactory();
            BaseLocalizationScopeFactory.Factory = new LocalizationScopeFactory();
            BaseTimeZoneConverterFactory.Factory = new WebTimeZoneConverterFactory();
        }

        public static void AddServices(IServiceCollection services)
        {
            // The factory hands ASP.NET Core the object named HttpContextAccessor in the Spring
            // context, the same name the principal context is built from.
            services.AddSingleton(_ => Locator.Get<IHttpContextAccessor>("HttpContextAccessor"));
            services.Configure<AppInfoCheckSettings>(AppConfiguration.Configuration.GetSection(AppInfoCheckSettings.Section));
            services.AddTransient<LoggingMiddleware>();
            services.AddTransient<TimeLogMiddleware>();
            services.AddTransient<AppInfoCheckMiddleware>();
            // Inserted at index 0, this provider is asked before the built-in binder providers, so
            // it takes precedence for the parameters it handles.
            services.AddControllers(o => o.ModelBinderProviders.Insert(0, new NoCancellationTokenModelBinderProvider()));
            // Replacing the default controller activator lets SpringControllerActivator create
            // each controller.
            services.AddSingleton<IControllerActivator, SpringControllerActivator>();
            services.AddAuthorization(o => o.AddAppInfoPolicy());
            services.AddSingleton<IAuthorizationHandler, AppInfoHandler>();
            // Both handlers registered as IAuthorizationHandler are run by ASP.NET Core
            // authorization; this provider replaces the default one for turning policy names into
            // policies.
            services.AddSingleton<IAuthorizationPolicyProvider, ERolesAuthorizationPolicyProvider>();
            services.AddSingleton<IAuthorizationHandler, ERolesHandler>();
            services.AddDbHealthCheck<DbHealthCheck>();
            services.AddReadyCheck();
            services.AddDalnetixDataProtection();
        }

        public static void UsePipeline(WebApplication app)
        {
            // Order matters: each middleware wraps those added after it, so logging and timing see
            // the whole request, including the later middlewares and the controllers.
            app.UseMiddleware<LoggingMiddleware>();
            app.UseMiddleware<TimeLogMiddleware>();
            app.UseMiddleware<AppInfoCheckMiddleware>();
            app.UseMiddleware<LocalizationScopeMiddleware>();
            app.UseMiddleware<OpenSessionInView>();
            // UseRouting must come before UseAuthorization, so the endpoint and its authorization
            // metadata are chosen before policies are checked.
            app.UseRouting();
            app.UseAuthorization();
            app.MapControllers();
            // Each endpoint runs only the checks carrying its tag, so /healthz and /ready can
            // report different sets of checks.
            app.MapHealthChecks("/healthz", new HealthCheckOptions { Predicate = c => c.Tags.Contains("healthz") });
            app.MapHealthChecks("/ready", new HealthCheckOptions { Predicate = c => c.Tags.Contains("ready") });
            // The flag is set only once the host has started, so the ready check can tell start-up
            // apart from normal running.
            app.Lifetime.ApplicationStarted.Register(() => ReadyHealthCheck.IsReady = true);
        }
    }
}
