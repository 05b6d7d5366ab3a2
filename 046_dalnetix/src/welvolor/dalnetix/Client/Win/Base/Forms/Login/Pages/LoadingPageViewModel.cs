using Strings = dalnetix.Client.Win.SharedStrings.Resources.Strings;

namespace welvolor.dalnetix.Client.Win.Base.Forms.Login.Pages;

/// <summary>
/// Placeholder page shown while the login settings are not loaded yet.
/// </summary>
public class LoadingPageViewModel : LoginPageViewModel
{
    /// <summary>
    /// Has no commands; it only fills the window until the settings load.
    /// </summary>
    public LoadingPageViewModel(LoginViewModel shell) : base(shell, "loading")
    {
    }
}
