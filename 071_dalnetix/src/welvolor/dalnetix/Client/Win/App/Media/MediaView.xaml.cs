/*
 * Code-behind for the media browser. It mirrors its view model into DataContext and selects a
 * folder once folders arrive. It turns tree selection, search box keys and list clicks into view
 * model changes or calls on the clicked item. Opening and sharing are delegated to the item, which
 * handles its own errors.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Input;
using welvolor.dalnetix.Client.Win.App.Media;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Shared;
using dalnetix.Client.Win.SharedStrings.Resources;
using ReactiveUI;

namespace welvolor.dalnetix.Client.Win.App.Media
{
    public partial class MediaView : ReactiveUserControl<MediaViewModel>
    {
        public MediaView()
        {
            InitializeComponent();
            this.ApplyColorTheme("/dalnetix.Client.Win.Wpf;component/Themes/AppTheme");
            // Keeps DataContext equal to the view model, so XAML bindings follow whenever it is
            // replaced.
            this.WhenAnyValue(v => v.ViewModel)
                .Subscribe(vm => DataContext = vm);

            this.WhenActivated(d =>
            {
                // Folders starts empty and is raised again after loading. The first non-empty set
                // selects the first folder by name unless one is already selected. The
                // subscription ends when the view is deactivated.
                ViewModel.WhenAnyValue(vm => vm.Folders)
                    .Where(f => f != null && f.Any())
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Subscribe(folders => {
                        if (ViewModel.SelectedFolder == null)
                            folders.First().IsSelected = true;
                    })
                    .DisposeWith(d);
            });
        }

        private void TreeFolders_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (ViewModel != null)
            {
                if (e.NewValue is FolderModel folder)
                {
                    ViewModel.SelectedFolder = folder;
                    // Switching folders clears any search, so the list shows the chosen folder's
                    // contents.
                    ViewModel.SearchText = null;
                }
            }
        }

        private void ClearSearch_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.SearchText = null;
            SearchBox.Focus();
        }

        private void SearchBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Escape is consumed only when there is text to clear; otherwise it passes on to
                // other handlers.
                if (!string.IsNullOrEmpty(ViewModel?.SearchText))
                {
                    ViewModel.SearchText = null;
                    e.Handled = true;
                }
            }
        }

        private async void ClmList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton != MouseButton.Left)
                return;

            // The clicked element's DataContext identifies the item; clicks on anything not bound
            // to an item are ignored.
            var item = (e.OriginalSource as FrameworkElement)?.DataContext as ClmModel;
            if (item == null)
                return;
            e.Handled = true;
            await item.OpenMedia();
        }

        private async void ShareLinkClick(object sender, RoutedEventArgs e)
        {
            var item = (e.OriginalSource as FrameworkElement)?.DataContext as ClmModel;

            if (item == null)
                return;

            string link = await item.GetLink();
            // Null means the link could not be fetched, and any exception has already been shown
            // by the item, so nothing is copied.
            if (link != null)
            {
                Clipboard.SetText(link);
                AppMessageBox.Show(
                    Strings.LinkCopiedToClipboard,
                    Strings.capMedia,
                    MessageBoxButton.OK,
                    MessageBoxImage.Information,
                    MessageBoxResult.None);
            }
        }
    }
}
