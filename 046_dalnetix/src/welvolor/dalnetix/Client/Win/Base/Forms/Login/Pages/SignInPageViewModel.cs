/*
 * Drives the sign-in pane: visibility flags derived from the shell's settings, field and
 * authentication errors, the password sign-in and the browser-based Inception ID sign-in. Both
 * sign-in flows return at once if the shell is already working and hold Shell.IsWorking for their
 * duration. On success they write the login details to the shell and call CompleteSignIn; on
 * failure they put a message into AuthError. AuthError belongs to the whole form: while it is set,
 * both fields report an error, and editing the password or login name clears it. The shell pushes
 * its own changes in through the internal Raise and On methods.
 */
using System.Reactive;
using welvolor.dalnetix.Client.Win.Base.Forms.Login;
using dalnetix.Client.Win.SharedStrings.Resources;
using ReactiveUI;
using Serilog;
using Strings = dalnetix.Client.Win.SharedStrings.Resources.Strings;

namespace welvolor.dalnetix.Client.Win.Base.Forms.Login.Pages;

/// <summary>
/// The sign-in page: password sign-in, sign-in with Inception ID, login as
/// another user and a shortcut to changing the password. Both sign-in options
/// can be displayed side by side.
/// </summary>
public class SignInPageViewModel : LoginPageViewModel
{
    private static readonly ILogger Log = Serilog.Log.ForContext<SignInPageViewModel>();

    /// <summary>
    /// Exists only while an Inception ID sign-in runs. CancelSso uses it and does nothing while it
    /// is null.
    /// </summary>
    private CancellationTokenSource _ssoCts;
    private string _password = "";
    private string _userNameError;
    private string _passwordError;
    private string _authError;
    private bool _canSwitchAccount;
    private bool _isSsoWorking;

    public SignInPageViewModel(LoginViewModel shell) : base(shell, "sign-in")
    {
        SignInCommand = IdleAsyncCommand(SignInAsync);
        SsoCommand = IdleAsyncCommand(() => SignInWithInceptionIdAsync(false));
        SwitchAccountCommand = IdleAsyncCommand(() => SignInWithInceptionIdAsync(true));
        // Not idle-gated: the shell is working during the SSO sign-in, and an IdleCommand would be
        // disabled exactly when cancelling is needed.
        CancelSsoCommand = ReactiveCommand.Create(CancelSso);
        ShowChangePasswordCommand = IdleCommand(Shell.ShowChangePassword);
        LoginAsCommand = IdleCommand(OpenLoginAs);
        ClearImpersonationCommand = IdleCommand(ClearImpersonation);
        // Besides the base class's subscription, this keeps the login button's busy state in step
        // with the shell.
        shell.WorkingChanged += (_, _) => RaisePropertyChanged(nameof(IsSignInWorking));
    }

    public ReactiveCommand<Unit, Unit> SignInCommand { get; }
    public ReactiveCommand<Unit, Unit> SsoCommand { get; }
    public ReactiveCommand<Unit, Unit> SwitchAccountCommand { get; }
    public ReactiveCommand<Unit, Unit> CancelSsoCommand { get; }
    public ReactiveCommand<Unit, Unit> ShowChangePasswordCommand { get; }
    public ReactiveCommand<Unit, Unit> LoginAsCommand { get; }
    public ReactiveCommand<Unit, Unit> ClearImpersonationCommand { get; }

    #region Visibility - all settings that concern this pane in one place

    /// <summary>
    /// Example in Login mode with SSO enabled and password login disabled: ShowSso is true and
    /// ShowPasswordForm false, so IsSsoDefault is true, and the divider, change-password link and
    /// login-as are all hidden.
    /// </summary>
    public bool ShowSso => Shell.SsoEnabled && Shell.Mode != LoginWindowMode.ChangePasswordOnly;

    public bool ShowLoginAs => Shell.Mode == LoginWindowMode.Login && !Shell.SsoEnabled;

    /// <summary>
    /// The password form is shown whenever password login is enabled, and
    /// always when SSO is not shown, so the user has a way to log in.
    /// </summary>
    public bool ShowPasswordForm => Shell.PasswordLoginEnabled || !ShowSso;

    /// <summary>
    /// Both options are displayed side by side, separated by an "or" divider.
    /// </summary>
    public bool ShowOrDivider => ShowSso && ShowPasswordForm;

    /// <summary>
    /// The SSO button is the default action when it is the only option.
    /// </summary>
    public bool IsSsoDefault => ShowSso && !ShowPasswordForm;

    public bool ShowChangePasswordLink => Shell.Mode == LoginWindowMode.Login && ShowPasswordForm;

    public bool ShowReauthenticateInfo => Shell.Mode == LoginWindowMode.Reauthenticate;

