/*
 * Holds the WPF code-behind for the list selector dialog. Initialize installs the
 * ListSelectorViewModel found among its parameters as DataContext, and every handler works through
 * it. Back closes with true and Cancel with false, while a checkbox change refreshes the view
 * model's selection text.
 */
using System.Linq;
using System.Windows;
using welvolor.dalnetix.Client.Win.App.Themes;
using welvolor.dalnetix.Client.Win.Base.Forms.ViewModel;
using dalnetix.Client.Presentation.Shared;
using System.Windows.Controls;
using System.ComponentModel;

namespace welvolor.dalnetix.Client.Win.Base.Forms
{
    public partial class ListSelector : DialogWindowBase, IBaseControl<ListSelectorViewModel>
    {
        public ListSelectorViewModel ViewModel
        {
            get { return (ListSelectorViewModel)DataContext; }
        }

        public ListSelector()
        {
            InitializeComponent();
        }

        private void SortButton_Click(object sender, RoutedEventArgs e)
        {
            // Each click flips the direction. The old sort descriptions are cleared first so that
            // DisplayName stays the only sort key.
            ViewModel.SortedAscending = !ViewModel.SortedAscending;
            Lister.Items.SortDescriptions.Clear();
            Lister.Items.SortDescriptions.Add(new SortDescription("DisplayName", ViewModel.SortedAscending ? ListSortDirection.Ascending : ListSortDirection.Descending));
        }

        private void SelectAllButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.SelectAll();
        }


        #region IBaseControl Members

        public void Initialize(params object[] parameters)
        {
            // DataContext becomes null when no parameter is a ListSelectorViewModel.
            DataContext = parameters.OfType<ListSelectorViewModel>().FirstOrDefault();
        }

        #endregion

        private void Back_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void CheckBox_Changed(object sender, RoutedEventArgs e)
        {
            ViewModel.RefreshSelectionText();
        }

        private void Lister_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // A double-click accepts only in single-select mode with an item selected. It also
            // requires that the click landed on an element bound to a ListSelectorItem, so
            // double-clicks on empty space do not close the dialog.
            if (ViewModel.SingleSelect && ViewModel.SelectedItem != null)
            {
                
                FrameworkElement Element = e.OriginalSource as FrameworkElement;
                if (Element != null && Element.DataContext is ListSelectorItem)
                {
                    DialogResult = true;
                }
            }    
        }

    }
}
