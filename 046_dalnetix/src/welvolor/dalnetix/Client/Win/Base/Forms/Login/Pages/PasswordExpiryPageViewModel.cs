using System.Reactive;
using welvolor.dalnetix.Client.Win.Base.Forms.Login;
using dalnetix.Client.Win.SharedStrings.Resources;
using ReactiveUI;
using Strings = dalnetix.Client.Win.SharedStrings.Resources.Strings;

namespace welvolor.dalnetix.Client.Win.Base.Forms.Login.Pages;

/// <summary>
/// The password-expiry notice, with a "Change password" shortcut or "OK" to
/// continue. Its "OK" signals the shell through
/// <see cref="LoginViewModel.CompletePasswordExpiry"/>.
/// </summary>
public class PasswordExpiryPageViewModel : LoginPageViewModel
{
    private string _text;

    public PasswordExpiryPageViewModel(LoginViewModel shell) : base(shell, "password-expiry")
    {
        // Disabled while the shell is working, like the other idle commands.
        ChangePasswordCommand = IdleCommand(shell.ShowChangePassword);
        // Not an idle command, so OK stays available while the shell is working.
        OkCommand = ReactiveCommand.Create(() => shell.CompletePasswordExpiry(null));
    }

    public ReactiveCommand<Unit, Unit> ChangePasswordCommand { get; }
    public ReactiveCommand<Unit, Unit> OkCommand { get; }

    /// <summary>
    /// The notice text shown on the page.
    /// </summary>
    public string Text
    {
        get => _text;
        internal set
        {
            _text = value;
            RaisePropertyChanged();
        }
    }
}
