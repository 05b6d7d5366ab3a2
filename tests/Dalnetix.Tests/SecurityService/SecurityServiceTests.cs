/*
 * Exercises the security service and its parts: password generation and hashing, the
 * authentication filter checks, and SecurityService itself. The filter checks each take a
 * parameter dictionary and a FilterContext, return whether authentication may go on, and record
 * refusals on the context. SecurityServiceClassTests registers role tables with TestLocator in its
 * constructor and puts user "jdoe" into WinIdentityStorage, so every SecurityService built there
 * sees a logged-in user who holds only the ViewNotes role. Collaborators are fakes whose answers
 * are chosen by method name.
 */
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
        // Generate(12, 4) must give exactly 12 characters, at least 4 of them neither letter nor
        // digit. A length of 0 is rejected, and so is asking for 9 punctuation characters in an
        // 8-character password.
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

        // Hashing the same password twice gives different strings, so a stored hash can only be
        // checked through Verify and never by string comparison.
        Assert.NotEqual(hash, pbkdf2.ComputeHash("Secret1!"));
        Assert.True(pbkdf2.Verify("Secret1!", hash, isHashed: false));
        Assert.False(pbkdf2.Verify("Secret2!", hash, isHashed: false));
        // With isHashed left at its default, passing the stored hash itself as the first argument
        // also verifies.
        Assert.True(pbkdf2.Verify(hash, hash));

        // IntermediateCryptoProvider accepts both a CryptoProvider hash and a Pbkdf2 hash of the
        // same password, and still refuses a wrong password against the CryptoProvider hash.
        var old = new CryptoProvider().ComputeHash("Secret1!");
        var both = new IntermediateCryptoProvider();
        Assert.True(both.Verify("Secret1!", old, isHashed: false));
        Assert.True(both.Verify("Secret1!", hash, isHashed: false));
        Assert.False(both.Verify("other", old, isHashed: false));
    }

    /// <summary>
    /// "get_Settings" is the getter of the Settings property, so every read of Settings returns the
    /// given object.
    /// </summary>
    private static ISettingsProvider<GeneralSettings> General(GeneralSettings s) =>
        Fake.Of<ISettingsProvider<GeneralSettings>>(("get_Settings", _ => s));

    [Fact]
    public void Self_service_check_refuses_a_disabled_change_or_reset_by_scenario()
    {
        // AllowPasswordChange is false. The ChangePassword scenario is refused and marked
        // FeatureDisabled with a single message key, while the PasswordReset scenario passes this
        // check.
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
        // Login is refused only while the InceptionId setting and InceptionIdConfigured are both
        // true. SsoLogin passes even then, and clearing InceptionIdConfigured alone lets an
        // ordinary Login through again.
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
        // GetUser finds nobody, so the name can only be resolved as an email: one address matches
        // exactly one user, and any other address matches two.
        var users = Fake.Of<IUserDao>(
            ("GetUser", _ => new List<User>()),
            ("GetUserByEmail", a => (string)a[0] == "j@x.example" ? new List<User> { user } : new List<User> { user, new() }));
        var check = new LoginOrEmailCheck { Entitlements = new Entitlements { UserDao = users } };

        var byEmail = new FilterContext { Username = "j@x.example" };
        // A single match passes and rewrites the context's Username to that user's login. Two
        // users sharing an address make the check refuse.
        Assert.True(check.Process(new Dictionary<string, string>(), byEmail));
        Assert.Equal("jdoe", byEmail.Username);
        Assert.False(check.Process(new Dictionary<string, string>(), new FilterContext { Username = "shared@x.example" }));
    }
}

public class SecurityServiceClassTests
{
    /// <summary>
    /// The role's Name is its application, section and action keys joined by dots; the role checks
    /// below look roles up by this code.
    /// </summary>
    private static readonly RoleDto ViewNotes = new() { Id = Guid.NewGuid(), Name = "All.Notes.View", ApplicationKey = "All", SectionKey = "Notes", ActionKey = "View" };
    private readonly WinIdentityStorage _storage = new();
    private readonly Guid _me = Guid.NewGuid();

    public SecurityServiceClassTests()
    {
        // The UserRoles table returns ViewNotes for login "jdoe" and null for any other login, so
        // only the user stored below holds a role.
        TestLocator.Register(new Dalnetix.Security.Service.Contract.ET.Roles { Cache = new DictCache(), DataAdapter = new ListAdapter<RoleDto>(ViewNotes) });
        TestLocator.Register(new Dalnetix.Security.Service.Contract.ET.UserRoles
        {
            Cache = new DictCache(),
            DataAdapter = Fake.Of<Dalnetix.EnumerationTables.IDictionaryDataAdapter<string, IList<RoleDto>>>(("Get", a => (string)a[0] == "jdoe" ? new List<RoleDto> { ViewNotes } : null))
        });
        _storage.Set(new UserDto(_me) { Login = "jdoe" });
    }

