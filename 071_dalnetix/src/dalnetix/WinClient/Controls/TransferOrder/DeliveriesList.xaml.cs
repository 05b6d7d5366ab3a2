/*
 * Code-behind for a window listing deliveries: Initialize sets the title, the view model is read
 * from DataContext, one button closes the window and another exports the grdData grid to Excel
 * through CommonExcelServices.
 */
using welvolor.dalnetix.Client.Win.Base.Services;
using dalnetix.Client.Presentation.Shared;
using dalnetix.Client.Win.SharedStrings.Resources;
using Dalnetix.WinClient.Controls.TransferOrder.ViewModels;

namespace Dalnetix.WinClient.Controls.TransferOrder
{
    /// <summary>
    /// Interaction logic for DeliveriesList.xaml
    /// </summary>
    public partial class DeliveriesList : IBaseControl<DeliveriesViewModel>
    {
        public DeliveriesList()
        {
            InitializeComponent();
        }
        public void Initialize(params object[]? parameters)
        {
            Title = Strings.TO_Delivery;
        }

        /// <summary>
        /// The cast throws if DataContext holds another type and gives null when it is unset.
        /// </summary>
        public DeliveriesViewModel ViewModel => (DeliveriesViewModel)this.DataContext;

        private void ButtonBase_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            Close();
        }

        private void ExcelExport(object sender, System.Windows.RoutedEventArgs e)
        {
            CommonExcelServices.ExportToExcel(grdData);
        }
    }
}
