/*
 * WPF window that shows an issue from the IssueViewModel set as its DataContext. It sets its title
 * and icon, focuses the institution box once that box loads, and runs the workflow transition
 * named by the clicked button's Tag. Validation errors are forwarded to the bound view model.
 */
using Dalnetix.Client.Win.Issues.ViewModels;

using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using dalnetix.Client.Presentation.Shared;
using dalnetix.Client.Win.SharedResources;
using dalnetix.Client.Win.SharedStrings.Resources;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Values;
using Dalnetix.Issues.Contract.Dto;
using Dalnetix.WinClient.Base.Controls;
using ReactiveUI;
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace Dalnetix.Client.Win.Issues
{
    /// <summary>
    /// Interaction logic for IssueDetail.xaml
    /// </summary>
    public partial class IssueDetail : Window, IBaseControl<IssueViewModel>
    {
        public IssueDetail()
        {
            this.InitializeComponent();
            this.InitializeComponents();
        }

        private void InitializeComponents()
        {
            this.Title = Strings.IssueDetail;
            // The WinForms icon is converted to a WPF bitmap through a GDI HBITMAP handle.
            this.Icon = Imaging.CreateBitmapSourceFromHBitmap(ImageListFRM.GetIcon(ImageListFRM.Icons.Issue).ToBitmap().GetHbitmap(), IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());

            this.cmbInstitution.Loaded += (sender, e) => (sender as FocusableAutoCompleteBox).Focus();
        }

        public IssueDetail(IssueViewModel viewModel) : this()
        {
            this.DataContext = viewModel;
        }

        public IssueViewModel ViewModel => (IssueViewModel)this.DataContext;

        /// <summary>
        /// Parameters are ignored; the view model comes in through the constructor.
        /// </summary>
        public void Initialize(params object[] parameters)
        {
        }

        /// <summary>
        /// Returns at once if the model is invalid. The parent window stays disabled while the
        /// transition awaits and is enabled again after the result message closes.
        /// </summary>
        private async void ActionButton_Click(object sender, RoutedEventArgs e)
        {
            if (!this.ViewModel.IsValid)
                return;
            var parent = Window.GetWindow(this);
            parent.IsEnabled = false;          
            ActionResultDto<IssueDto> result = await this.ViewModel.ExecuteTransition((sender as System.Windows.Controls.Button).Tag.ToString());
            // No messages means the transition succeeded; any messages are joined one per line and
            // shown as an error.
            if (result.Messages == null || result.Messages.Count == 0)
            {
                AppMessageBox.Show(parent, Strings.lblIssueChangedState, "Dalnetix", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                string message = "";
                if (result.Messages != null && result.Messages.Any())
                    message += string.Join(Environment.NewLine, result.Messages);
                AppMessageBox.Show(parent, message, "Dalnetix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            parent.IsEnabled = true;
        }

        /// <summary>
        /// The sender's DataContext may be any BaseViewModel, not only this window's. An added
        /// error passes true and a removed one passes false; senders without such a context are
        /// ignored.
        /// </summary>
        private void Validation_OnError(object sender, ValidationErrorEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;

            if (element == null) return;

            BaseViewModel viewModel = element.DataContext as BaseViewModel;

            if (viewModel == null) return;

            viewModel.ValidationError(e.Action == ValidationErrorEventAction.Added);
        }
    }
}
