// Stand-in for Infragistics for WPF (Infragistics.Controls.Maps.XamNetworkNode): a network diagram
// that keeps one node per item of its source, with node selection, node double-click and a
// re-arrangement that lays the nodes out again.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Controls.Maps;

public class NetworkNodeNode
{
    internal NetworkNodeNode(object data) => Data = data;

    public object Data { get; }
}

public class NetworkNodeNodeControl : ContentControl
{
    internal NetworkNodeNodeControl(NetworkNodeNode node)
    {
        Node = node;
        Content = node.Data;
    }

    public NetworkNodeNode Node { get; }
}

public class NetworkNodeClickEventArgs : EventArgs
{
    public NetworkNodeClickEventArgs(NetworkNodeNodeControl nodeControl) => NodeControl = nodeControl;

    public NetworkNodeNodeControl NodeControl { get; }
}

public class NetworkNodeSelectionEventArgs : EventArgs
{
    public NetworkNodeSelectionEventArgs(IList<NetworkNodeNode> currentSelectedNodes) => CurrentSelectedNodes = currentSelectedNodes;

    public IList<NetworkNodeNode> CurrentSelectedNodes { get; }
}

public class XamNetworkNode : Control
{
    public static readonly DependencyProperty ItemsSourceProperty =
        DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(XamNetworkNode),
            new PropertyMetadata(null, (d, _) => ((XamNetworkNode)d).BuildNodes()));

    /// <summary>
    /// In this stub the nodes only wrap in a panel, in item order, with no lines between them.
    /// Infragistics instead lays the nodes out as a network and draws the connections between them.
    /// </summary>
    private readonly WrapPanel _panel = new();

    public XamNetworkNode()
    {
        SelectedNodes.CollectionChanged += (_, _) =>
            SelectedNodesCollectionChanged?.Invoke(this, new NetworkNodeSelectionEventArgs(SelectedNodes.ToList()));
        AddVisualChild(_panel);
    }

    public event EventHandler<NetworkNodeClickEventArgs>? NodeMouseDoubleClick;
    public event EventHandler<NetworkNodeSelectionEventArgs>? SelectedNodesCollectionChanged;

    public IEnumerable? ItemsSource
    {
        get => (IEnumerable?)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    public ObservableCollection<NetworkNodeNode> Nodes { get; } = new();

    public ObservableCollection<NetworkNodeNode> SelectedNodes { get; } = new();

    /// <summary>Lays the node elements out again in the current size.</summary>
    public void UpdateNodeArrangement()
    {
        _panel.Children.Clear();
        foreach (var node in Nodes)
        {
            var control = new NetworkNodeNodeControl(node) { Margin = new Thickness(4) };
            control.MouseDoubleClick += (_, _) => NodeMouseDoubleClick?.Invoke(this, new NetworkNodeClickEventArgs(control));
            control.MouseLeftButtonUp += (_, _) =>
            {
                SelectedNodes.Clear();
                SelectedNodes.Add(node);
            };
            _panel.Children.Add(control);
        }

        InvalidateMeasure();
    }

    protected override int VisualChildrenCount => 1;

    protected override System.Windows.Media.Visual GetVisualChild(int index) => _panel;

    protected override Size MeasureOverride(Size constraint)
    {
        _panel.Measure(constraint);
        return _panel.DesiredSize;
    }

    protected override Size ArrangeOverride(Size arrangeBounds)
    {
        _panel.Arrange(new Rect(arrangeBounds));
        return arrangeBounds;
    }

    private void BuildNodes()
    {
        SelectedNodes.Clear();
        Nodes.Clear();
        foreach (var item in ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>())
        {
            Nodes.Add(new NetworkNodeNode(item));
        }

        UpdateNodeArrangement();
    }
}
