/*
 * Carries the outcome of one login try: success or error text, plus optional login name, password
 * expiry, cancellation, impersonated user and wrong-account flag.
 */
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Client.Win.Base.Forms.Login;

public sealed record LoginAttempt(
    bool Success, string? Error, string? LoginName = null,
    PasswordExpiryVO? PasswordExpiry = null, bool Cancelled = false, UserVO? ImpersonatedUser = null,
    bool WrongAccount = false)
{
    public static LoginAttempt Failed(string error) => new(false, error);
}
