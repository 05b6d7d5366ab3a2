/*
 * Declares the login calls. These cover password login, browser login with a callback for the
 * browser's return and an optional account switch, a password change, and a check whether
 * impersonation is allowed. Only the two login calls take a cancellation token. LoginWindowMode
 * lists the situations the login window is opened for.
 */
using System;
using System.Security;
using System.Threading;
using System.Threading.Tasks;

namespace welvolor.dalnetix.Client.Win.Base.Forms.Login
{
    public interface ILoginBackend
    {
        Task<LoginAttempt> LoginWithPasswordAsync(string loginName, string plainPassword, CancellationToken cancellationToken);

        Task<LoginAttempt> LoginWithInceptionIdAsync(Action onBrowserReturned, CancellationToken cancellationToken, bool switchAccount = false);

        Task<PasswordChangeAttempt> ChangePasswordAsync(string loginName, string oldPlainPassword, string newPlainPassword);

        Task<bool> CanImpersonateAsync();
    }

    public enum LoginWindowMode
    {
        Login,
        Reauthenticate,
        ChangePasswordOnly,
        ChangeUser,
        LoginBySso,
    }
}
