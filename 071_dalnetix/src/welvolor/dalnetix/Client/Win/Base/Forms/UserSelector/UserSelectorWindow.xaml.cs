using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using welvolor.dalnetix.Client.Win.App.Themes;
using dalnetix.Client.Win.SharedStrings.Resources;

namespace welvolor.dalnetix.Client.Win.Base.Forms.UserSelector
{
    /// <summary>
    /// Dialog of the user selector: the org unit tree with its users, a search box with suggestions, and the
    /// inactive filters of <see cref="UserTreeSelectorViewModel"/>. OK closes the dialog only when the view
    /// model accepts the selection.
    /// </summary>
    public partial class UserSelectorWindow : DialogWindowBase
    {
        private readonly UserTreeSelectorViewModel _viewModel;

        public UserSelectorWindow(UserTreeSelectorViewModel viewModel, string title, string subtitle)
        {
            _viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
            InitializeComponent();
            DataContext = viewModel;
            Title = title;
            txtSubtitle.Text = subtitle;
            btnOk.Content = Strings.UserSelector_Select;
            btnCancel.Content = Mnemonic.ToWpf(Strings.cmdCancel);
            chkInactiveUsers.Content = Strings.UserSelector_ShowInactiveUsers;
            chkInactiveOrgUnits.Content = Strings.UserSelector_ShowInactiveOrgUnits;

            _viewModel.ConfirmRequested += ViewModel_ConfirmRequested;
            _viewModel.RevealRequested += ViewModel_RevealRequested;
            Closed += delegate
            {
                _viewModel.ConfirmRequested -= ViewModel_ConfirmRequested;
                _viewModel.RevealRequested -= ViewModel_RevealRequested;
            };
            Loaded += delegate { txtSearch.Focus(); };
        }

        /// <summary>Makes the native window behind <paramref name="ownerHandle"/> the owner; zero leaves the dialog without one.</summary>
        public void SetOwner(IntPtr ownerHandle)
        {
            if (ownerHandle != IntPtr.Zero)
            {
                new WindowInteropHelper(this).Owner = ownerHandle;
            }
            else
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
        }

        private void Confirm()
        {
            if (_viewModel.TryConfirm())
            {
                DialogResult = true;
            }
        }

        private void Ok_Click(object sender, RoutedEventArgs e) => Confirm();

        private void Cancel_Click(object sender, RoutedEventArgs e) => DialogResult = false;

        private void ViewModel_ConfirmRequested(object sender, EventArgs e) => Confirm();

        /// <summary>A node picked from the suggestions is shown in the tree: its parents open and it is selected.</summary>
        private void ViewModel_RevealRequested(object sender, UserTreeNode node)
        {
            node.ExpandParents();
            node.IsSelected = true;
        }

        private void Tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            _viewModel.SelectedNode = e.NewValue as UserTreeNode;
        }

        private void Suggestions_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (sender is ListBox list && list.SelectedItem is UserTreeNode node)
            {
                _viewModel.PickSuggestionCommand.Execute(node).Subscribe();
            }
        }
    }
}
