/*
 * A WPF search view whose caller hands it a search page as its binding source, and can attach a
 * Windows Forms header to its frame or ask for focus on the name box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using welvolor.dalnetix.Client.Win.Base.Shared;
using dalnetix.Client.Smart.Shared;
using dalnetix.Client.Win.SharedResources;
using TelsaVio.Client.Win.App.Forms.Search.MainSearch;

namespace TelsaVio.Client.Win.App.Forms.Search.MainSearch {
    public partial class MainSearchView : UserControl {
        public MainSearchView() {
            InitializeComponent();
            frame.Icon = ModuleIcon.Get(ImageListFRM.Icons.Search);
        }

        public void Show(MainSearchPage page) {
            // The page becomes the binding source for this control and its children; a later call
            // replaces it.
            DataContext = page;
        }

        /// <summary>Gắn header kiểu cũ.</summary>
        public void ShowLegacyHeader(System.Windows.Forms.Control header) {
            frame.LegacyHeader = header;
        }

        public void FocusName() {
            // Focus is queued on the dispatcher, so it is set after the current call returns
            // rather than inside it.
            Dispatcher.BeginInvoke(new Action(() => {
                nameBox.Focus();
                Keyboard.Focus(nameBox);
            }));
        }

        private void ChooseOwners_Click(object sender, RoutedEventArgs e) {
            tgPopup.IsOpen = false;
        }
    }
}
