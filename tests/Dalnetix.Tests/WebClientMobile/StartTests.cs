/*
 * Two start-up tests for the mobile web client, both of which change process-wide static
 * configuration and put the saved values back in finally. The first loads the Spring fluent root
 * definitions, changes the NHibernate session factory's properties before Refresh, and then
 * resolves every defined object name, expecting none to throw. The second gives the test locator
 * the objects the request pipeline asks for and builds a test-server app through Program's hooks,
 * services and pipeline. It then checks that requests without the app id and version headers are
 * refused, and that requests with them pass.
 */
using System.Net;
using System.Reflection;
using System.Text.Json.Nodes;
using Dalnetix.AspNetCore.Attributes;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Core;
using Dalnetix.Core.Localization;
using Dalnetix.Core.Server;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Tests.Fakes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.TestHost;
using NHibernate.Cfg;
using NHibernate.Connection;
using NHibernate.Dialect;
using NHibernate.Driver;
using PRIVONOR.Configuration;
using PRIVONOR.Configuration.Monitoring;
using Spring.Context.Support;
using Spring.Data.NHibernate;
using Spring.FluentContext;
using Spring.Objects.Factory.Support;
using WebClient.Core.AppInfo;
using WebClient.Mobile;

namespace Dalnetix.Tests.WebClientMobile;

public class StartTests
{
    /// <summary>
    /// A bare application context named web-root-test with no parent; it implements
    /// IFluentApplicationContext so SpringFluentWebConfig can load its definitions into it.
    /// </summary>
    private sealed class RootContext() : AbstractApplicationContext("web-root-test", true, null), IFluentApplicationContext;

    [Fact]
    public void The_web_root_context_creates_every_object_it_defines()
    {
        // The Configuration property is taken through reflection so that the finally block can
        // write the saved value back with SetValue.
        var configuration = typeof(AppConfiguration).GetProperty(nameof(AppConfiguration.Configuration));
        // Init overwrites these static values, so they are saved first and restored whatever the
        // test does.
        var saved = (configuration.GetValue(null), AppConfiguration.EnvironmentName, AppConfiguration.AppName, AppConfiguration.Company, AppConfiguration.Country);
        try
        {
            // the application's own appsettings.json (copied under the tests)
            AppConfiguration.Init(basePath: Path.Combine(AppContext.BaseDirectory, "WebClient.Mobile"));
            var ctx = new RootContext();
            new SpringFluentWebConfig().LoadObjectDefinitions(ctx);
            // In place of the database: the session factory does not read the database's keywords.
            var sessionFactory = (LocalSessionFactoryObject)ctx.GetObject("&NHibernateSessionFactory");
            // The existing properties are copied into a new dictionary with the one extra key.
            sessionFactory.HibernateProperties = new Dictionary<string, string>(sessionFactory.HibernateProperties) { ["hbm2ddl.keywords"] = "none" };
            // Refresh must come after the property change, since it is what creates the objects
            // from their definitions.
            ctx.Refresh();

            // The list of defined names comes from the private _names field of
            // DefaultListableObjectFactory; if Spring renamed that field, GetField would return
            // null and this line would throw.
            var names = (List<string>)typeof(DefaultListableObjectFactory).GetField("_names", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ctx.ObjectFactory);
            // Each name is resolved on its own and failures are collected rather than thrown, so
            // the assertion reports every failing object at once.
            var failed = names.Where(n => { try { ctx.GetObject(n); return false; } catch (Exception) { return true; } }).ToList();
            Assert.Empty(failed);
        }
        finally
        {
            configuration.SetValue(null, saved.Item1);
            (AppConfiguration.EnvironmentName, AppConfiguration.AppName, AppConfiguration.Company, AppConfiguration.Country) = (saved.Item2, saved.Item3, saved.Item4, saved.Item5);
        }
    }

