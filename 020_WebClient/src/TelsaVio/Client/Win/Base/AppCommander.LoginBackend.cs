using Welvolor.Dalnetix.Common;
using welvolor.dalnetix.Client.Win.App.Objects;
using welvolor.dalnetix.Client.Win.Base.Forms.Login;
using welvolor.dalnetix.Client.Win.Base.Services;
using dalnetix.Client.Smart.Synchronization;
using dalnetix.Client.Win.SharedStrings.Resources;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Serilog;
using PRIVONOR.Core;
using dalnetix.Client.Win.Base.Services;

namespace TelsaVio.Client.Win.Base
{
    public partial class AppCommander
    {
        /// <summary>
        /// What <see cref="LoginForm"/> needs from the backend: the online-first password check. Kept as an
        /// interface so the form no longer reaches into <c>MobileProxy</c>.
        /// </summary>
        private sealed partial class LoginBackend : ILoginBackend
        {
            private static string EnrollmentCode =>
                InceptionIdSignIn.EnrollmentCodeOf(AppSession.Instance.AppClientId);

            public async Task<LoginAttempt> LoginWithInceptionIdAsync(Action onBrowserReturned,
                CancellationToken ct, bool switchAccount = false)
            {
                var enrollmentCode = EnrollmentCode;

                /* Unlinked login: any CRM user may enrol. Switching always goes through this, even
                 * though the code is remembered, so that a different person can sign in. */
                var expected = _mode == LoginWindowMode.ChangeUser ? _expectedLogin : null;

                var signIn = await InceptionIdSignIn.SignInAsync(enrollmentCode, expected,
                    onBrowserReturned: onBrowserReturned, cancellationToken: ct, switchAccount: switchAccount);

                if (!signIn.Success)
                {
                    // A cancelled sign-in is reported separately so the form can stay quiet
                    // instead of showing an error.
                    if (signIn.Cancelled)
                        return new LoginAttempt(false, null, null, null, Cancelled: true);

                    Log.ForContext<AppCommander>().Warning("Inception ID sign-in failed: {Error}", signIn.Error);
                    return LoginAttempt.Failed(Strings.Login_SsoFailed);
                }

                var session = await MobileProxy.CreateFromSsoToken(signIn.AccessToken, expected, ct);
                if (session == null)
                {
                    /* Inception ID accepted the login, but it didn't resolve to a user: a brand-new account,
                     * or one removed from the CRM. The enrolment is dead, so revoke the refresh token. */
                    Log.ForContext<AppCommander>().Warning("Inception ID token did not resolve to the expected CRM user.");
                    // The returned task is not awaited, so a failing revoke never changes the
                    // result shown to the user.
                    InceptionIdSignIn.RevokeAsync(signIn.RefreshToken);

                    // With no expected login this was a fresh enrolment, so the form is told the
                    // user is unknown; when switching to a specific user it is reported as a plain
                    // failure.
                    return expected == null
                        ? new LoginAttempt(false, Strings.Login_SsoNoUser, null, null, WrongAccount: true)
                        : LoginAttempt.Failed(Strings.Login_SsoFailed);
                }

                var login = MobileProxy.CurrentLogin;

                /* Attach to the local database helper and remember the sign-in off the UI thread. */
                await Task.Run(() =>
                {
                    SsoLocalSession.Attach();
                    SsoLocalSession.Remember(login, enrollmentCode, signIn);
                });

                // Changing user only needs the login name; the current user and the expiry are
                // left as they are.
                if (_mode == LoginWindowMode.ChangeUser)
                    return new LoginAttempt(true, null, login, null);

                /* Load the user and the password expiry against the local database, off the UI thread. */
                return await Task.Run(() =>
                {
                    // Runs after the session is attached and remembered, so a user missing locally
                    // still leaves the sign-in stored.
                    if (!AppSession.Instance.CurrentUser.findByLogin(login))
                    {
                        /* Signed in with Inception ID, but there is no local account for this user.
                         * SsoNoUser makes the form say that instead of leaving the user with a dead login. */
                        Log.ForContext<AppCommander>().Warning("Inception ID user {Login} is not in the local DB", login);
                        return new LoginAttempt(false, Strings.Login_SsoNoUser, null, null, WrongAccount: true);
                    }

                    AppSession.Instance.CurrentUser.ensureLoaded(true, true);

                    /* Superuser impersonation: keep a snapshot of the signed-in user and load the
                     * impersonation login locally when it exists. */
                    var imp = MobileProxy.CurrentImpersonator;
                    // Impersonated sign-ins return before the password expiry lookup, so they
                    // always carry a null expiry.
                    if (imp != null)
                    {
                        // The snapshot is taken before findByLogin for the impersonation login
                        // replaces CurrentUser's values, so the superuser's identity survives in
                        // the result.
                        var saved = AppSession.Instance.CurrentUser.Values;
                        var savedSnapshot = new UserVO(saved.Id)
                        {
                            LoginName = saved.LoginName,
                            UserName = saved.UserName,
                        };

                        // An empty impersonation login skips the local lookup and falls back to
                        // the signed-in user.
                        if (!string.IsNullOrEmpty(imp.Login) &&
                            AppSession.Instance.CurrentUser.findByLogin(imp.Login))
                        {
                            AppSession.Instance.CurrentUser.ensureLoaded(true, true);
                            return new LoginAttempt(true, null, imp.Login, null,
                                ImpersonatedUser: savedSnapshot);
                        }

                        Log.ForContext<AppCommander>().Information(
                            "Impersonation by {Impersonator} without a local user; signed in as {Login}",
                            imp.Name, login);
                        // The failed findByLogin above may have left CurrentUser on another
                        // record, so the signed-in login is looked up and loaded again.
                        AppSession.Instance.CurrentUser.findByLogin(login);
                        AppSession.Instance.CurrentUser.ensureLoaded(true, true);
                        return new LoginAttempt(true, null, login, null);
                    }

                    var expiry = PasswordPolicyBO.CurrentPasswordPolicy.GetPasswordExpiryForLogin(
                        login, PasswordExpiryTypeSL.Server);

                    return new LoginAttempt(true, null, login, expiry);
                });
            }

