using System;
using System.Reactive;
using System.Threading.Tasks;
using ReactiveUI;
using Serilog;
using welvolor.dalnetix.Client.Win.Base.Forms.Login;
using dalnetix.Client.Win.SharedStrings.Resources;

namespace welvolor.dalnetix.Client.Win.Base.Forms.Login.Pages;

/// <summary>
/// Changes the password of the account that is signing in. Works for a voluntary change from the
/// sign-in page and, through <see cref="LoginWindowMode.ChangePasswordOnly"/>, for a forced one.
/// </summary>
public class ChangePasswordPageViewModel : LoginPageViewModel
{
    private static readonly ILogger Log = Serilog.Log.ForContext<ChangePasswordPageViewModel>();

    /// <summary>How long the confirmation stays on screen before the flow moves on, so the user sees it.</summary>
    private static readonly TimeSpan PasswordChangedDisplayTime = TimeSpan.FromSeconds(1.5);

    /// <summary>
    /// Empty rather than null, so the emptiness checks and the comparison of the two new entries
    /// behave alike.
    /// </summary>
    private string _oldPassword = "";
    private string _newPassword = "";
    private string _confirmPassword = "";
    private string _changeLoginNameError;
    private string _oldPasswordError;
    private string _newPasswordError;
    private string _confirmPasswordError;
    private string _changePasswordError;
    private bool _passwordChangeSucceeded;

    /// <param name="shell">The window hosting the login flow.</param>
    public ChangePasswordPageViewModel(LoginViewModel shell) : base(shell, "change-password")
    {
        ChangePasswordCommand = IdleAsyncCommand(ChangePasswordAsync, () => !PasswordChangeSucceeded);
        BackCommand = IdleCommand(Back);
    }

    /// <summary>Submits the change and, once it succeeded and has been shown briefly, lets the flow move on.</summary>
    public ReactiveCommand<Unit, Unit> ChangePasswordCommand { get; }

    /// <summary>Returns to the sign-in form. Hidden in <see cref="LoginWindowMode.ChangePasswordOnly"/>.</summary>
    public ReactiveCommand<Unit, Unit> BackCommand { get; }

    /// <summary>Raised when the entered passwords are cleared.</summary>
    public event EventHandler PasswordsCleared;

    /// <summary>Indicates whether there is somewhere to go back to.</summary>
    public bool ShowBack => Shell.Mode != LoginWindowMode.ChangePasswordOnly;

    /// <summary>The current password.</summary>
    public string OldPassword
    {
        get => _oldPassword;
        set
        {
            // A null from the view is stored as empty, keeping the fields non-null.
            _oldPassword = value ?? "";
            OldPasswordError = null;
            ChangePasswordError = null;
        }
    }

    /// <summary>The password that is to replace the expired or current one.</summary>
    public string NewPassword
    {
        get => _newPassword;
        set
        {
            _newPassword = value ?? "";
            NewPasswordError = null;
            ChangePasswordError = null;
            // Retyping the new password to match the confirmation clears the mismatch error
            // without touching the confirmation field.
            if (ConfirmPasswordError is not null && _newPassword == _confirmPassword)
            {
                ConfirmPasswordError = null;
            }
        }
    }

    /// <summary>The re-typed password that has to match <see cref="NewPassword"/>.</summary>
    public string ConfirmPassword
    {
        get => _confirmPassword;
        set
        {
            _confirmPassword = value ?? "";
            ConfirmPasswordError = null;
            ChangePasswordError = null;
        }
    }

    /// <summary>Clears errors that talk about the login name once it is edited again.</summary>
    internal void OnLoginNameChanged()
    {
        ChangeLoginNameError = null;
        ChangePasswordError = null;
    }

    /// <summary>The error that keeps the user from changing the login name.</summary>
    public string ChangeLoginNameError
    {
        get => _changeLoginNameError;
        private set
        {
            _changeLoginNameError = value;
            RaisePropertyChanged(nameof(ChangeLoginNameError));
        }
    }

    /// <summary>The error that keeps the user from providing the current password.</summary>
    public string OldPasswordError
    {
        get => _oldPasswordError;
        private set
        {
            _oldPasswordError = value;
            RaisePropertyChanged(nameof(OldPasswordError));
        }
    }

    /// <summary>The error that keeps the user from providing a new password.</summary>
    public string NewPasswordError
    {
        get => _newPasswordError;
        private set
        {
            _newPasswordError = value;
            RaisePropertyChanged(nameof(NewPasswordError));
        }
    }

    /// <summary>The error that keeps the two new password entries from matching.</summary>
    public string ConfirmPasswordError
    {
        get => _confirmPasswordError;
        private set
        {
            _confirmPasswordError = value;
            RaisePropertyChanged(nameof(ConfirmPasswordError));
        }
    }