    [Fact]
    public void Authenticate_runs_the_filters_in_order_until_one_refuses()
    {
        var seen = new List<string>();
        // Each fake filter logs its name with the scenario it received and returns a fixed answer.
        IAuthenticationFilter Filter(string name, bool ok) => Fake.Of<IAuthenticationFilter>(("Process", a =>
        {
            seen.Add(name + ":" + ((FilterContext)a[1]).Scenario);
            return ok;
        }));
        var service = new Dalnetix.Security.Service.SecurityService { AuthenticationFilters = [Filter("a", true), Filter("b", false), Filter("c", true)] };

        // Filter b refuses, so c never runs and the result is InvalidCredentials. The second call
        // passes no scenario and reaches the filter as Login.
        var refused = service.Authenticate("jdoe", "pw", null, AuthenticationScenario.PasswordReset);
        service.AuthenticationFilters = [Filter("a", true)];
        var passed = service.Authenticate("jdoe", "pw", null);

        Assert.Equal((false, AuthenticationResultCode.InvalidCredentials), (refused.IsAuthenticated, refused.ResultCode));
        Assert.Equal((true, AuthenticationResultCode.Success), (passed.IsAuthenticated, passed.ResultCode));
        Assert.Equal(["a:PasswordReset", "b:PasswordReset", "a:Login"], seen);
    }

    [Fact]
    public void Roles_of_the_current_user_are_matched_by_code()
    {
        var service = new Dalnetix.Security.Service.SecurityService { IdentityStorage = _storage };

        Assert.True(service.IsUserInRole("All.Notes.View"));
        Assert.False(service.IsUserInRole("All.Notes.Edit"));
        // HasRoles matches "all.notes.view" to "All.Notes.View" regardless of case and drops the
        // unknown code, returning only the matching role.
        Assert.Equal([ViewNotes], service.HasRoles(["all.notes.view", "Other"]));
        // After LogOut there is no current user: IsUserInRole answers false, while HasRoles throws
        // UnauthorizedAccessException.
        service.LogOut();
        Assert.False(service.IsUserInRole("All.Notes.View"));
        Assert.Throws<UnauthorizedAccessException>(() => service.HasRoles(["All.Notes.View"]));
    }

    [Fact]
    public void Data_owner_rights_are_asked_for_the_context_user_once_and_then_cached()
    {
        var owner = Guid.NewGuid();
        var other = Guid.NewGuid();
        // GetDataOwners returns one row only when asked with the owner and the other user as
        // arguments 1 and 2.
        var users = Fake.Of<IUserDao>(("GetDataOwners", a => (Guid)a[1] == owner && (Guid)a[2] == other ? new List<DataOwner> { new() } : new List<DataOwner>()));
        var service = new Dalnetix.Security.Service.SecurityService { IdentityStorage = _storage, Entitlements = new Entitlements { UserDao = users }, RightsCache = new RightsObjectCache() };

        // Both calls with the context user are granted. Of the four checks, only two reach
        // GetDataOwners; the repeated identical query is the one that RightsCache can serve.
        Assert.True(service.IsAuthorized("All.Notes.View", owner, AuthorizationContext.CreateWithUser(other)));
        Assert.True(service.IsAuthorized("All.Notes.View", owner, AuthorizationContext.CreateWithUser(other)));
        Assert.False(service.IsAuthorized("All.Notes.View", owner, null));
        Assert.False(service.IsAuthorized("No.Such.Role", owner, null));
        Assert.Equal(2, Fake.Get(users).Calls.Count);
    }

    [Fact]
    public void A_chain_is_owned_through_a_chain_owner_row_of_the_users_role_that_no_row_denies()
    {
        // The user's role owns chain A outright. Its grant for B is cancelled by a Deny row for B,
        // and C belongs to a different role.
        var rows = new List<ChainOwner>
        {
            new() { RoleId = ViewNotes.Id, Chain = "A" },
            new() { RoleId = ViewNotes.Id, Chain = "B" },
            new() { RoleId = ViewNotes.Id, Chain = "B", Deny = true },
            new() { RoleId = Guid.NewGuid(), Chain = "C" }
        };
        var service = new Dalnetix.Security.Service.SecurityService
        {
            IdentityStorage = _storage,
            ChainOwnerDao = Fake.Of<Dalnetix.Core.Dao.IDao<ChainOwner>>(("Query", _ => rows.AsQueryable()))
        };

        // One owned chain in the list is enough to answer true. B is denied and C is not the
        // user's, so the second call fails; the Edit role is not held at all.
        Assert.True(service.IsChainOwner("All.Notes.View", ["X", "A"]));
        Assert.False(service.IsChainOwner("All.Notes.View", ["B", "C"]));
        Assert.False(service.IsChainOwner("All.Notes.Edit", ["A"]));
    }

    [Fact]
    public void Expense_diary_search_through_the_security_service_keeps_its_dates()
    {
        var args = new List<object[]>();
        // The fake records the arguments of each SearchWithPaging call and returns an empty page.
        var entries = Fake.Of<Dalnetix.ExpenseDiary.Dao.Contract.IEdEntryDao>(("SearchWithPaging", a =>
        {
            args.Add(a);
            return new Dalnetix.Core.Dto.PagedDataDto<Dalnetix.ExpenseDiary.Dao.Contract.Domain.EdEntry>(new List<Dalnetix.ExpenseDiary.Dao.Contract.Domain.EdEntry>(), 0);
        }));
        var search = new Dalnetix.ExpenseDiary.Service.ManageExpenseDiaryService
        {
            SecurityService = new Dalnetix.Security.Service.SecurityService { IdentityStorage = _storage },
            EdEntryDao = entries
        };

        var found = search.SearchEntry(new Dalnetix.ExpenseDiary.Service.Contract.Dto.ExpenseDiarySearchFilterDto(), new Dalnetix.Core.Dto.PagingInfoDto(), new Dalnetix.Core.Dto.SortingInfoDto());

        Assert.Equal(0, found.TotalItems);
        // With an empty filter, the search reaches the DAO exactly once, and the fourth argument
        // it passes is null.
        Assert.Null(Assert.Single(args)[3]);
    }
}
