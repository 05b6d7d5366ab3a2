/*
 * Tests the Windows client's environment handling: the JSON settings file, the parsing of
 * environment and SQL Server instance names, tunnel lease expiry, the admin mode gate and the
 * early stop of a delete operation. Each test writes its settings into a fresh temp folder. The Ui
 * fake stands in for the user by giving fixed answers and recording what was asked and shown.
 * AdminMode and its password hash override are static, so the tests that change them restore both
 * in finally blocks.
 */
using Dalnetix.Client.Win.Environments;
using Dalnetix.Client.Win.Environments.Tunnel;
using Seltevan.Common.Utils;
using welvolor.dalnetix.Common.Utils.Cryptography;

namespace Dalnetix.Tests.ClientWinEnvironments;

public class EnvironmentApiTests
{
    /// <summary>
    /// Gives the same password and confirmation to every question and records each question, with a
    /// null password prompt stored as an empty string, so tests can count questions and messages.
    /// </summary>
    private sealed class Ui(string? password, bool confirm) : IEnvironmentInteraction
    {
        public List<string> Asked { get; } = [];
        public List<(string Message, bool IsError)> Shown { get; } = [];

        public Task<string?> AskPasswordAsync(string? message)
        {
            Asked.Add(message ?? "");
            return Task.FromResult(password);
        }

        public Task<bool> ConfirmAsync(string message)
        {
            Asked.Add(message);
            return Task.FromResult(confirm);
        }