    /// <summary>The error that made the password change fail; <see langword="null"/> if none.</summary>
    public string ChangePasswordError
    {
        get => _changePasswordError;
        private set
        {
            // Skips the change notifications when the value is unchanged; the setters clear this
            // on every keystroke.
            if (_changePasswordError == value)
            {
                return;
            }

            _changePasswordError = value;
            RaisePropertyChanged(nameof(ChangePasswordError), nameof(HasChangePasswordError));
        }
    }

    /// <summary>Indicates whether the password change failed.</summary>
    public bool HasChangePasswordError => !string.IsNullOrEmpty(ChangePasswordError);

    /// <summary>Indicates whether the password has been changed; the form is withheld while it shows.</summary>
    public bool PasswordChangeSucceeded
    {
        get => _passwordChangeSucceeded;
        private set
        {
            _passwordChangeSucceeded = value;
            RaisePropertyChanged(nameof(PasswordChangeSucceeded));
            // The submit command is disabled while the success is shown, so a second change cannot
            // be sent during the delay.
            RaiseCanExecuteChanged();
        }
    }

    private async Task ChangePasswordAsync()
    {
        // Another operation of the shell is running; submitting now would overlap it.
        if (Shell.IsWorking)
        {
            return;
        }

        // All four checks run before returning, so every empty or mismatched field gets its error
        // at once.
        ChangeLoginNameError = string.IsNullOrWhiteSpace(Shell.LoginName)
                                   ? Strings.Login_EnterUserName
                                   : null;
        OldPasswordError = string.IsNullOrEmpty(OldPassword) ? Strings.Login_EnterCurrentPassword : null;
        NewPasswordError = string.IsNullOrEmpty(NewPassword) ? Strings.Login_EnterNewPassword : null;
        ConfirmPasswordError = string.IsNullOrEmpty(ConfirmPassword)
                                   ? Strings.Login_EnterConfirmPassword
                                   : NewPassword != ConfirmPassword
                                       ? Strings.Login_PasswordsDoNotMatch
                                       : null;
        // A previous failure is dropped before the new attempt so it cannot stay on screen after a
        // success.
        ChangePasswordError = null;
        if (ChangeLoginNameError is not null || OldPasswordError is not null || NewPasswordError is not null ||
            ConfirmPasswordError is not null)
        {
            return;
        }

        Shell.IsWorking = true;
        try
        {
            // Only the login name is trimmed; passwords go as typed, since spaces may be part of
            // them.
            var attempt = await Shell.Backend.ChangePasswordAsync(Shell.LoginName.Trim(), OldPassword, NewPassword);
            if (!attempt.Success)
            {
                ChangePasswordError = attempt.Error;
                return;
            }

            // Kept on the shell because the expiry path below hands it on after this page is
            // reset.
            Shell.NewPasswordHash = attempt.PasswordHash;
            PasswordChangeSucceeded = true;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Password change of {Login} failed", Shell.LoginName);
            // Errors are shown as they come, but only after being logged with the login name.
            ChangePasswordError = ex.Message;
            return;
        }
        finally
        {
            // Cleared before the display delay, so the shell is not busy while the confirmation
            // shows.
            Shell.IsWorking = false;
        }

        // Runs only after success; every failure path returned above.
        await Task.Delay(PasswordChangedDisplayTime);
        if (Shell.Mode == LoginWindowMode.ChangePasswordOnly)
        {
            // In forced-change mode the window closes with a positive result; there is no sign-in
            // page to return to.
            Shell.RequestClose(true);
        }
        else if (Shell.IsPasswordExpiryPending)
        {
            Reset();
            Shell.CompletePasswordExpiry(Shell.NewPasswordHash);
        }
        else
        {
            // The old password typed on the sign-in page is no longer valid, so it is cleared
            // before going back.
            Shell.SignIn.Password = "";
            Reset();
            Shell.GoBack();
        }
    }

    private void Back()
    {
        // In forced-change mode the entries are kept, as going back does not leave the flow.
        if (Shell.Mode != LoginWindowMode.ChangePasswordOnly)
        {
            Reset();
        }

        Shell.GoBack();
    }

    /// <summary>Clears the form, as on opening it again on a stale state.</summary>
    internal void Reset()
    {
        // The backing fields are set directly to skip the setters' per-field error clearing; the
        // errors are reset just below.
        _oldPassword = _newPassword = _confirmPassword = "";
        ChangeLoginNameError = OldPasswordError = NewPasswordError = ConfirmPasswordError = null;
        ChangePasswordError = null;
        PasswordChangeSucceeded = false;
        // The view's password boxes are not bound, so they have to be told to empty themselves.
        PasswordsCleared?.Invoke(this, EventArgs.Empty);
    }
}
