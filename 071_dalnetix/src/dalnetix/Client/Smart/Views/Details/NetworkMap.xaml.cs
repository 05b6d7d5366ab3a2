/*
 * Shows a node graph for a NetworkMapViewModel and keeps the two in step. A selection made in the
 * graph is copied to the view model, and the view model can push a selection back through
 * SetSelectedItem. Double-clicking a node asks the view model to load from that node, and resizing
 * triggers a delayed rearrangement of the nodes.
 */
using welvolor.dalnetix.Core.Values;
using RelationMap = welvolor.dalnetix.Core.Values.RelationMap;
using welvolor.dalnetix.Shared;
using dalnetix.Client.Presentation.Details;
using Infragistics.Controls.Maps;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace dalnetix.Client.Smart.Views.Details;

/// <summary>
/// Interaction logic for NetworkMap.xaml
/// </summary>
public partial class NetworkMap : UserControl, IItemSelectionView
{
    private bool _refreshPending;

    public NetworkMap()
    {
        InitializeComponent();

        ViewModel.View = this;
    }

    public NetworkMapViewModel ViewModel => (NetworkMapViewModel)DataContext;

    private void Nn_OnNodeMouseDoubleClick(object sender, NetworkNodeClickEventArgs e)
    {
        ViewModel.LoadAsync(e.NodeControl.Node.Data as RelationMap.GeneralNodeDto);
    }

    private void NetworkMap_OnSizeChanged(object sender, SizeChangedEventArgs e)
    {
        // While a rearrange is pending, later size changes are dropped, so a burst of resizes
        // leads to one UpdateNodeArrangement after the 300 ms wait, and then the flag is cleared.
        if (_refreshPending) return;

        _refreshPending = true;

        AsyncHelper.RunAsync(
            () =>
            {
                Thread.Sleep(300);
            },
            () =>
            {
                NetNode.UpdateNodeArrangement();
                _refreshPending = false;
            }
        );
    }

    private void NetNode_OnSelectedNodesCollectionChanged(object sender, NetworkNodeSelectionEventArgs e)
    {
        ViewModel.SelectedNode = e.CurrentSelectedNodes.Select(n => (RelationMap.GeneralNodeDto)n.Data).FirstOrDefault();
    }

    public void SetSelectedItem(object? item)
    {
        NetNode.SelectedNodes.Clear();

        if (item == null) return;

        var node = NetNode.Nodes.FirstOrDefault(n => n.Data.Equals(item));

        if (node != null)
        {
            NetNode.SelectedNodes.Add(node);
        }
    }
}