        public Task ShowMessageAsync(string message, bool isError)
        {
            Shown.Add((message, isError));
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// Each call points into a new directory that is not created here, so the round trip below also
    /// covers saving into a folder that does not exist yet.
    /// </summary>
    private static string TempFile() => Path.Combine(Path.GetTempPath(), "env-" + Guid.NewGuid().ToString("N"), "environments.json");

    [Fact]
    public void Settings_round_trip_through_their_file()
    {
        string file = TempFile();
        var settings = EnvironmentSettings.Load(file);
        settings.DbFolder = Path.GetDirectoryName(file);
        settings.GetState("ACME_CZ").LastUsed = new DateTime(2026, 12, 1, 8, 30, 0);
        settings.RemoteEnvironments.Add(new RemoteEnvironment
        {
            EnrollmentCode = "ACME-1", TenantName = "Acme", MobileApiUrl = "https://mobile.example/", DbName = "ACME_SK", LastEndpoint = "gw.example:51820",
        });
        settings.Save();

        var read = EnvironmentSettings.Load(file);

        Assert.Equal(settings.DbFolder, read.EffectiveDbFolder);
        // The state was created under the upper-case name and is expected to be found under the
        // lower-case one.
        Assert.True(read.Environments.TryGetValue("acme_cz", out var state));
        Assert.Equal(new DateTime(2026, 12, 1, 8, 30, 0), state!.LastUsed);
        RemoteEnvironment remote = Assert.Single(read.RemoteEnvironments);
        Assert.Equal(("ACME-1", "Acme", "ACME_SK", "gw.example:51820"), (remote.EnrollmentCode, remote.TenantName, remote.DbName, remote.LastEndpoint));
        // Save leaves no temporary file next to the settings file.
        Assert.False(File.Exists(file + ".tmp"));
    }

    [Fact]
    public void Unreadable_settings_start_empty_and_are_saved_over()
    {
        string file = TempFile();
        Directory.CreateDirectory(Path.GetDirectoryName(file)!);
        File.WriteAllText(file, "{ not json");

        var settings = EnvironmentSettings.Load(file);

        Assert.Empty(settings.RemoteEnvironments);
        Assert.Empty(settings.Environments);
        // With no folder set, the effective database folder falls back to a default path that ends
        // as checked here.
        Assert.EndsWith(Path.Combine("InceptionCRM", "Databases"), settings.EffectiveDbFolder);
        // GetState adds an entry for an unknown name, so saving replaces the broken file with one
        // holding a single environment.
        settings.GetState("X_Y");
        settings.Save();
        Assert.Single(EnvironmentSettings.Load(file).Environments);
    }

    [Fact]
    public void Environment_names_tell_company_country_and_training()
    {
        var main = new EnvironmentInfo("ACME_CZ_TEST", null, null);
        var training = new EnvironmentInfo("ACME_CZ_TRAINING", "Acme", null);

        // The name is split on underscores into company and country, and a third part is shown
        // after a dash. A TRAINING part marks a training environment whose main database is the
        // name without that part.
        Assert.Equal(("ACME", "CZ", false), (main.Company, main.Country, main.IsTraining));
        Assert.Equal("ACME CZ - TEST", main.DisplayName);
        Assert.True(training.IsTraining);
        Assert.Equal("ACME_CZ", training.MainDbName);
        Assert.StartsWith("ACME CZ", training.DisplayName);
        Assert.False(main.IsTunnel);

        // ForTunnel takes DbName from the enrollment code and the customer name from the tenant.
        var remote = EnvironmentInfo.ForTunnel(new RemoteEnvironment { EnrollmentCode = "ACME-1", TenantName = "Acme" });
        Assert.True(remote.IsTunnel);
        Assert.Equal("ACME-1", remote.DbName);
        Assert.Equal("Acme", remote.CustomerName);
    }

    [Fact]
    public void A_missing_or_expiring_lease_needs_a_sign_in()
    {
        // Builds a lease that expires after the given span, with the last constructor value set at
        // half that span; only the expiry differs between the cases.
        TunnelLeaseState Lease(TimeSpan expiresIn) => new()
        {
            Lease = new TunnelLeaseDto(Guid.NewGuid(), new TunnelInterfaceDto("10.0.0.2/32"),
                new TunnelPeerDto("key", ["gw.example:51820"], "10.0.0.1/32", 25),
                new TunnelSqlDto("db.internal", 1433, "ACME_CZ", "user", "pw"),
                DateTimeOffset.UtcNow + expiresIn, DateTimeOffset.UtcNow + expiresIn / 2),
        };

        Assert.True(TunnelLeases.NeedsSignIn(null));
        // Four minutes left already needs a new sign-in while an hour does not, so the limit lies
        // between the two.
        Assert.True(TunnelLeases.NeedsSignIn(Lease(TimeSpan.FromMinutes(4))));
        Assert.False(TunnelLeases.NeedsSignIn(Lease(TimeSpan.FromHours(1))));
    }

    [Fact]
    public void Local_server_names_give_the_service_to_ask()
    {
        var named = new LocalSqlServer(".\\DALNETIX");
        var remote = new LocalSqlServer("127.0.0.1,14330");

        // A named instance after .\ gives the MSSQL$ service name and (local) gives the default
        // instance's service. A host with a port counts as not local, even on the loopback
        // address.
        Assert.Equal(("DALNETIX", "MSSQL$DALNETIX", true), (named.InstanceName, named.ServiceName, named.IsLocal));
        Assert.Equal("MSSQLSERVER", new LocalSqlServer("(local)").ServiceName);
        Assert.False(remote.IsLocal);
    }

    [Fact]
    public void Admin_mode_opens_only_with_the_configured_root_password()
    {
        int changes = 0;
        EventHandler changed = (_, _) => changes++;
        AdminMode.Changed += changed;
        try
        {
            // With no hash configured, admin mode is not offered and even the right password
            // fails.
            ApplicationHelper.SetOverride(AdminMode.PasswordHashSetting, null);
            Assert.False(AdminMode.IsAvailable);
            Assert.False(AdminMode.TryActivate("root"));

            ApplicationHelper.SetOverride(AdminMode.PasswordHashSetting, PasswordHasher.ComputeHash("root"));
            Assert.True(AdminMode.IsAvailable);
            Assert.False(AdminMode.TryActivate("wrong"));
            Assert.False(AdminMode.IsActive);
            Assert.True(AdminMode.TryActivate("root"));
            Assert.True(AdminMode.IsActive);
            AdminMode.Deactivate();
            Assert.False(AdminMode.IsActive);
            // Changed fired once on activation and once on deactivation; the failed attempt raised
            // nothing.
            Assert.Equal(2, changes);
        }
        finally
        {
            // Unsubscribing, deactivating and clearing the override keep this test's static state
            // away from the other tests.
            AdminMode.Changed -= changed;
            AdminMode.Deactivate();
            ApplicationHelper.SetOverride(AdminMode.PasswordHashSetting, null);
        }
    }

    [Fact]
    public async Task Delete_stops_before_the_server_on_a_wrong_root_password_or_a_no()
    {
        var environment = new EnvironmentInfo("ACME_CZ", null, null);
        // The server is never reached: the second step stays Pending and no result is set.
        var server = new LocalSqlServer("127.0.0.1,1");
        var settings = EnvironmentSettings.Load(TempFile());
        try
        {
            ApplicationHelper.SetOverride(AdminMode.PasswordHashSetting, PasswordHasher.ComputeHash("root"));
            var wrong = new Ui("guess", true);
            EnvironmentOperation operation = EnvironmentOperations.Delete(environment, adminMode: false);

            // A wrong root password ends the run after one question and shows it as an error.
            Assert.False(await operation.RunAsync(server, settings, wrong));
            Assert.Single(wrong.Asked);
            Assert.True(Assert.Single(wrong.Shown).IsError);
            Assert.Equal(EnvironmentStepState.Pending, operation.Steps[1].State);
            Assert.Null(operation.Result);

            var declined = new Ui(null, false);
            // In admin mode a refused confirmation also ends the run after a single question, with
            // no message shown.
            Assert.False(await EnvironmentOperations.Delete(environment, adminMode: true).RunAsync(server, settings, declined));
            Assert.Single(declined.Asked);
            Assert.Empty(declined.Shown);
        }
        finally
        {
            ApplicationHelper.SetOverride(AdminMode.PasswordHashSetting, null);
        }
    }
}
