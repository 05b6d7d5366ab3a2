using Dalnetix.Common.Business;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.ModuleSettings;
using Dalnetix.Security.Service;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.Security.Service.Filters;
using Dalnetix.Tests.Fakes;

namespace Dalnetix.Tests.SecurityService;

public class SecurityServiceTests
{
    [Fact]
    public void Generated_password_has_the_length_and_at_least_the_asked_punctuation()
    {
        var p = Password.Generate(12, 4);

        Assert.Equal(12, p.Length);
        Assert.True(p.Count(c => !char.IsLetterOrDigit(c)) >= 4);
        Assert.Throws<ArgumentException>(() => Password.Generate(0, 0));
        Assert.Throws<ArgumentException>(() => Password.Generate(8, 9));
    }

    [Fact]
    public void Pbkdf2_hash_verifies_its_password_and_the_intermediate_provider_also_takes_old_sha512_hashes()
    {
        var pbkdf2 = new Pbkdf2CryptoProvider();
        var hash = pbkdf2.ComputeHash("Secret1!");

        Assert.NotEqual(hash, pbkdf2.ComputeHash("Secret1!"));
        Assert.True(pbkdf2.Verify("Secret1!", hash, isHashed: false));
        Assert.False(pbkdf2.Verify("Secret2!", hash, isHashed: false));
        Assert.True(pbkdf2.Verify(hash, hash));

        var old = new CryptoProvider().ComputeHash("Secret1!");
        var both = new IntermediateCryptoProvider();
        Assert.True(both.Verify("Secret1!", old, isHashed: false));
        Assert.True(both.Verify("Secret1!", hash, isHashed: false));
        Assert.False(both.Verify("other", old, isHashed: false));
    }

    private static ISettingsProvider<GeneralSettings> General(GeneralSettings s) =>
        Fake.Of<ISettingsProvider<GeneralSettings>>(("get_Settings", _ => s));

    [Fact]
    public void Self_service_check_refuses_a_disabled_change_or_reset_by_scenario()
    {
        var check = new PasswordSelfServiceEnabledCheck { GeneralSettingsProvider = General(new GeneralSettings { AllowPasswordChange = false }) };
        var change = new FilterContext { Scenario = AuthenticationScenario.ChangePassword };
        var reset = new FilterContext { Scenario = AuthenticationScenario.PasswordReset };

        Assert.False(check.Process(new Dictionary<string, string>(), change));
        Assert.True(change.FeatureDisabled);
        Assert.Equal(["msgPasswordChangeDisabled"], change.Messages);
        Assert.True(check.Process(new Dictionary<string, string>(), reset));
    }

    [Fact]
    public void Password_login_is_refused_under_inception_id_except_for_sso_logins()
    {
        var check = new PasswordLoginEnabledCheck { GeneralSettingsProvider = General(new GeneralSettings { InceptionId = true }), InceptionIdConfigured = true };

        Assert.False(check.Process(new Dictionary<string, string>(), new FilterContext { Scenario = AuthenticationScenario.Login }));
        Assert.True(check.Process(new Dictionary<string, string>(), new FilterContext { Scenario = AuthenticationScenario.SsoLogin }));
        check.InceptionIdConfigured = false;
        Assert.True(check.Process(new Dictionary<string, string>(), new FilterContext { Scenario = AuthenticationScenario.Login }));
    }

    [Fact]
    public void Login_or_email_check_takes_a_unique_email_as_the_login()
    {
        var user = new User { Login = "jdoe" };
        var users = Fake.Of<IUserDao>(
            ("GetUser", _ => new List<User>()),
            ("GetUserByEmail", a => (string)a[0] == "j@x.example" ? new List<User> { user } : new List<User> { user, new() }));
        var check = new LoginOrEmailCheck { Entitlements = new Entitlements { UserDao = users } };

        var byEmail = new FilterContext { Username = "j@x.example" };
        Assert.True(check.Process(new Dictionary<string, string>(), byEmail));
        Assert.Equal("jdoe", byEmail.Username);
        Assert.False(check.Process(new Dictionary<string, string>(), new FilterContext { Username = "shared@x.example" }));
    }
}
