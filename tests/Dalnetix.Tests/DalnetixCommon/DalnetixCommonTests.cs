/*
 * Checks three shared helpers of the common library. The first is a connection provider that
 * builds a SQL connection string from overridable application settings and registers as the
 * process-wide default. The second is a configuration reader that derives queue and host names
 * from environment variables. The third pulls issue and expiry times out of a token's payload
 * segment. Each test changes global state (settings overrides, environment variables, the static
 * default provider), so the class joins a named test collection to keep it from running in
 * parallel with other tests in that collection.
 */
using System.Text;
using Seltevan.Common.Utils;
using Welvolor.Dalnetix.Common;
using Welvolor.Dalnetix.Common.Providers.ConnectionStringProvider;
using Welvolor.Dalnetix.Common.Providers.DalnetixConfigProvider;
using welvolor.dalnetix.Common.Utils.Cryptography;

namespace Dalnetix.Tests.DalnetixCommon;

/// <summary>
/// xUnit never runs tests of one collection in parallel, which matters because Initialize replaces
/// a static default provider other tests may read.
/// </summary>
[Collection("ConnectionProviderManager")]
public class DalnetixCommonTests
{
    [Fact]
    public void App_config_provider_builds_the_connection_string_from_the_settings()
    {
        ApplicationHelper.SetOverride("db-server", @"srv\SQL");
        ApplicationHelper.SetOverride("db-database", "crm");
        ApplicationHelper.SetOverride("db-user", "app");
        // The password setting is stored encoded; the expected string shows the provider decodes
        // it back to the plain value before writing password=.
        ApplicationHelper.SetOverride("db-password-enc", Cipher.EncodeText("s3cret"));
        ApplicationHelper.SetOverride("db-app-name", "Tests");
        var provider = new AppConfigConnectionProvider();
        provider.SetConnectionTimeout(5);

        string connectionString = provider.GetConnectionStringMain();

        Assert.Equal(@"data source=srv\SQL;initial catalog=crm;user id=app;password=s3cret;Application Name=Tests;Connection Timeout=5;Encrypt=True;TrustServerCertificate=false;MultipleActiveResultSets=True", connectionString);
        ConnectionProviderManager.Initialize(provider);
        Assert.Same(provider, ConnectionProviderManager.GetDefaultProvider());
        Assert.Equal("def", provider.Name);
    }

    [Fact]
    public void Config_is_read_from_the_environment_and_names_queues_and_hosts()
    {
        Environment.SetEnvironmentVariable("CORPORATE", "acme");
        Environment.SetEnvironmentVariable("COUNTRY", "sk");
        // The environment is given in upper case, yet the queue prefix holds it in lower case
        // while the host name upper-cases only the first two parts.
        Environment.SetEnvironmentVariable("ENVIRONMENT", "LIVE");
        try
        {
            var config = DalnetixConfig.ReadConfig();

            Assert.Equal(DalnetixConfig.EnvironmentType.Live, config.Environment);
            Assert.Equal("acme.sk.live", config.RabbitQueuePrefix);
            Assert.Equal("ACME_SK_live", config.CentreonHost);
        }
        finally
        {
            // Cleared in finally so later tests do not inherit these variables even when an
            // assertion above fails.
            Environment.SetEnvironmentVariable("CORPORATE", null);
            Environment.SetEnvironmentVariable("COUNTRY", null);
            Environment.SetEnvironmentVariable("ENVIRONMENT", null);
        }
    }

    [Fact]
    public void Token_times_are_read_from_the_jwt_payload()
    {
        // Builds the payload segment as a JWT carries it, base64url with padding removed and '-'
        // and '_' in place of '+' and '/'; iat and exp are 3600 seconds apart, hence the one-hour
        // check.
        string payload = Convert.ToBase64String(Encoding.UTF8.GetBytes("{\"iat\":1700000000,\"exp\":1700003600}"))
            .TrimEnd('=').Replace('+', '-').Replace('/', '_');

        var (issued, expires) = MobileProxy.ReadTokenTimes("h." + payload + ".s");

        Assert.Equal(new DateTime(2023, 11, 14, 22, 13, 20, DateTimeKind.Utc), issued);
        Assert.Equal(issued.Value.AddHours(1), expires);
        // A value that is not a dot-separated token yields a null issue time and MinValue expiry
        // instead of an exception.
        Assert.Equal((null, DateTime.MinValue), MobileProxy.ReadTokenTimes("garbage"));
    }
}