    [Fact]
    public async Task The_start_gates_requests_on_the_app_version_and_is_ready_once_started()
    {
        var configuration = typeof(AppConfiguration).GetProperty(nameof(AppConfiguration.Configuration));
        // Eight static values that the start-up code changes are saved here and restored in
        // finally.
        var saved = (configuration.GetValue(null), AppConfiguration.AppName, AppConfiguration.EnvironmentName, Locator.Resolver,
            SecurityPrincipalHelper.Context, BaseUserScopeFactory.Factory, BaseLocalizationScopeFactory.Factory, BaseTimeZoneConverterFactory.Factory);
        try
        {
            // the application's own appsettings.json (copied under the tests) without the database's connection string;
            // Development: no Data Protection key needed
            var settings = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "WebClient.Mobile", "appsettings.json"))).AsObject();
            // The connection string is removed before the settings are written to a temporary
            // directory, which then serves as Init's base path.
            settings.Remove("ConnectionStrings");
            var dir = Directory.CreateTempSubdirectory().FullName;
            File.WriteAllText(Path.Combine(dir, "appsettings.json"), settings.ToJsonString());
            // The application name and environment are set before Init is called.
            AppConfiguration.AppName = "WebClient.Mobile";
            AppConfiguration.EnvironmentName = "Development";
            AppConfiguration.Init(basePath: dir);

            // In place of the Spring root context and its database: the objects the pipeline asks the locator for,
            // with an empty system settings table and a session factory with no mappings that never opens a connection.
            TestLocator.Register(typeof(IAppInfoManager).FullName, new WebAppInfoManager { Strategy = new WebAppManagerStrategy() });
            TestLocator.Register("HttpContextAccessor", new HttpContextAccessor());
            TestLocator.Register("SecurityService", Fake.Of<ISecurityService>());
            // The system settings table is registered without a name, with an empty list as its
            // data.
            TestLocator.Register(new SysInfoTable { Cache = new DictCache(), DataAdapter = new ListAdapter<SysInfoDto>() });
            TestLocator.Register("NHibernateSessionFactory", new Configuration().DataBaseIntegration(db =>
            {
                db.Dialect<MsSql2012Dialect>();
                db.Driver<MicrosoftDataSqlClientDriver>();
                db.ConnectionProvider<UserSuppliedConnectionProvider>();
                db.KeywordsAutoImport = Hbm2DDLKeyWords.None;
            }).BuildSessionFactory());
            // The hooks are set up before the builder is created and the services are added.
            Program.InitHooks();

            var builder = WebApplication.CreateBuilder();
            builder.WebHost.UseTestServer();
            Program.AddServices(builder.Services);
            await using var app = builder.Build();
            Program.UsePipeline(app);
            // This endpoint, marked with AuthorizeAppInfo, is mapped after the pipeline and shows
            // that a request with valid headers reaches an endpoint that carries the attribute.
            app.MapGet("/app-info", [AuthorizeAppInfo] () => "ok");
            // IsReady is cleared before StartAsync, so the later OK from /ready shows that
            // starting the app set it.
            ReadyHealthCheck.IsReady = false;
            await app.StartAsync();
            var client = app.GetTestClient();

            // Without the app-id and version headers, even the readiness check is refused with 412
            // and a plain-text message.
            var refused = await client.GetAsync("/ready");
            Assert.Equal(HttpStatusCode.PreconditionFailed, refused.StatusCode);
            Assert.Equal("Incompatible version or bundle id.", await refused.Content.ReadAsStringAsync());

            // Headers added to DefaultRequestHeaders go with every later request from this client,
            // including the /app-info call.
            client.DefaultRequestHeaders.Add("app-id", "WebClient.Mobile");
            client.DefaultRequestHeaders.Add("version", "1.0.0.0");
            Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("/ready")).StatusCode);
            Assert.Equal("ok", await client.GetStringAsync("/app-info"));
            await app.StopAsync();
        }
        finally
        {
            // IsReady is cleared again so other tests do not start with a ready flag left set by
            // this one.
            ReadyHealthCheck.IsReady = false;
            configuration.SetValue(null, saved.Item1);
            (AppConfiguration.AppName, AppConfiguration.EnvironmentName, Locator.Resolver) = (saved.Item2, saved.Item3, saved.Item4);
            (SecurityPrincipalHelper.Context, BaseUserScopeFactory.Factory, BaseLocalizationScopeFactory.Factory, BaseTimeZoneConverterFactory.Factory) =
                (saved.Item5, saved.Item6, saved.Item7, saved.Item8);
        }
    }
}
