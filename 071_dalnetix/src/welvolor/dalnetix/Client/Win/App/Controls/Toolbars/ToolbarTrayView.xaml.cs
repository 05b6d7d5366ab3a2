/*
 * Keeps a WPF ToolBarTray in step with the Groups collection by building one ToolBar per group.
 * Each toolbar's band position, visibility and tooltip are bound to its group. Band and band-index
 * changes made while the left mouse button is down are remembered, then reported once through
 * LayoutChangedByUser when the button is released. The toolbars context menu also raises
 * LayoutChangedByUser when the user hides or shows a group. Item clicks are passed on to the
 * ToolbarItem behind the clicked element.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace welvolor.dalnetix.Client.Win.App.Controls.Toolbars;

public partial class ToolbarTrayView
{
    /// <summary>
    /// Toolbars enter or leave the tray only through changes to this collection, handled in
    /// Groups_CollectionChanged.
    /// </summary>
    public ObservableCollection<ToolbarGroup> Groups { get; } = new();
    public event EventHandler? LayoutChangedByUser;

    private readonly System.ComponentModel.DependencyPropertyDescriptor _bandDescriptor =
        System.ComponentModel.DependencyPropertyDescriptor.FromProperty(ToolBar.BandProperty, typeof(ToolBar));

    private readonly System.ComponentModel.DependencyPropertyDescriptor _bandIndexDescriptor =
        System.ComponentModel.DependencyPropertyDescriptor.FromProperty(ToolBar.BandIndexProperty, typeof(ToolBar));

    /// <summary>
    /// Set during a drag and cleared on the next left-button release, so a drag that changes both
    /// band and index raises a single notification.
    /// </summary>
    private bool _movedByUser;

    public ToolbarTrayView()
    {
        InitializeComponent();
        welvolor.dalnetix.Shared.WpfStyleHelper.ApplyColorTheme(this, "/dalnetix.Client.Win.Wpf;component/Themes/AppTheme", true);
        Groups.CollectionChanged += Groups_CollectionChanged;
    }

    private void Groups_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        // Each toolbar is found by its DataContext. Its value-changed handlers are detached before
        // it is removed, because the property descriptors keep a reference to every handler
        // registered with AddValueChanged.
        if (e.OldItems != null)
            foreach (ToolbarGroup group in e.OldItems)
            {
                ToolBar? toolBar = Tray.ToolBars.FirstOrDefault(t => t.DataContext == group);
                if (toolBar == null) continue;
                _bandDescriptor.RemoveValueChanged(toolBar, ToolBar_Moved);
                _bandIndexDescriptor.RemoveValueChanged(toolBar, ToolBar_Moved);
                Tray.ToolBars.Remove(toolBar);
            }
        if (e.NewItems != null)
            foreach (ToolbarGroup group in e.NewItems)
                Tray.ToolBars.Add(CreateToolBar(group));
    }

    private ToolBar CreateToolBar(ToolbarGroup group)
    {
        var bar = new ToolBar
        {
            DataContext = group,
            ItemsSource = group.Items,
            Style = (Style)FindResource("Tb.ToolBar"),
        };
        // Two-way, so a user drag writes the new band and index back into the group, and a change
        // on the group moves the toolbar.
        bar.SetBinding(ToolBar.BandProperty, new Binding("Band") { Mode = BindingMode.TwoWay });
        bar.SetBinding(ToolBar.BandIndexProperty, new Binding("BandIndex") { Mode = BindingMode.TwoWay });
        bar.SetBinding(UIElement.VisibilityProperty, new Binding("IsShown") { Converter = new BooleanToVisibilityConverter() });
        bar.SetBinding(ToolTipProperty, new Binding("Caption"));
        _bandDescriptor.AddValueChanged(bar, ToolBar_Moved);
        _bandIndexDescriptor.AddValueChanged(bar, ToolBar_Moved);
        return bar;
    }

    /// <summary>
    /// Position changes made while the button is up are not counted as user moves, for example
    /// those pushed from the group through the binding.
    /// </summary>
    private void ToolBar_Moved(object? sender, EventArgs e)
    {
        // Drag starts while the mouse is down; the position settles (and is reported) on release.
        if (Mouse.LeftButton == MouseButtonState.Pressed)
            _movedByUser = true;
    }

    protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
    {
        base.OnPreviewMouseLeftButtonUp(e);
        if (!_movedByUser) return;
        _movedByUser = false;
        LayoutChangedByUser?.Invoke(this, EventArgs.Empty);
    }

    private void Item_Click(object sender, RoutedEventArgs e)
    {
        if ((sender as FrameworkElement)?.DataContext is ToolbarItem item)
            item.PerformClick();
    }

    private void ToolbarsMenu_Opened(object sender, RoutedEventArgs e)
    {
        // The menu is rebuilt on every opening, so captions and check marks always reflect the
        // groups' current state.
        ToolbarsMenu.Items.Clear();
        // A group with no visible items is of no use to the user, so it is not offered here.
        foreach (ToolbarGroup group in Groups.Where(g => g.IsVisible && g.Items.Any(i => i.IsVisible)))
        {
            var menuItem = new MenuItem { Header = group.Caption, IsCheckable = true, IsChecked = group.IsShown };
            menuItem.Click += (_, _) =>
            {
                // Groups.Count counts every shown group, including those left out of this menu.
                // For example, with groups A shown and B hidden, unchecking A is undone and
                // nothing is raised.
                if (group.IsShown && Groups.Count(g => g.IsShown) == 1)
                {
                    // Keep the last remaining toolbar, to ensure the user is able to get it back.
                    menuItem.IsChecked = true;
                    return;
                }
                // The user's choice is flipped on the group; the toolbar's visibility follows
                // through its binding to IsShown.
                group.IsHiddenByUser = !group.IsHiddenByUser;
                LayoutChangedByUser?.Invoke(this, EventArgs.Empty);
            };
            ToolbarsMenu.Items.Add(menuItem);
        }
    }
}
