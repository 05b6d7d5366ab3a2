/*
 * Code-behind for a WPF list control: the constructor sets the frame icon, Show binds a page as
 * DataContext, ShowLegacyHeader hosts a Windows Forms header in the frame, and choosing a target
 * group closes its popup.
 */
using System.Windows;
using System.Windows.Controls;
using dalnetix.Client.Smart.Shared;
using dalnetix.Client.Win.SharedResources;
using TelsaVio.Client.Win.Base.Services;
using Infragistics.Win.UltraWinGrid;
using Application = System.Windows.Application;

namespace dalnetix.Client.Win.App.Forms.TransferOrders
{
    public partial class TransferOrderListView : UserControl
    {
        public TransferOrderListView()
        {
            InitializeComponent();
            frame.Icon = ModuleIcon.Get(ImageListFRM.Icons.TO);
        }

        public void Show(TransferOrderListPage page)
        {
            DataContext = page;
        }

        public void ShowLegacyHeader(System.Windows.Forms.Control header)
        {
            frame.LegacyHeader = header;
        }

        private void TargetGroups_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Only a selection that adds an item closes the popup; a change that only removes
            // items leaves it open.
            if (e.AddedItems.Count > 0)
            {
                tgPopup.IsOpen = false;
            }
        }
    }
}