            public Task<PasswordChangeAttempt> ChangePasswordAsync(string loginName,
                string oldPlainPassword, string newPlainPassword)
            {
                /* The password change runs off the UI thread. */
                return Task.Run(() => _commander.ChangePasswordCoreAsync(
                    loginName, oldPlainPassword, newPlainPassword));
            }

            public Task<bool> CanImpersonateAsync()
            {
                /* AppSession.IsSuperuser may talk to the server, so this runs off the UI thread. */
                return Task.Run(() => AppSession.Instance.IsSuperuser());
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "VSTHRD200:UseAsyncNamingConventionForAsyncMethods")]
        public async Task<(LoginResult, PasswordExpiryVO, string)> LoginOnlineOffline(string loginName, string pwdHash)
        {
            // Read before any login attempt so the recovery path and a rejected login still return
            // an expiry.
            var passwordExpiry = PasswordPolicyBO.CurrentPasswordPolicy.GetPasswordExpiryForLogin(loginName, PasswordExpiryTypeSL.Server);

            // A recovery task counts as a successful login only for the owner of the local
            // database, whose data the recovery works on; any other login name goes on to the
            // ordinary login, which checks the hash against that user.
            var recoveryTasks = welvolor.dalnetix.Client.Win.App.Objects.RecoveryService.RecoverAsync(pwdHash);
            if (recoveryTasks.Any() && AppSession.Instance.CurrentUser.findByLogin(loginName)
                && AppSession.Instance.SystemInfo.getDbOwnerId().Equals(AppSession.Instance.CurrentUser.Values.Id))
            {
                // Backup-recovery login succeeded. The online login flow is bypassed, so complete
                // the login by loading the local user found above.
                AppSession.Instance.CurrentUser.ensureLoaded(true, true);
                return (LoginResult.LoggedSuccessfully, passwordExpiry, null);
            }

            var result = AppSession.Instance.CurrentUser.loginHash(loginName, pwdHash, passwordExpiry);
            string message = null;

            /* A network / server failure on the local login: try the online login. If the server
             * can't be reached, surface the original failure reason together with a note that the
             * server wasn't reachable. */
            if (result == LoginResult.ErrorOnline || result == LoginResult.ErrorOnlineSql)
            {
                var onlineResult = await LoginOnline(loginName, pwdHash);

                switch (onlineResult)
                {
                    case OnlineLoginOutcome.Success:
                        /* The server authenticated the user; reload the password expiry. */
                        passwordExpiry = PasswordPolicyBO.CurrentPasswordPolicy.GetPasswordExpiryForLogin(loginName, PasswordExpiryTypeSL.Server);
                        result = LoginResult.LoggedSuccessfully;
                        break;

                    // The local failure result is kept, so the message below comes from that
                    // original reason.
                    case OnlineLoginOutcome.Rejected:
                        break;

                    case OnlineLoginOutcome.Unreachable:
                        var failureMessage = GetLoginFailureMessage(result);
                        // A null failure message still yields a message made of just the
                        // unreachable note.
                        message = string.Concat(failureMessage?.Item2, Environment.NewLine,
                            Strings.Login_ServerUnreachable);
                        break;
                }
            }

            /* If there was a successful login, fill in the whole current user info, including person. */
            if (result == LoginResult.LoggedSuccessfully)
            {
                // Person is loaded only when it or its Type is missing, avoiding another load when
                // the login already filled it in.
                if (AppSession.Instance.CurrentUser.Values.Person == null || AppSession.Instance.CurrentUser.Values.Person.Type == null)
                    AppSession.Instance.CurrentUser.EnsurePersonLoaded();
            }

            // Skipped when the unreachable message is already set, so that note is not
            // overwritten.
            if (message == null)
            {
                var failureMessage = GetLoginFailureMessage(result);
                message = failureMessage?.Item2;
            }

            return (result, passwordExpiry, message);
        }

        /// <summary>
        /// Separates a server that answered no from one that never answered, which decides whether
        /// the unreachable note is added.
        /// </summary>
        private enum OnlineLoginOutcome
        {
            Success = 0,
            Rejected = 1,
            Unreachable = 2,
        }
    }
}
