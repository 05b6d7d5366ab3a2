/*
 * Drives the sign-in user interface and the dialogs around it. Login view models are built with a
 * LoginBackend and either shown in a fresh modal window or run inside one shared modeless startup
 * window. That startup window and its view model are created lazily, and both fields are cleared
 * when it closes. Password changes go through an anonymous proxy REST call. A returned hash is
 * stored locally and then used to re-authenticate and refresh the password policy, while server
 * error types are mapped to localized text. The file also dispatches shortcut form requests by
 * reflection, collects startup tasks, writes a superuser audit entry and schedules a delayed
 * restart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using System.Security.Authentication;
using dalnetix.Client.Win.SharedStrings;
using TelsaVio.Client.Win.App.Forms.Activity;
using TelsaVio.Client.Win.Base.Services;
using privonorMsg = PRIVONOR.Messaging;
using TelsaVio.Shared;
using Welvolor.Dalnetix.Common;
using TelsaVio.Config;
using TelsaVio.Core.Objects;
using welvolor.dalnetix.Client.Win.Base;
using welvolor.dalnetix.Client.Win.Base.Services;
using TelsaVio.Data.Sql;
using TelsaVio.Core;
using TelsaVio.Core.Values;
using Infragistics.Win;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using dalnetix.Client.Win.SharedStrings.Resources;
using static TelsaVio.Shared.WebServiceException;
using Dalnetix.Common.Dao.Hibernate;
using Serilog;
using Dalnetix.Warehouse.Service;
using System.Net.Http;
using System.Net.Http.Headers;
using welvolor.dalnetix.Client.Win.Base.Forms.Login;
using Dalnetix.Shared;
using welvolor.dalnetix.Common.Utils.Cryptography;
using Dalnetix.Core.Values;
using welvolor.dalnetix.Communication.Messages;
using welvolor.dalnetix.Communication.Messages.Server.Web;

namespace TelsaVio.Client.Win.Base;

public partial class AppCommander
{
    // _startupWindow and _startupVm: declared in AppCommander.cs (a repeat here)

    private void GuiRequestor_ProgressDemanded(object sender, GuiRequestor.ProgressDemandedEventArgs e)
    {
        // Passes true to pdispDefault only when the progress type is ShowBusy; any other type
        // passes false.
        this.pdispDefault(e.ProgressType == GuiRequestor.ProgressTypes.ShowBusy);
    }

    /// <summary>
    /// Builds a localized heading followed by one CRLF-separated line per unmet character group.
    /// For example, a group with RequiredCharacterCount 2 and Characters "0123456789" adds "2
    /// characters from '0123456789'". A null or empty list adds a "could not retrieve" line
    /// instead, so the result is never just the heading.
    /// </summary>
    private string buildDesc(List<PolicyCharGroupVO> pUnMetList)
    {
        StringBuilder sb = new();
        sb.Append(LocalizeKey("msgYourPasswordMustContain", "You password must contain:"));
        if (pUnMetList == null || pUnMetList.Count == 0)
            sb.Append("\r\n").Append(LocalizeKey("msgCannotRetrieveRequiredCharacterGroups", "The system could not retrieve required character group information."));
        else
        {
            foreach (PolicyCharGroupVO policyCharGroupVO in pUnMetList)
            {
                int requiredCharacterCount = policyCharGroupVO.RequiredCharacterCount;
                string characters = policyCharGroupVO.CharGroup.Characters;
                sb.Append("\r\n").Append(string.Format(LocalizeKey("msgNumberCharactersFrom", "{0} characters from '{1}'"), requiredCharacterCount, characters));
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// Records a SuperUser information entry under the Cashier application, attributed to
    /// DataOwnerUser and saved on behalf of CurrentUser, with the text under the key "MESSAGE". Any
    /// exception is logged and swallowed, so a failed audit never interrupts the caller.
    /// </summary>
    private void SaveSuperUserLoginToAuditLog(string pMessage)
    {
        try
        {
            new AuditBO(new AuditVO()
            {
                Application = ApplicationType.Cashier,
                Section = SectionType.None,
                Action = ActionType.SuperUser,
                Date = DateTime.Now,
                Status = AuditStatusType.Information,
                User = AppSession.Instance.DataOwnerUser.Values,
                Items = new Dictionary<string, string>()
                {
                    {
                        "MESSAGE",
                        pMessage
                    }
                }
            }).Save(true, AppSession.Instance.CurrentUser.Values);
        }
        catch (Exception ex)
        {
            Log.ForContext<AppCommander>().Error(ex, "Saving superuser login audit failed");
        }
    }

    /// <summary>
    /// Fills ConfirmCloseDaysFRM from a loosely typed parameter array by matching each non-null
    /// element's exact runtime type. A derived type does not match, and when two elements share a
    /// type the later one wins.
    /// </summary>
    private void fdispConfirmCloseDays(object[] pParams)
    {
        try
        {
            // The busy indicator stays on while the form is built and populated.
            this.pdispDefault(true);
            ConfirmCloseDaysFRM confirmCloseDaysFrm = new ConfirmCloseDaysFRM();
            GuiRequestor.DialogToken pToken = null;
            if (pParams != null && pParams.Length != 0)
            {
                foreach (object pParam in pParams)
                {
                    if (pParam != null)
                    {
                        if (pParam.GetType().Equals(typeof (List<ScheduleDayBO>)))
                            confirmCloseDaysFrm.ScheduleDays = (List<ScheduleDayBO>) pParam;
                        if (pParam.GetType().Equals(typeof (bool)))
                            confirmCloseDaysFrm.DeleteOldActivities = (bool) pParam;
                        if (pParam.GetType().Equals(typeof (ActivityTypeVO)))
                            confirmCloseDaysFrm.ActivityType = (ActivityTypeVO) pParam;
                        if (pParam.GetType().Equals(typeof (string)))
                            confirmCloseDaysFrm.Note = (string) pParam;
                        if (pParam.GetType().Equals(typeof (GuiRequestor.DialogToken)))
                            pToken = (GuiRequestor.DialogToken) pParam;
                    }
                }
            }
            confirmCloseDaysFrm.StartPosition = FormStartPosition.CenterParent;
            // The busy indicator is switched off before the modal loop starts; the finally block
            // switches it off again if anything throws earlier.
            this.pdispDefault(false);
            DialogResult pDialogResult = confirmCloseDaysFrm.ShowDialog();
            List<ScheduleDayBO> pScheduleDays = null;
            // Only OK hands the edited schedule days back; for any other result the requestor
            // receives null days.
            if (pDialogResult.Equals(DialogResult.OK))
                pScheduleDays = confirmCloseDaysFrm.ScheduleDays;
            // Forms shown with ShowDialog are not disposed when closed, so it is disposed here
            // after reading its result.
            confirmCloseDaysFrm.Dispose();
            // The token is null when no DialogToken was among the parameters.
            GuiRequestor.Instance.NotifyDialogCompleted(pDialogResult, pToken, pScheduleDays);
        }
        catch (Exception ex)
        {
            AppSession.showErrorMessage(ex);
        }
        finally
        {
            this.pdispDefault(false);
        }
    }

    /// <summary>
    /// Dispatches the request by reflection on the shared Instance. A non-empty Method name is
    /// invoked directly; otherwise the generic fdispDialog or fdisp method is closed over
    /// e.FormType. GetMethod(string) finds public methods only, so any target must be public and
    /// accept a single object[] argument.
    /// </summary>
    private void ShortcutHandler_FormRequested(
        object sender,
        FormRequestedEventArgs e)
    {
        string pMethodName = e.ShowDialog ? "fdispDialog" : "fdisp";
        if (!string.IsNullOrEmpty(e.Method))
        {
            // The outer array is Invoke's argument list; the inner array is the one object[] value
            // the target receives, wrapping e.Parameters.
            typeof (AppCommander).GetMethod(e.Method).Invoke(AppCommander.Instance, new object[1]
            {
                new object[1] { e.Parameters }
            });
        }
        else
        {
            MethodInfo method = typeof (AppCommander).GetMethod(pMethodName).MakeGenericMethod(e.FormType);
            object[] objArray = new object[1] { new object[1] { e.Parameters } };
            method.Invoke(AppCommander.Instance, objArray);
        }
    }

    /// <summary>
    /// A static list shared by every instance; additions lock on the list itself.
    /// </summary>
    private static readonly List<Task> _startupTasks = new();

    /// <summary>
    /// Null tasks are filtered out, so callers may pass optional tasks directly.
    /// </summary>
    private static void AddStartupTasks(params Task[] tasks)
    {
        lock (_startupTasks)
            _startupTasks.AddRange(tasks.Where(t => t != null));
    }

    /// <summary>
    /// Blocks until every collected task has finished, and Task.WaitAll rethrows any faults as an
    /// AggregateException. The list is not cleared, so a later call waits on the same tasks again.
    /// </summary>
    public static void FinalizeStartup()
    {
        if (_startupTasks.Any())
            Task.WaitAll(_startupTasks.ToArray());
    }

    /// <summary>
    /// Returns the view model only when ShowDialog reports true; a cancelled or closed window
    /// yields null.
    /// </summary>
    private LoginViewModel ShowLoginWindow(LoginWindowMode mode, string loginName, IntPtr ownerHandle)
    {
        LoginViewModel vm = CreateLoginViewModel(mode, loginName, false);
        LoginWindow window = new LoginWindow(vm);
        window.SetIcon(AppSession.Icon);
        window.SetOwner(ownerHandle);
        return window.ShowDialog() != true ? null : vm;
    }

    /// <summary>
    /// A null login name becomes "". The name is read-only only in a non-Login mode with a supplied
    /// name, e.g. Reauthenticate for a known user; in Login mode it is always editable.
    /// </summary>
    private LoginViewModel CreateLoginViewModel(LoginWindowMode mode, string loginName, bool startupWindow)
    {
        var vm = new LoginViewModel(new LoginBackend(this, mode, loginName), mode, startupWindow)
        {
            LoginName = loginName ?? "",
            IsLoginNameReadOnly = mode != LoginWindowMode.Login && !string.IsNullOrEmpty(loginName)
        };
        ConfigureLoginViewModel(vm);
        return vm;
    }

    /// <summary>
    /// Two independent try blocks mean a failure reading server details does not stop the sign-in
    /// options from being set. CustomerName becomes the first non-empty trimmed company org unit
    /// name, or null when there is none.
    /// </summary>
    private static void ConfigureLoginViewModel(LoginViewModel vm)
    {
        try
        {
            vm.IsTestServer = AppSession.Instance.IsTest;
            vm.DatabaseName = DataCFG.SqlServer + "\\" + DataCFG.SqlDatabase;
            vm.ServerUrl = AppSession.Instance.MobileWebUrl;
            vm.CustomerName = OrgUnitDO.Instance.List(OrgUnitVO.OrgUnitType.Company)
                .Select(o => o.OrgUnitName?.Trim())
                .FirstOrDefault(n => !string.IsNullOrEmpty(n));
        }
        catch (Exception ex)
        {
            Log.ForContext<AppCommander>().Warning(ex, "Unable to get the server settings for the login window");
        }

        try
        {
            var inceptionEnabled = AppSession.Instance.InceptionIdEnabled;
            // SSO is offered only when Inception ID is enabled and the window is not already in
            // LoginBySso mode. Password login is enabled exactly when Inception ID is disabled.
            vm.SsoEnabled = vm.Mode != LoginWindowMode.LoginBySso && inceptionEnabled;
            vm.PasswordLoginEnabled = !inceptionEnabled;
        }
        catch (Exception ex)
        {
            Log.ForContext<AppCommander>().Warning(ex, "Unable to get the Inception ID setting for the login window");
            // If the setting cannot be read, the window falls back to password login only, so the
            // user can still sign in.
            vm.SsoEnabled = false;
            vm.PasswordLoginEnabled = true;
        }
    }

    /// <summary>
    /// Lazily creates the startup window and shows it modeless.
    /// </summary>
    private void EnsureStartupWindow()
    {
        // An existing window is reused, so every startup helper shares one window and one view
        // model. The Closed handler nulls both fields so that a later call builds a fresh pair.
        // ConfigureLoginViewModel is not applied here; SignInInStartupWindowAsync does that.
        if (_startupWindow != null) return;
        _startupVm = new LoginViewModel(
            new LoginBackend(this, LoginWindowMode.Login, null), LoginWindowMode.Login, true);
        _startupWindow = new LoginWindow(_startupVm);
        _startupWindow.SetIcon(AppSession.Icon);
        _startupWindow.Closed += (_, _) => { _startupWindow = null; _startupVm = null; };
        _startupWindow.ShowModeless();
    }

    private void UpdateStartupStatus(string message)
    {
        // This is a silent no-op once the startup window has closed or was never created.
        if (_startupWindow == null) return;
        _startupVm.LoadingStatus = message;
        _startupWindow.FlushRender();
    }

    /// <summary>
    /// Does nothing when no startup window exists.
    /// </summary>
    private void CloseStartupWindow() => _startupWindow?.CloseStartupWindow();

    /// <summary>
    /// Runs the startup window's environment picker and waits for its result,
    /// pumping dispatcher messages while the selection is pending.
    /// </summary>
    public bool SelectEnvironmentInStartupWindow(IEnvironmentHost host, Action switchEnvironment)
    {
        EnsureStartupWindow();
        _startupVm.SwitchEnvironment = switchEnvironment;
        var task = _startupVm.SelectEnvironmentAsync(host);

        // Waits synchronously while keeping the UI alive. A nested dispatcher frame pumps messages
        // until the continuation clears frame.Continue. When the task is already complete the
        // frame is skipped, and task.Result then returns at once or throws an AggregateException
        // if the task faulted.
        if (!task.IsCompleted)
        {
            var frame = new System.Windows.Threading.DispatcherFrame();
            task.ContinueWith(_ => frame.Continue = false,
                TaskContinuationOptions.ExecuteSynchronously);
            System.Windows.Threading.Dispatcher.PushFrame(frame);
        }

        return task.Result;
    }

    /// <summary>
    /// Runs the startup window's Login mode and waits for the sign-in. Returns the
    /// view model when it succeeded, otherwise null.
    /// </summary>
    private async Task<LoginViewModel> SignInInStartupWindowAsync(string loginName)
    {
        EnsureStartupWindow();
        var vm = _startupVm;
        // Reconfigured on each call, because EnsureStartupWindow creates the view model without
        // this setup.
        ConfigureLoginViewModel(vm);
        _startupWindow.SetIcon(AppSession.Icon);
        // A name already typed in the startup window is kept; the argument only fills an empty
        // field.
        if (string.IsNullOrEmpty(vm.LoginName))
            vm.LoginName = loginName ?? "";

        return await vm.WaitForSignInAsync() ? vm : null;
    }

    /// <summary>Raises the password-expiry warning inside the startup window.</summary>
    private Task<string> ShowPasswordExpiryInStartupWindowAsync(string loginName, int daysToExpiry)
    {
        // Each of these startup prompts creates the window first if needed, so none of them relies
        // on an earlier step having shown it.
        EnsureStartupWindow();
        return _startupVm.ShowPasswordExpiryAsync(loginName, daysToExpiry);
    }

    /// <summary>Confirms the impersonation inside the startup window.</summary>
    private Task<bool> ConfirmImpersonationInStartupWindowAsync(string loginName, string userName)
    {
        EnsureStartupWindow();
        return _startupVm.ConfirmImpersonationAsync(loginName, userName);
    }

    /// <summary>Asks for the database owner choice inside the startup window.</summary>
    private Task<DatabaseOwnerChoice> ShowDatabaseOwnerInStartupWindowAsync(
        DatabaseOwnerKind kind, bool canUseImpersonatedUser = false)
    {
        EnsureStartupWindow();
        return _startupVm.ShowDatabaseOwnerAsync(kind, canUseImpersonatedUser);
    }

    /// <summary>Shows the signed-in user in the startup window.</summary>
    private void SetStartupSignedInUser()
    {
        if (_startupVm == null) return;
        try
        {
            // An impersonated user takes precedence over the current user; any failure here is
            // only logged.
            var user = AppSession.Instance.ImpersonatedUser?.Values ?? AppSession.Instance.CurrentUser.Values;
            _startupVm.SetSignedInUser(user?.UserName);
            _startupWindow.FlushRender();
        }
        catch (Exception ex)
        {
            Log.ForContext<AppCommander>().Warning(ex, "Unable to show the signed-in user");
        }
    }

    /// <summary>
    /// Re-authenticates the running session. Returns true when the session could be restored.
    /// </summary>
    private bool ShowReauthenticateWindow(string loginName)
    {
        // With no name given, the current user's login is used. The window has no owner
        // (IntPtr.Zero) when Shell is null, and the result is true only when the dialog was
        // confirmed.
        if (string.IsNullOrEmpty(loginName))
            loginName = AppSession.Instance.CurrentUser.Values.LoginName;
        return ShowLoginWindow(LoginWindowMode.Reauthenticate, loginName, Shell?.Handle ?? IntPtr.Zero) != null;
    }

    /// <summary>
    /// The login must first exist locally. The old and new passwords are sent Cipher-encoded
    /// through an anonymous proxy, and success requires a non-empty PasswordHash in the reply. That
    /// hash is then stored on the local user, set as the proxy credentials and used to create an
    /// authenticated proxy. It is also copied to the session when the same login is signed in, and
    /// the password policy is refreshed.
    /// </summary>
    private async Task<PasswordChangeAttempt> ChangePasswordCoreAsync(string loginName, string oldPasswordPlain, string newPasswordPlain)
    {
        UserBO localUser = new();
        if (!localUser.findByLogin(loginName))
        {
            return new PasswordChangeAttempt(false, LocalizeKey("msgNoSuchLogin", "No such login name."), null);
        }

        var anonymous = MobileProxy.CreateAnonymous();
        var query = new ChangePasswordQuery
        {
            Login = loginName,
            OldPassword = Cipher.EncodeText(oldPasswordPlain),
            NewPassword = Cipher.EncodeText(newPasswordPlain)
        };

        ChangePasswordResult result;
        try
        {
            result = await anonymous.CallRestServiceAsync<ChangePasswordResult>("Sync/ChangePassword", query);
        }
        catch (Exception ex)
        {
            Log.ForContext<AppCommander>().Error(ex, "Can't change password");
            result = null;
        }

        // Both a thrown call (null result) and an empty hash count as failure. A null result is
        // replaced by an Other-type result carrying an empty-response message, so the error
        // mapping always has input.
        if (result == null || string.IsNullOrEmpty(result.PasswordHash))
        {
            result ??= new ChangePasswordResult
            {
                ErrorType = (int)ExceptionType.Other,
                Message = Strings.msgWsExceptionChangePasswordEmpyResponse
            };

            string errMsg = await GetChangePasswordErrorAsync(result, loginName, oldPasswordPlain);
            return new PasswordChangeAttempt(false, errMsg, null);
        }

        localUser.setPwdHash(result.PasswordHash, localUser.Values);
        MobileProxy.SetCredentials(loginName, result.PasswordHash, false);

        // Re-authenticate with the new password
        try
        {
            // If re-creation fails, only a warning is logged: anonymous still holds the anonymous
            // proxy used for the policy update below, and the change is still reported as
            // successful.
            anonymous = await MobileProxy.Create();
        }
        catch (Exception ex)
        {
            Log.ForContext<AppCommander>().Warning(ex, "Re-authentication after password change failed");
        }

        // Compared case-insensitively, so the same login in different casing still updates the
        // session's hash.
        if (string.Equals(AppSession.Instance.CurrentUser.Values?.LoginName, loginName, StringComparison.OrdinalIgnoreCase))
        {
            AppSession.Instance.CurrentUser.setPwdHash(result.PasswordHash, AppSession.Instance.CurrentUser.Values);
        }

        try
        {
            // A policy refresh failure is only logged and does not affect the returned result.
            await PasswordPolicyBO.updateFromServer(anonymous, localUser.Values);
        }
        catch (Exception ex)
        {
            Log.ForContext<AppCommander>().Warning(ex, "Password policy update after password change failed");
        }

        return new PasswordChangeAttempt(true, null, result.PasswordHash);
    }

    private async Task<string> GetChangePasswordErrorAsync(ChangePasswordResult result, string loginName, string oldPasswordPlain)
    {
        // ErrorType is cast through byte, which keeps only its low 8 bits, so for example 256 plus
        // n maps like n. Unlisted types fall back to the server's own message.
        switch ((ExceptionType)(byte)result.ErrorType)
        {
            case ExceptionType.UserNotAuthorized:
                return Strings.Login_InvalidCredentials;
            case ExceptionType.PasswordNotComplexEnough:
                var pUnMetList = new List<PolicyCharGroupVO>();
                // Outside an SSO session, it re-authenticates with the old password hash, since
                // the new one was rejected, and fetches this login's policy. As a side effect this
                // replaces CurrentPasswordPolicy and leaves the proxy credentials on the old hash.
                // If the fetch fails, the list stays empty and buildDesc reports that the groups
                // could not be retrieved.
                if (!MobileProxy.IsSsoSession)
                {
                    try
                    {
                        MobileProxy.SetCredentials(loginName, UserBO.HashPassword(oldPasswordPlain), false);
                        var proxy = await MobileProxy.Create();
                        var passwordPoliciesResult = await proxy.CallRestServiceAsync<PasswordPoliciesResult>("Sync/GetPasswordPolicy/" + loginName, null);
                        PasswordPolicyBO.CurrentPasswordPolicy.Values = passwordPoliciesResult.CurrentPolicy;
                        pUnMetList = PasswordPolicyBO.CurrentPasswordPolicy.Values.PolicyCharacterGroups;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "GetPasswordPolicy failed");
                    }
                }
                return Strings.msgWsExceptionPasswordNotComplexEnough + Environment.NewLine + buildDesc(pUnMetList);
            case ExceptionType.ForbiddenPassword:
                return Strings.msgForbiddenPassword;
            case ExceptionType.PasswordExistsInHistory:
                return Strings.msgWsExceptionPasswordExistsInHistoryDescription;
            case ExceptionType.TooMuchLoginAttempts:
                return Strings.msgWsExceptionTooMuchLoginAttemptsDescription;
            default:
                return result.Message;
        }
    }

    /// <summary>
    /// A single shared instance, which the reflection dispatch in ShortcutHandler_FormRequested
    /// also invokes on.
    /// </summary>
    public static readonly AppCommander Instance = new();

    /// <summary>
    /// The signature fits a thread-pool or timer callback, and state is ignored. The method blocks
    /// its thread for 600000 ms (10 minutes), then queues AutoRestart onto Shell's UI thread.
    /// Nothing is queued when Shell is null.
    /// </summary>
    private void RestartAfterDelay(object state)
    {
        Thread.Sleep(600000);
        Shell?.BeginInvoke(new Action(AutoRestart));
    }

    private sealed partial class LoginBackend : ILoginBackend
    {
        /// <summary>
        /// Captured at construction and fixed for the life of the window that owns this backend.
        /// </summary>
        private readonly AppCommander _commander;
        private readonly LoginWindowMode _mode;
        private readonly string _expectedLogin;

        public LoginBackend(AppCommander commander, LoginWindowMode mode, string expectedLogin)
        {
            _commander = commander;
            _mode = mode;
            _expectedLogin = expectedLogin;
        }

        public Task<LoginAttempt> LoginWithPasswordAsync(string loginName, string plainPassword, CancellationToken cancellationToken)
        {
            // Fails immediately, with no network work, when password login is disabled for the
            // session.
            if (!AppSession.Instance.PasswordLoginEnabled)
                return Task.FromResult(LoginAttempt.Failed(Strings.Login_PasswordLoginDisabled));

            // Both paths run on the thread pool; the token only stops a task that has not started
            // yet.
            if (_mode == LoginWindowMode.Reauthenticate)
                return Task.Run(() => ReauthenticateAsync(loginName, plainPassword), cancellationToken);

            return Task.Run(async () =>
            {
                var (loginResult, passwordExpiryVo, message) =
                    await _commander.LoginOnlineOffline(loginName, UserBO.HashPassword(plainPassword));
                // Only LoggedSuccessfully counts as success, carrying the password expiry data.
                // Otherwise the returned message is used, falling back to generic invalid
                // credentials.
                return loginResult == LoginResult.LoggedSuccessfully
                    ? new LoginAttempt(true, null, loginName, passwordExpiryVo)
                    : LoginAttempt.Failed(message ?? Strings.Login_InvalidCredentials);
            }, cancellationToken);
        }

        /// <summary>
        /// Clears any SSO session and sets the new hash as credentials before creating a proxy. An
        /// AuthenticationException or a null proxy means invalid credentials, and any other
        /// exception is reported as server unreachable. The policy refresh is outside the try, so
        /// an exception there faults the returned task.
        /// </summary>
        private static async Task<LoginAttempt> ReauthenticateAsync(string loginName, string plainPassword)
        {
            var pwdHash = UserBO.HashPassword(plainPassword);
            MobileProxy.ClearSsoSession();
            MobileProxy.SetCredentials(loginName, pwdHash, true);

            MobileProxy mobileProxy;
            try
            {
                mobileProxy = await MobileProxy.Create();
            }
            catch (AuthenticationException)
            {
                return LoginAttempt.Failed(Strings.Login_InvalidCredentials);
            }
            catch (Exception ex)
            {
                Log.ForContext<AppCommander>().Warning(ex, "Re-authentication of {Login} failed", loginName);
                return LoginAttempt.Failed(Strings.Login_ServerUnreachable);
            }

            if (mobileProxy == null)
                return LoginAttempt.Failed(Strings.Login_InvalidCredentials);

            await PasswordPolicyBO.updateFromServer(mobileProxy, AppSession.Instance.CurrentUser.Values);
            // The session's hash is replaced only after the server accepted it, so a failed
            // attempt leaves the stored hash unchanged.
            AppSession.Instance.CurrentUser.setPwdHash(pwdHash, AppSession.Instance.CurrentUser.Values);
            UpdateRememberedSsoLogin(false, false);

            return new LoginAttempt(true, null, loginName);
        }
    }
}
