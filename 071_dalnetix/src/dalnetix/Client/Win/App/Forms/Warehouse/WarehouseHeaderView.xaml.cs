/*
 * Builds the control from its XAML, sets the warehouse icon on its frame element, and exposes that
 * frame through Frame.
 */
using System.Windows;
using System.Windows.Controls;
using welvolor.dalnetix.Client.Win.Base.Shared;
using dalnetix.Client.Smart.Shared;
using dalnetix.Client.Win.SharedResources;

namespace dalnetix.Client.Win.App.Forms.Warehouse
{
    public partial class WarehouseHeaderView : UserControl
    {
        public WarehouseHeaderView()
        {
            InitializeComponent();
            frame.Icon = ModuleIcon.Get(ImageListFRM.Icons.WH);
        }

        public ModulePageFrame Frame => frame;
    }
}
