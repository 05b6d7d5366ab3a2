using System.Reactive;
using welvolor.dalnetix.Client.Win.Base.Forms.Login;
using Dalnetix.Client.Win.Environments;
using ReactiveUI;
using Resources = Dalnetix.Client.Win.Environments.Resources.EnvironmentTexts;

namespace welvolor.dalnetix.Client.Win.Base.Forms.Login.Pages;

/// <summary>
/// Switches admin mode on or off. Activating it requires the root password; the mode itself is
/// only a property of the application run, so it lapses as soon as the application closes.
/// </summary>
public class AdminModePageViewModel : LoginPageViewModel
{
    /// <summary>
    /// Kept between attempts so the field can show what was typed; cleared only by the setter.
    /// </summary>
    private string _password;
    private string _error;

    /// <param name="shell">The window hosting the login flow.</param>
    public AdminModePageViewModel(LoginViewModel shell) : base(shell, "admin-mode")
    {
        BackCommand = IdleCommand(Shell.GoBack);
        // The button stays disabled on an empty password, so Activate never sends one.
        ActivateCommand = IdleCommand(Activate, () => !string.IsNullOrEmpty(Password));
        DeactivateCommand = IdleCommand(() =>
        {
            AdminMode.Deactivate();
            // AdminMode holds the state, so both flags have to be raised by hand after it changes.
            RaisePropertyChanged(nameof(IsActive), nameof(IsInactive));
        });
    }

    /// <summary>Returns to the environment selection.</summary>
    public ReactiveCommand<Unit, Unit> BackCommand { get; }

    /// <summary>Checks the entered password and turns admin mode on.</summary>
    public ReactiveCommand<Unit, Unit> ActivateCommand { get; }

    /// <summary>Turns admin mode off again.</summary>
    public ReactiveCommand<Unit, Unit> DeactivateCommand { get; }

    /// <summary>Indicates whether admin mode is currently active.</summary>
    public bool IsActive => AdminMode.IsActive;

    /// <summary>Indicates whether admin mode is currently off.</summary>
    public bool IsInactive => !AdminMode.IsActive;

    /// <summary>The entered administrator password.</summary>
    public string Password
    {
        get => _password;
        set
        {
            _password = value;
            // Any edit retracts the previous rejection, so a stale error never sits next to a new
            // attempt.
            Error = null;
            // Re-evaluates the Activate guard, which depends on whether Password is empty.
            RaiseCanExecuteChanged();
        }
    }

    /// <summary>The localized reason why the password was rejected; <see langword="null"/> if none.</summary>
    public string Error
    {
        get => _error;
        private set
        {
            _error = value;
            RaisePropertyChanged(nameof(Error));
        }
    }

    private void Activate()
    {
        if (!AdminMode.TryActivate(Password))
        {
            // On rejection the page stays open with the error; only success leaves it.
            Error = Resources.ErrWrongPassword;
            return;
        }

        Shell.GoBack();
    }
}
