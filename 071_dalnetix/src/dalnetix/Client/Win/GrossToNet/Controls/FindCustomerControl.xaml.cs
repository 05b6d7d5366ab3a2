/*
 * Lets the user pick a distributor and customer through a CustomerByDistributorViewModel taken
 * from DataContext. Initialize does nothing.
 */
using System.Windows;
using System.Windows.Controls;

using dalnetix.Client.Presentation.Shared;
using Dalnetix.Client.Win.GrossToNet.ViewModels;

using Infragistics.Windows.Editors;

namespace Dalnetix.Client.Win.GrossToNet.Controls
{
    /// <summary>
    /// Interakční logika pro FindCustomerControl.xaml
    /// </summary>
    public partial class FindCustomerControl : UserControl, IBaseControl<CustomerByDistributorViewModel>
    {
        public FindCustomerControl()
        {
            InitializeComponent();
        }

        public CustomerByDistributorViewModel ViewModel { get { return (CustomerByDistributorViewModel)DataContext; } }

        public void Initialize(params object[] parameters)
        {
            //None
        }

        private void XamComboEditor_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Changing the combo selection clears any typed customer number, so a number is never
            // kept from an earlier selection.
            ViewModel.CustomerNumber = string.Empty;
        }
    }
}
