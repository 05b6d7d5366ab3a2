/*
 * Backs the login step that asks the user to confirm impersonation. The page shows the login name
 * and user name, which only code in the same assembly can set; each set raises its own change
 * notification. Both commands report back to the shell's CompleteImpersonation, so the shell alone
 * decides what happens next.
 */
using System.Windows;
using welvolor.dalnetix.Client.Win.Base.Forms.Login.Pages;
using dalnetix.Client.Presentation.Shared;
using ReactiveUI;

namespace welvolor.dalnetix.Client.Win.Base.Forms.Login.Pages
{
    public class ConfirmImpersonationPageViewModel : LoginPageViewModel
    {
        public ConfirmImpersonationPageViewModel(LoginViewModel shell)
            : base(shell, "confirm-impersonation")
        {
            // Ok passes true and Cancel passes false; the page keeps no result of its own.
            OkCommand = ReactiveCommand.Create(() => Shell.CompleteImpersonation(true));
            CancelCommand = ReactiveCommand.Create(() => Shell.CompleteImpersonation(false));
        }

        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> OkCommand { get; }

        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> CancelCommand { get; }

        private string _loginName;
        public string LoginName
        {
            get { return _loginName; }
            internal set { _loginName = value; RaisePropertyChanged(nameof(LoginName)); }
        }

        private string _userName;
        public string UserName
        {
            get { return _userName; }
            internal set { _userName = value; RaisePropertyChanged(nameof(UserName)); }
        }
    }
}