    /// <summary>
    /// Called by the shell when the SSO/password configuration has been
    /// applied, so all visibility-flags are updated at once.
    /// </summary>
    internal void RaiseConfigurationChanged()
    {
        // Every flag derived from SsoEnabled, PasswordLoginEnabled or Mode is raised together,
        // since each depends on the others.
        RaisePropertyChanged(nameof(ShowSso), nameof(ShowPasswordForm), nameof(ShowOrDivider),
            nameof(IsSsoDefault), nameof(ShowChangePasswordLink), nameof(ShowLoginAs));
    }

    #endregion

    #region Password sign-in

    public string Password
    {
        get => _password;
        set
        {
            // The comparison runs before null becomes "", so assigning null while the value is ""
            // still raises a change.
            if (_password == value)
                return;
            _password = value ?? "";
            RaisePropertyChanged();
            // Typing clears both the password's own error and the shared authentication error.
            PasswordError = null;
            AuthError = null;
        }
    }

    internal void OnLoginNameChanged()
    {
        UserNameError = null;
        AuthError = null;
    }

    public string UserNameError
    {
        get => _userNameError;
        private set
        {
            _userNameError = value;
            RaisePropertyChanged(nameof(UserNameError), nameof(HasUserNameError));
        }
    }

    /// <summary>
    /// A set AuthError marks the login-name field as erroneous too.
    /// </summary>
    public bool HasUserNameError => !string.IsNullOrEmpty(UserNameError) || HasAuthError;

    public string PasswordError
    {
        get => _passwordError;
        private set
        {
            _passwordError = value;
            RaisePropertyChanged(nameof(PasswordError), nameof(HasPasswordError));
        }
    }

    public bool HasPasswordError => !string.IsNullOrEmpty(PasswordError) || HasAuthError;

    public string AuthError
    {
        get => _authError;
        private set
        {
            // An unchanged value returns early, which also leaves CanSwitchAccount untouched.
            if (_authError == value)
                return;
            _authError = value;
            // Any real change resets CanSwitchAccount. The SSO failure path therefore sets
            // CanSwitchAccount after AuthError, or this reset would erase it.
            CanSwitchAccount = false;
            RaisePropertyChanged(nameof(AuthError), nameof(HasAuthError),
                nameof(HasUserNameError), nameof(HasPasswordError));
        }
    }

    public bool HasAuthError => !string.IsNullOrEmpty(AuthError);

    /// <summary>
    /// True if the Inception ID sign-in failed because of a wrong account - the
    /// "Switch account" command can then retry.
    /// </summary>
    public bool CanSwitchAccount
    {
        get => _canSwitchAccount;
        private set
        {
            if (_canSwitchAccount == value)
                return;
            _canSwitchAccount = value;
            RaisePropertyChanged();
        }
    }

    internal void ClearAuthError()
    {
        AuthError = null;
    }

    #endregion

    #region Busy state

    /// <summary>
    /// True while the password login is working - the login button shows its
    /// busy spinner. The Inception ID sign-in uses its own status display and
    /// must not trigger the login button.
    /// </summary>
    public bool IsSignInWorking => Shell.IsWorking && !IsSsoWorking;

    public bool IsSsoWorking
    {
        get => _isSsoWorking;
        private set
        {
            _isSsoWorking = value;
            // IsSignInWorking depends on this flag, so it is raised here too.
            RaisePropertyChanged(nameof(IsSsoWorking), nameof(IsSignInWorking));
        }
    }

    #endregion

    #region Login as

    /// <summary>
    /// Shows as "UserName (LoginName)", or null when nobody is impersonated.
    /// </summary>
    public string ImpersonatedUserLabel => Shell.ImpersonatedUser is { } u
        ? $"{u.UserName} ({u.LoginName})"
        : null;

    public bool HasImpersonation => Shell.ImpersonatedUser is not null;

    internal void OnImpersonationChanged()
    {
        RaisePropertyChanged(nameof(ImpersonatedUserLabel), nameof(HasImpersonation));
    }

    private void OpenLoginAs()
    {
        AuthError = null;
        // Prepare runs before the page is pushed, so it opens in its prepared state.
        Shell.LoginAs.Prepare();
        Shell.Push(Shell.LoginAs);
    }

    private void ClearImpersonation()
    {
        Shell.ImpersonatedUser = null;
        AuthError = null;
    }

    /// <summary>
    /// The backend is asked only when an impersonated user is set, and only after the password
    /// login has succeeded.
    /// </summary>
    private async Task<bool> IsImpersonationAllowedAsync()
    {
        // Impersonating requires superuser rights.
        if (Shell.ImpersonatedUser is not null && !await Shell.Backend.CanImpersonateAsync())
        {
            AuthError = Strings.txtCannotLogAsNotSuperuser;
            return false;
        }

        return true;
    }

