/*
 * Backs the login page that tells the user how they relate to the database owner. The shell calls
 * Show with a DatabaseOwnerKind, and Show picks the caption, message, icon glyph and primary
 * button text. IsError and IsQuestion are read straight off Kind. Each button sends a
 * DatabaseOwnerChoice to Shell.CompleteDatabaseOwner. The primary button's choice depends on Kind
 * at the moment it is pressed, so Show must run before the page is used.
 */
using System.Windows;
using welvolor.dalnetix.Client.Win.Base.Forms.Login.Pages;
using dalnetix.Client.Win.SharedStrings.Resources;
using dalnetix.Client.Presentation.Shared;
using ReactiveUI;

namespace welvolor.dalnetix.Client.Win.Base.Forms.Login.Pages
{
    public class DatabaseOwnerPageViewModel : LoginPageViewModel
    {
        public DatabaseOwnerPageViewModel(LoginViewModel shell)
            : base(shell, "database-owner")
        {
            // For SetOwner the primary button means making the logged-in user the owner, so it
            // sends LoggedInUser; for the two informational kinds it only acknowledges, with Ok.
            PrimaryCommand = ReactiveCommand.Create(() =>
                Shell.CompleteDatabaseOwner(Kind == DatabaseOwnerKind.SetOwner ? DatabaseOwnerChoice.LoggedInUser : DatabaseOwnerChoice.Ok));
            SecondaryCommand = ReactiveCommand.Create(() => Shell.CompleteDatabaseOwner(DatabaseOwnerChoice.ImpersonatedUser));
            CancelCommand = ReactiveCommand.Create(() => Shell.CompleteDatabaseOwner(DatabaseOwnerChoice.Cancel));
        }

        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> PrimaryCommand { get; }

        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> SecondaryCommand { get; }

        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> CancelCommand { get; }

        public DatabaseOwnerKind Kind { get; private set; }

        public string Title { get; private set; }

        public string Message { get; private set; }

        public string Icon { get; private set; }

        public bool IsError { get { return Kind == DatabaseOwnerKind.NotOwner; } }

        public bool IsQuestion { get { return Kind == DatabaseOwnerKind.SetOwner; } }

        public string PrimaryText { get; private set; }

        public bool CanUseImpersonatedUserAsOwner { get; private set; }

        internal void Show(DatabaseOwnerKind kind, bool canUseImpersonatedUser)
        {
            Kind = kind;
            // The impersonated-user option is offered only when the page is asking to set the
            // owner and the caller allows it. For example, NotOwnerSuperUser with true still gives
            // false.
            CanUseImpersonatedUserAsOwner = kind == DatabaseOwnerKind.SetOwner && canUseImpersonatedUser;

            switch (kind)
            {
                case DatabaseOwnerKind.NotOwner:
                    Title = Strings.NotADatabaseOwner_frmCaption;
                    Message = Strings.txtNotADatabaseOwner;
                    Icon = "\uE783";
                    PrimaryText = LoginViewModel.OkText;
                    break;

                case DatabaseOwnerKind.NotOwnerSuperUser:
                    Title = Strings.NotADatabaseOwnerButSuperUser_frmCaption;
                    Message = Strings.txtNotADatabaseOwnerButSuperUser;
                    Icon = "\uE7BA";
                    PrimaryText = LoginViewModel.OkText;
                    break;

                // SetOwner lands here, and so would any other kind value; it is the only branch
                // whose button text is not plain OK.
                default:
                    Title = Strings.SetDatabaseOwner_frmCaption;
                    Message = Strings.txtSetDatabaseOwner;
                    Icon = "\uE77B";
                    PrimaryText = Strings.cmdDbOwner;
                    break;
            }

            // The properties are auto-properties with private setters that raise nothing
            // themselves, so this one call announces all of them, the derived IsError and
            // IsQuestion included.
            RaisePropertyChanged(nameof(Kind), nameof(Title), nameof(Message), nameof(Icon),
                nameof(IsError), nameof(IsQuestion), nameof(PrimaryText), nameof(CanUseImpersonatedUserAsOwner));
        }
    }
}
