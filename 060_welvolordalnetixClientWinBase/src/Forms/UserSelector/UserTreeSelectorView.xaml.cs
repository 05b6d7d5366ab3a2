/*
 * Code-behind for a user picker made of a search box with a suggestion list above a tree of org
 * units and users. It turns keyboard and mouse input into the view model's pick and activate
 * commands, or into changes of its properties. It tracks whichever UserTreeSelectorViewModel is
 * the current DataContext and subscribes to its RevealRequested event. On that event it walks the
 * node's parent chain from the root down, creating virtualized tree containers as needed, then
 * selects the node and scrolls it into view.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Threading;
using dalnetix.Client.Presentation.Shared;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;

namespace welvolor.dalnetix.Client.Win.Base.Forms.UserSelector;

public partial class UserTreeSelectorView : UserControl
{
    /// <summary>
    /// The view model last seen as DataContext; it is kept so its event can be unsubscribed later,
    /// and it is null whenever DataContext is not a UserTreeSelectorViewModel.
    /// </summary>
    UserTreeSelectorViewModel _vm;

    public UserTreeSelectorView()
    {
        InitializeComponent();
        DataContextChanged += View_DataContextChanged;
    }

    public void FocusSearch()
    {
        txtSearch.Focus();
        Keyboard.Focus(txtSearch);
    }

    void View_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // Detach from the previous view model first, or a replaced view model would keep driving
        // Reveal on this view.
        if (_vm != null)
            _vm.RevealRequested -= Vm_RevealRequested;

        _vm = DataContext as UserTreeSelectorViewModel;
        if (_vm != null)
            _vm.RevealRequested += Vm_RevealRequested;
    }

    void Search_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        if (_vm == null || !_vm.IsSuggestionsOpen)
            return;

        switch (e.Key)
        {
            case Key.Enter:
                // Focus is still in the search box, so Enter picks the first suggestion rather
                // than a selected one.
                if (lstSuggestions.Items.Count > 0)
                {
                    _vm.PickSuggestionCommand.Fire((UserTreeNode)lstSuggestions.Items[0]);
                    e.Handled = true;
                }
                break;
            case Key.Escape:
                _vm.IsSuggestionsOpen = false;
                e.Handled = true;
                break;
            case Key.Down:
                if (lstSuggestions.Items.Count > 0)
                {
                    // Down moves focus onto the first item so later arrow keys navigate inside the
                    // list.
                    lstSuggestions.SelectedIndex = 0;
                    FocusSelectedSuggestion();
                    e.Handled = true;
                }
                break;
        }
    }

    void Suggestions_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        switch (e.Key)
        {
            case Key.Enter:
                if (lstSuggestions.SelectedItem is UserTreeNode node)
                {
                    _vm.PickSuggestionCommand.Fire(node);
                    e.Handled = true;
                }
                break;
            // Up on the first item shares this branch with Escape: Up leaves IsSuggestionsOpen
            // true and returns to the search box, while Escape closes the list.
            case Key.Up when lstSuggestions.SelectedIndex == 0:
            case Key.Escape:
                _vm.IsSuggestionsOpen = e.Key != Key.Escape;
                FocusSearch();
                e.Handled = true;
                break;
        }
    }

    void Suggestions_MouseUp(object sender, MouseButtonEventArgs e)
    {
        // The click source may be an element deep inside the item template, so climb to its
        // ListBoxItem; a click on empty list space finds none and does nothing.
        var item = FindAncestor<ListBoxItem>(e.OriginalSource as DependencyObject);
        if (item?.DataContext is UserTreeNode node)
            _vm.PickSuggestionCommand.Fire(node);
    }

    void FocusSelectedSuggestion()
    {
        // Forces container generation so ContainerFromIndex can find the item right after
        // SelectedIndex changed.
        lstSuggestions.UpdateLayout();
        if (lstSuggestions.ItemContainerGenerator.ContainerFromIndex(lstSuggestions.SelectedIndex) is ListBoxItem item)
            item.Focus();
    }

    void Tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
        // In single mode only user nodes become SelectedNode; selecting an org unit leaves it
        // unchanged.
        if (_vm is { IsMultiple: false } && e.NewValue is UserTreeNode n && n.IsUser)
            _vm.SelectedNode = n;
    }

    void Tree_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        if (_vm == null || tree.SelectedItem is not UserTreeNode node)
            return;

        switch (e.Key)
        {
            case Key.Enter when !_vm.IsMultiple && node.IsUser:
                _vm.ActivateCommand.Fire(node);
                e.Handled = true;
                break;
            case Key.Space when _vm.IsMultiple:
                // A null or false state becomes true and true becomes false, so an indeterminate
                // box is checked on the first press.
                node.IsChecked = node.IsChecked != true;
                e.Handled = true;
                break;
        }
    }

    void Tree_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        var source = e.OriginalSource as DependencyObject;
        // Presses on any button in the row, such as the check box, are left to that button.
        if (FindAncestor<ButtonBase>(source) != null) return; //复选框

        if (FindAncestor<TreeViewItem>(source)?.DataContext is not UserTreeNode node)
            return;

        if (node.IsOrgUnit)
        {
            // A single click toggles the org unit; the second press of a double click is swallowed
            // so the tree's own double-click handling does not toggle it again.
            if (e.ClickCount == 1) //点节点任何位置折叠/展开
                node.IsExpanded = !node.IsExpanded;
            else
                e.Handled = true;
        }
        else
        {
            if (e.ClickCount == 2)
            {
                _vm?.ActivateCommand.Fire(node);
                e.Handled = true;
            }
        }
    }

    void Vm_RevealRequested(object sender, UserTreeNode node)
    {
        // Background priority lets higher-priority work such as layout run first, so the tree can
        // reflect recent changes before containers are looked up.
        Dispatcher.BeginInvoke(new Action(() => Reveal(node)),
            DispatcherPriority.Background);
    }

    void Reveal(UserTreeNode node)
    {
        // The chain runs from the node up to its root, so pops come out root-first: for root A,
        // child B and node C it pushes C, B, A and pops A, B, C.
        var chain = new Stack<UserTreeNode>();
        for (var x = node; x != null; x = x.Parent)
            chain.Push(x);

        ItemsControl parent = tree;
        TreeViewItem container = null;
        while (chain.Count > 0)
        {
            container = GetContainer(parent, chain.Pop());
            // If any level cannot produce a container, give up without selecting anything.
            if (container == null) return;
            parent = container;
        }

        container.IsSelected = true;
        container.BringIntoView();
    }

    static TreeViewItem GetContainer(ItemsControl parent, object item)
    {
        if (parent.ItemContainerGenerator.ContainerFromItem(item) is TreeViewItem r)
            return r;

        // A level that was never expanded or laid out may have no ItemsPresenter yet; applying
        // templates and running layout builds it.
        parent.ApplyTemplate();
        parent.UpdateLayout();

        var presenter = FindDescendant<ItemsPresenter>(parent);
        if (presenter == null) return null;
        presenter.ApplyTemplate();

        var index = parent.Items.IndexOf(item);
        // Under virtualization an off-screen item has no container, so the panel is scrolled to
        // its index and layout runs again; without a VirtualizingStackPanel the second lookup
        // below is the only attempt.
        if (index >= 0
            && VisualTreeHelper.GetChildrenCount(presenter) > 0
            && VisualTreeHelper.GetChild(presenter, 0) is VirtualizingStackPanel vsp)
        {
            vsp.BringIndexIntoViewPublic(index);
            parent.UpdateLayout();
        }

        return parent.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
    }

    static T FindAncestor<T>(DependencyObject d) where T : DependencyObject
    {
        // Elements that are neither Visual nor Visual3D, such as text content inside a template,
        // are outside the visual tree and are climbed by logical parent; d itself is returned if
        // it is already a T, and null if no ancestor is.
        while (d != null && d is not T)
        {
            d = d is Visual or Visual3D
                ? VisualTreeHelper.GetParent(d)
                : LogicalTreeHelper.GetParent(d);
        }

        return d as T;
    }

    static T FindDescendant<T>(DependencyObject root) where T : DependencyObject
    {
        // Breadth-first, so the shallowest match wins; the root itself is never tested.
        var queue = new Queue<DependencyObject>();
        queue.Enqueue(root);
        while (queue.Count > 0)
        {
            var visual = queue.Dequeue();
            var count = VisualTreeHelper.GetChildrenCount(visual);
            for (var i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(visual, i);
                if (child is T match) return match;
                queue.Enqueue(child);
            }
        }

        return null;
    }
}

//缩进列
public sealed class DepthToIndentConverter : IValueConverter
{
    /// <summary>
    /// Indent per depth level: depth 3 gives a left margin of 48, and any value that is not an int
    /// gives 0.
    /// </summary>
    public double Step { get; set; } = 16;

    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        => new Thickness(value is int depth ? depth * Step : 0, 0, 0, 0);

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        => throw new NotSupportedException();
}