    #endregion

    #region SignInAsync - the password sign-in

    private async Task SignInAsync()
    {
        // Also returns when the password form is hidden, without running validation.
        if (Shell.IsWorking || !ShowPasswordForm)
            return;

        // A whitespace-only login name counts as empty, while the password is only checked for
        // emptiness. Both errors are computed before returning, so both fields can show an error
        // at once.
        UserNameError = string.IsNullOrWhiteSpace(Shell.LoginName) ? Strings.Login_EnterUserName : null;
        PasswordError = string.IsNullOrEmpty(Password) ? Strings.Login_EnterPassword : null;
        AuthError = null;
        if (UserNameError is not null || PasswordError is not null)
            return;

        Shell.IsWorking = true;
        try
        {
            // The name is trimmed. CancellationToken.None means this call cannot be cancelled.
            var attempt = await Shell.Backend.LoginWithPasswordAsync(
                Shell.LoginName.Trim(), Password, CancellationToken.None);

            // A successful login with impersonation refused leaves AuthError set and the shell
            // unchanged. The finally block still clears IsWorking.
            if (attempt.Success && !await IsImpersonationAllowedAsync())
                return;

            if (attempt.Success)
            {
                // The login name from the backend is preferred, with the trimmed input as
                // fallback.
                Shell.LoginName = attempt.LoginName ?? Shell.LoginName.Trim();
                Shell.PasswordExpiry = attempt.PasswordExpiry;
                Shell.LoggedInViaSso = false;
                Shell.CompleteSignIn();
            }
            else
            {
                AuthError = attempt.Error ?? Strings.Login_InvalidCredentials;
            }
        }
        catch (Exception e)
        {
            Log.Error(e, "Sign-in of {Login} failed", Shell.LoginName);
            // The exception's message is shown to the user as it is.
            AuthError = e.Message;
        }
        finally
        {
            Shell.IsWorking = false;
        }
    }

    #endregion

    #region Inception ID sign-in

    private async Task SignInWithInceptionIdAsync(bool switchAccount)
    {
        if (Shell.IsWorking)
            return;

        AuthError = null;

        Shell.IsWorking = true;
        IsSsoWorking = true;
        _ssoCts = new CancellationTokenSource();
        bool restored = false;
        // The thread and context are captured here, on the calling thread, so RestoreBrowser can
        // find its way back when the backend calls it from another thread.
        int uiThread = Environment.CurrentManagedThreadId;
        var uiContext = System.Threading.SynchronizationContext.Current;
        // Off the captured thread, it reposts itself to the context. The restored flag makes
        // RequestRestore run once, so a backend callback followed by the calls below restores the
        // window only the first time.
        void RestoreBrowser()
        {
            if (Environment.CurrentManagedThreadId != uiThread && uiContext is not null)
            {
                uiContext.Post(_ => RestoreBrowser(), null);
                return;
            }
            if (restored)
                return;
            restored = true;
            Shell.RequestRestore();
        }
        try
        {
            // Minimize the login window while the browser sign-in runs. It is
            // restored once, when the backend reports it or the sign-in ends.
            Shell.RequestMinimize();

            var attempt = await Shell.Backend.LoginWithInceptionIdAsync(RestoreBrowser, _ssoCts.Token, switchAccount);
            // Runs after every completed attempt, covering backends that never invoke the
            // callback.
            RestoreBrowser();
            if (attempt.Success)
            {
                // Overwritten from the attempt, so it may become null.
                Shell.ImpersonatedUser = attempt.ImpersonatedUser;
                Shell.LoginName = attempt.LoginName;
                Shell.LoggedInViaSso = true;
                Shell.CompleteSignIn();
            }
            else
            {
                // Cancellation takes precedence over any error text.
                AuthError = attempt.Cancelled ? Strings.Login_SsoCancelled : attempt.Error ?? Strings.Login_SsoFailed;
                // Set after AuthError because changing AuthError resets this flag.
                CanSwitchAccount = attempt.WrongAccount;
            }
        }
        catch (Exception e)
        {
            Log.Error(e, "Sign-in with Inception ID failed");
            RestoreBrowser();
            AuthError = Strings.Login_SsoFailed;
        }
        finally
        {
            // Disposed and nulled, so CancelSso after the sign-in has ended does nothing.
            _ssoCts.Dispose();
            _ssoCts = null;
            IsSsoWorking = false;
            Shell.IsWorking = false;
        }
    }

    internal void CancelSso()
    {
        _ssoCts?.Cancel();
    }

    #endregion
}
