/*
 * Tests Entitlements, which tracks logon failures, lockout, password expiry and reset tokens in a
 * per-user PasswordExpiration record. Create answers record lookups only for the server type,
 * lists the given policy if there is one, and collects saves in _saved.
 */
using Dalnetix.Common.Business;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.Security.Service.Contract.ET;
using Dalnetix.Security.Service.Contract.Exception;
using Dalnetix.Tests.Fakes;

namespace Dalnetix.Tests.CommonBusiness;

[Collection("Locator")]
public class EntitlementsTests
{
    private static readonly Guid ServerType = Guid.NewGuid();
    private readonly List<PasswordExpiration> _saved = [];

    public EntitlementsTests()
    {
        TestLocator.Register(new PasswordExpirationTypes
        {
            Cache = new DictCache(),
            DataAdapter = new ListAdapter<OrderedKeyNameDto>(new OrderedKeyNameDto(ServerType) { Key = "SERVERPASSWORDEXPIRY" })
        });
    }

    /// <summary>
    /// Lookups for any other expiration type get null, so the record is found only for the server
    /// type.
    /// </summary>
    private Entitlements Create(PasswordExpiration pexp, PasswordPolicy policy) => new()
    {
        PasswordExpirationDao = Fake.Of<IPasswordExpirationDao>(
            ("FindByUserAndType", a => (Guid)a[1] == PasswordExpirationTypes.Server.Id ? pexp : null),
            ("Save", a => { _saved.Add((PasswordExpiration)a[0]); return a[0]; })),
        PasswordPolicyDao = Fake.Of<IDao<PasswordPolicy>>(("List", _ => policy == null ? new List<PasswordPolicy>() : new List<PasswordPolicy> { policy })),
    };

    [Fact]
    public void Failed_logons_lock_the_account_until_the_unlock_time_has_passed()
    {
        // One failure is already counted, so the second reaches MaxLoginAttempts of 2 and sets
        // LastLockedOut. Eleven minutes later, the 10-minute TimeBeforeUnlock has passed.
        var policy = new PasswordPolicy { LockOnUnsuccessLogin = true, MaxLoginAttempts = 2, TimeBeforeUnlock = 10 };
        var pexp = new PasswordExpiration { FailedPasswordAttemptCount = 1 };
        var user = new User(Guid.NewGuid());
        var e = Create(pexp, policy);

        Assert.False(e.IsAccountExpiredOrLockedOut(user));
        e.UpdateLogonStatus(user, false, 2);
        Assert.Equal(2, pexp.FailedPasswordAttemptCount);
        Assert.NotNull(pexp.LastLockedOut);
        Assert.True(e.IsAccountExpiredOrLockedOut(user));

        pexp.LastLockedOut = DateTime.Now.AddMinutes(-11).ToUtcKind();
        Assert.False(e.IsLockedOutByFailedAttempts(user));

        // A successful logon resets the counter to 0 and saves the record.
        e.UpdateLogonStatus(user, true, 2);
        Assert.Equal(0, pexp.FailedPasswordAttemptCount);
        Assert.Same(pexp, _saved.Last());
    }

    [Fact]
    public void Expired_account_is_locked_and_a_first_logon_creates_the_server_record()
    {
        // An Expiry in the past locks the account even with no policy, and without a policy the
        // attempt limit is 5.
        var e = Create(new PasswordExpiration { Expiry = DateTime.Now.AddDays(-1) }, null);
        Assert.True(e.IsAccountExpiredOrLockedOut(new User(Guid.NewGuid())));
        Assert.Equal(5, e.GetMaxLoginAttemptCount());

        var user = new User(Guid.NewGuid());
        // With no stored record, a logon creates and saves a new one with the server type.
        Create(null, null).UpdateLogonStatus(user, true, 3);
        Assert.Same(user, _saved.Single().User);
        Assert.Equal(ServerType, _saved.Single().Type.Id);
    }

    [Fact]
    public void Password_expiry_dates_follow_the_policy()
    {
        var changed = new DateTime(2024, 1, 1);
        var policy = new PasswordPolicy { ExpirePwd = true, MaxPwdAge = 90, WarnExpiry = true, AdvWarnExpiry = 10, MustChangePwd = true };
        var e = Create(new PasswordExpiration { LastPasswordChanged = changed }, policy);
        var user = new User(Guid.NewGuid());

        // Expiry is LastPasswordChanged plus MaxPwdAge of 90 days; the warning starts
        // AdvWarnExpiry 10 days earlier, at day 80.
        Assert.Equal(changed.AddDays(90), e.GetPasswordExpirationDate(user));
        Assert.Equal(changed.AddDays(80), e.GetPasswordWarnExpirationDate(user));
        Assert.False(e.MustChangePassword(user));
        // With MustChangePwd set, a record that has never had a password change requires one.
        Assert.True(Create(new PasswordExpiration(), policy).MustChangePassword(user));
    }

    [Fact]
    public void A_pending_reset_request_refuses_a_second_one_until_its_token_expires()
    {
        var pexp = new PasswordExpiration();
        var e = Create(pexp, null);
        var user = new User(Guid.NewGuid());

        // The returned token is stored on the record, and a second request while it is unexpired
        // throws.
        Assert.True(e.RequestPasswordReset(user, out var token));
        Assert.Equal(pexp.PasswordResetToken, token);
        var ex = Assert.Throws<PasswordResetException>(() => e.RequestPasswordReset(user, out _));
        Assert.Equal(PasswordResetException.FailReason.PasswordResetIsPending, ex.Reason);

        // Once the token expiry has passed, a new request succeeds with a different token.
        pexp.PasswordResetTokenExpiry = DateTime.UtcNow.AddMinutes(-1);
        Assert.True(e.RequestPasswordReset(user, out var second));
        Assert.NotEqual(token, second);
        // Without a stored record, no reset can be requested and false comes back.
        Assert.False(Create(null, null).RequestPasswordReset(user, out _));
    }
}
