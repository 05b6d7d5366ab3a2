// Stand-in for Infragistics for WPF (Infragistics.Controls.Editors.XamComboEditor): a combo box that
// wraps each item of its source in a ComboEditorItem and, with AllowMultipleSelection, keeps a set
// of checked items (SelectedItems) that picking an item in the drop-down toggles.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Infragistics.Controls.Editors;

public class XamComboEditor : ComboBox
{
    public static readonly DependencyProperty AllowMultipleSelectionProperty =
        DependencyProperty.Register(nameof(AllowMultipleSelection), typeof(bool), typeof(XamComboEditor), new PropertyMetadata(false));

    public static readonly DependencyProperty CheckBoxVisibilityProperty =
        DependencyProperty.Register(nameof(CheckBoxVisibility), typeof(Visibility), typeof(XamComboEditor), new PropertyMetadata(Visibility.Collapsed));

    /// <summary>
    /// Registered under the same name as the combo box's own selection event, so XAML that attaches
    /// SelectionChanged finds this one first.
    /// </summary>
    public static readonly RoutedEvent SelectionChangedEvent =
        EventManager.RegisterRoutedEvent(nameof(SelectionChanged), RoutingStrategy.Bubble,
            typeof(EventHandler<SelectionChangedEventArgs>), typeof(XamComboEditor));

    private bool _updating;

    public XamComboEditor()
    {
        ((INotifyCollectionChanged)base.Items).CollectionChanged += (_, _) => RebuildItems();
    }

    /// <summary>Raised when the set of selected items changes.</summary>
    public new event EventHandler<SelectionChangedEventArgs> SelectionChanged
    {
        add => AddHandler(SelectionChangedEvent, value);
        remove => RemoveHandler(SelectionChangedEvent, value);
    }

    public bool AllowMultipleSelection
    {
        get => (bool)GetValue(AllowMultipleSelectionProperty);
        set => SetValue(AllowMultipleSelectionProperty, value);
    }

    public Visibility CheckBoxVisibility
    {
        get => (Visibility)GetValue(CheckBoxVisibilityProperty);
        set => SetValue(CheckBoxVisibilityProperty, value);
    }

    /// <summary>One ComboEditorItem for each item of the source, in order.</summary>
    public new ObservableCollection<ComboEditorItem> Items { get; } = new();

    /// <summary>The data of the selected items, in the order they were selected.</summary>
    public ObservableCollection<object> SelectedItems { get; } = new();

    protected override DependencyObject GetContainerForItemOverride() => new ComboEditorItemControl();

    protected override bool IsItemItsOwnContainerOverride(object item) => item is ComboEditorItemControl;

    protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
    {
        base.PrepareContainerForItemOverride(element, item);
        if (element is ComboEditorItemControl control)
        {
            control.Owner = this;
            control.Item = Items.FirstOrDefault(i => Equals(i.Data, item));
        }
    }

    protected override void OnSelectionChanged(System.Windows.Controls.SelectionChangedEventArgs e)
    {
        base.OnSelectionChanged(e);
        if (_updating)
        {
            return;
        }

        if (AllowMultipleSelection)
        {
            // A pick in the drop-down toggles that item; the combo's own single selection is
            // cleared again so the same item can be picked twice.
            if (e.AddedItems.Count > 0)
            {
                var item = Items.FirstOrDefault(i => Equals(i.Data, e.AddedItems[0]));
                _updating = true;
                SelectedIndex = -1;
                _updating = false;
                if (item != null)
                {
                    item.IsSelected = !item.IsSelected;
                }
            }

            return;
        }

        foreach (var item in Items)
        {
            item.SetSelected(Equals(item.Data, SelectedItem));
        }

        SyncSelectedItems();
    }

    internal void OnItemSelectionChanged(ComboEditorItem item)
    {
        if (_updating)
        {
            return;
        }

        if (!AllowMultipleSelection && item.IsSelected)
        {
            foreach (var other in Items.Where(i => i != item))
            {
                other.SetSelected(false);
            }

            _updating = true;
            SelectedItem = item.Data;
            _updating = false;
        }

        SyncSelectedItems();
    }

    private void SyncSelectedItems()
    {
        var selected = Items.Where(i => i.IsSelected).Select(i => i.Data).ToList();
        var removed = SelectedItems.Where(d => !selected.Contains(d)).ToList();
        var added = selected.Where(d => !SelectedItems.Contains(d)).ToList();
        if (removed.Count == 0 && added.Count == 0)
        {
            return;
        }

        foreach (var data in removed)
        {
            SelectedItems.Remove(data);
        }

        foreach (var data in added)
        {
            SelectedItems.Add(data);
        }

        RaiseEvent(new SelectionChangedEventArgs(SelectionChangedEvent, added));
    }

    private void RebuildItems()
    {
        var selected = SelectedItems.ToList();
        Items.Clear();
        foreach (var data in base.Items)
        {
            var item = new ComboEditorItem(this, data);
            item.SetSelected(selected.Contains(data));
            Items.Add(item);
        }

        SyncSelectedItems();
    }
}

/// <summary>An item of a XamComboEditor: the source object and whether it is selected.</summary>
public class ComboEditorItem : INotifyPropertyChanged
{
    private readonly XamComboEditor _owner;
    private bool _isSelected;

    internal ComboEditorItem(XamComboEditor owner, object data)
    {
        _owner = owner;
        Data = data;
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    public object Data { get; }

    public bool IsSelected
    {
        get => _isSelected;
        set
        {
            if (SetSelected(value))
            {
                _owner.OnItemSelectionChanged(this);
            }
        }
    }

    internal bool SetSelected(bool value)
    {
        if (_isSelected == value)
        {
            return false;
        }

        _isSelected = value;
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected)));
        return true;
    }
}

/// <summary>
/// The drop-down element of an item: a check box named SelectedCheckbox, shown as the owner's
/// CheckBoxVisibility says and bound to the item's IsSelected, beside the item's content.
/// </summary>
public class ComboEditorItemControl : ComboBoxItem
{
    private ComboEditorItem? _item;

    public ComboEditorItemControl()
    {
        var panel = new FrameworkElementFactory(typeof(DockPanel));
        var check = new FrameworkElementFactory(typeof(CheckBox), "SelectedCheckbox");
        check.SetBinding(CheckBox.IsCheckedProperty, new Binding("Item.IsSelected") { RelativeSource = RelativeSource.TemplatedParent, Mode = BindingMode.TwoWay });
        check.SetBinding(VisibilityProperty, new Binding("Owner.CheckBoxVisibility") { RelativeSource = RelativeSource.TemplatedParent });
        panel.AppendChild(check);
        var content = new FrameworkElementFactory(typeof(ContentPresenter));
        panel.AppendChild(content);
        Template = new ControlTemplate(typeof(ComboEditorItemControl)) { VisualTree = panel };
    }

    public XamComboEditor? Owner { get; internal set; }

    public ComboEditorItem? Item
    {
        get => _item;
        internal set => _item = value;
    }
}

public class SelectionChangedEventArgs : RoutedEventArgs
{
    public SelectionChangedEventArgs(RoutedEvent routedEvent, IList addedItems) : base(routedEvent)
    {
        AddedItems = addedItems;
    }

    public IList AddedItems { get; }
}
