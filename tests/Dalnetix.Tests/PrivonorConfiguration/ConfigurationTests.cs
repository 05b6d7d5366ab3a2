/*
 * Tests the configuration helpers. It covers tenant lookup from a "Tenants" section, static app
 * configuration read from an appsettings file, the readiness health check, and log enrichers plus
 * DTO destructuring. AppConfiguration and ReadyHealthCheck.IsReady hold static state, so those
 * tests set it up or reset it themselves.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using PRIVONOR.Configuration;
using PRIVONOR.Configuration.Monitoring;
using PRIVONOR.Configuration.MultiTenant;
using PRIVONOR.Configuration.Serilog;
using Serilog;
using Serilog.Core;
using Serilog.Events;

namespace Dalnetix.Tests.PrivonorConfiguration;

public class ConfigurationTests
{
    [Fact]
    public async Task TenantMapProvider_resolves_configured_tenants_per_async_flow()
    {
        // Keys are tenant names and values are tenant ids. The whitespace-only value must be left
        // out of the list and rejected by SetTenant.
        var config = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["Tenants:acme"] = "t-1", ["Tenants:blank"] = " ", ["Tenants:beta"] = "t-2",
        }).Build();
        var provider = new TenantMapProvider(config);

        Assert.Equal(["t-1", "t-2"], provider.ListTenants());
        // A tenant set inside Task.Run applies only to that async flow. Outside it, the getter
        // still yields t-1.
        await Task.Run(() => { provider.SetTenant("beta"); Assert.Equal("t-2", provider.GetTenant()); });
        Assert.Equal("t-1", provider.GetTenant());
        // SetTenant takes a tenant name; passing an id throws.
        Assert.Throws<ArgumentOutOfRangeException>(() => provider.SetTenant("t-2"));
        Assert.Throws<ArgumentOutOfRangeException>(() => provider.SetTenant("blank"));
    }

    [Fact]
    public void Init_reads_appsettings_and_derives_customer_and_connection_name()
    {
        var dir = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllText(Path.Combine(dir, "appsettings.json"),
            """{"AppName":"orders","ConnectionStrings":{"Default":"Server=db;Database=Acme_DE_prod","Other":"Server=db;APPLICATION NAME=x"}}""");

        // basePath points at the temp directory, so Init reads the file written above.
        AppConfiguration.Init(basePath: dir);

        // The default string gets "Application Name=" plus AppName appended. A string that already
        // names an application, in any letter case, comes back unchanged.
        Assert.Equal("Server=db;Database=Acme_DE_prod;Application Name=orders", AppConfiguration.GetConnectionString());
        Assert.Equal("Server=db;APPLICATION NAME=x", AppConfiguration.GetConnectionString("Other"));
        Assert.Null(AppConfiguration.GetConnectionString("Missing"));
        // Company and country are the first two underscore-separated parts of the default database
        // name, lower-cased.
        Assert.Equal(("acme", "de"), (AppConfiguration.Company, AppConfiguration.Country));
    }

    [Fact]
    public async Task ReadyHealthCheck_follows_the_ready_flag()
    {
        var check = new ReadyHealthCheck();
        // IsReady is static and starts out false.
        Assert.Equal(HealthStatus.Unhealthy, (await check.CheckHealthAsync(new HealthCheckContext())).Status);
        ReadyHealthCheck.IsReady = true;
        // Reset in finally, so later tests see the check as unready again.
        try { Assert.Equal(HealthStatus.Healthy, (await check.CheckHealthAsync(new HealthCheckContext())).Status); }
        finally { ReadyHealthCheck.IsReady = false; }
    }

    /// <summary>
    /// DTOs for the destructuring policy. Note stays null in both logged orders and only Code and
    /// Id are expected, so null properties are dropped.
    /// </summary>
    public class ObjectWithIdDto { public int Id { get; set; } }
    public class OrderDto : ObjectWithIdDto { public string Note { get; set; } public string Code { get; set; } = "A1"; }

    /// <summary>
    /// Sink that keeps every emitted event in memory.
    /// </summary>
    class Capture : ILogEventSink { public List<LogEvent> Events = []; public void Emit(LogEvent e) => Events.Add(e); }

    [Fact]
    public void Enrichers_and_dto_destructuring_shape_log_events()
    {
        var sink = new Capture();
        var log = new LoggerConfiguration().Destructure.With<DestructuringPolicy>()
            .Enrich.WithEventType().Enrich.WithFunc("userid", () => 7).WriteTo.Sink(sink).CreateLogger();

        log.Information("Saved {@Order}", new OrderDto { Id = 3 });
        log.Information("Saved {@Order}", new OrderDto());
        log.ForContext("userid", 9).Information("Other template");

        var dto = Assert.IsType<StructureValue>(sink.Events[0].Properties["Order"]);
        Assert.Equal("OrderDto", dto.TypeTag);
        Assert.Equal(["Code", "Id"], dto.Properties.Select(p => p.Name).Order());
        // EventType is equal for two events from one template with different arguments, and
        // different for another template.
        Assert.Equal(sink.Events[0].GetValue("EventType"), sink.Events[1].GetValue("EventType"));
        Assert.NotEqual(sink.Events[0].GetValue("EventType"), sink.Events[2].GetValue("EventType"));
        // The context property set per event overrides the enricher's value. Values are compared
        // as rendered strings.
        Assert.Equal(["7", "9"], new[] { sink.Events[0], sink.Events[2] }.Select(e => e.GetValue("userid")));
    }
}
