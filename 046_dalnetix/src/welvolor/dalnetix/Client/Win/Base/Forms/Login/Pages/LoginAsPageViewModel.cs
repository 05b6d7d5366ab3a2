using System.Reactive;
using ReactiveUI;
using welvolor.dalnetix.Client.Win.Base.Forms.Login;
using welvolor.dalnetix.Client.Win.Base.Forms.UserSelector;

namespace welvolor.dalnetix.Client.Win.Base.Forms.Login.Pages;

/// <summary>
/// Lets the signed-in user pick who the session is to run as. Single selection over all users.
/// </summary>
public class LoginAsPageViewModel : LoginPageViewModel
{
    private UserTreeSelectorViewModel _selector;

    /// <param name="shell">The window hosting the login flow.</param>
    public LoginAsPageViewModel(LoginViewModel shell) : base(shell, "login-as")
    {
        // Not an idle command, so confirming is not gated on the shell being idle like
        // BackCommand.
        ConfirmCommand = ReactiveCommand.Create(Confirm);
        BackCommand = IdleCommand(Shell.GoBack);
    }

    /// <summary>Confirms the selection and goes back to the login page.</summary>
    public ReactiveCommand<Unit, Unit> ConfirmCommand { get; }

    /// <summary>Leaves the page without changing the selection.</summary>
    public ReactiveCommand<Unit, Unit> BackCommand { get; }

    /// <summary>The user picker, built when the page is first prepared.</summary>
    public UserTreeSelectorViewModel Selector
    {
        get => _selector;
        private set
        {
            _selector = value;
            RaisePropertyChanged(nameof(Selector));
        }
    }

    /// <summary>Builds the picker on first use, syncs its selection with the session and resets its
    /// filter.</summary>
    internal void Prepare()
    {
        if (Selector is null)
        {
            // Built once and reused, so the user list loads only on the first visit.
            Selector = new UserTreeSelectorViewModel
            {
                SelectionMode = UserSelectionMode.Single,
                AllowAllUsers = true,
                CanToggleInactiveUsers = false,
            };
            Selector.ConfirmRequested += (_, _) => Confirm();
            // Not awaited, so the page shows while the users are loading.
            Selector.LoadAsync();
        }

        // Applied on every visit so the picker reflects the current user acted as, or nothing.
        Selector.SetSelection(Shell.ImpersonatedUser is null ? [] : [Shell.ImpersonatedUser]);
        Selector.SearchText = "";
    }

    private void Confirm()
    {
        // The selector may raise confirm while another page is on top; that is ignored, as is an
        // invalid selection.
        if (Shell.CurrentPage != this || !Selector.TryConfirm())
        {
            return;
        }

        // Single selection mode means a successful confirm holds exactly one user.
        Shell.ImpersonatedUser = Selector.SelectedUsers[0];
        Shell.GoBack();
    }
}
