/*
 * Hosts the discount boundaries grid over an IDiscountBoundariesViewModel taken from DataContext.
 */
using System.Windows;
using System.Windows.Controls;

using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;

using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.GrossToNet.Contract;

namespace Dalnetix.Client.Win.GrossToNet.Controls
{
    /// <summary>
    /// Interaction logic for DiscountBoundariesControl.xaml
    /// </summary>
    public partial class DiscountBoundariesControl : UserControl
    {
        public DiscountBoundariesControl()
        {
            InitializeComponent();
        }

        IDiscountBoundariesViewModel ViewModel { get { return (IDiscountBoundariesViewModel)DataContext; } }

        private void BoundariesGrid_RecordsDeleting(object sender, RecordsDeletingEventArgs e)
        {
            // Turning off the grid's confirmation prompt makes deleting records take effect at
            // once, with no question asked.
            e.DisplayPromptMessage = false;
        }
    }
}
