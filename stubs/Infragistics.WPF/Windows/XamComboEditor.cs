// Stand-in for Infragistics for WPF (Infragistics.Windows.Editors.XamComboEditor): a combo box whose
// Value is the value (ValuePath) of the selected item, raising SelectedItemChanged with the old and
// new item.
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Windows.Editors;

public enum SelectedItemPopupMode
{
    Default,
    Flat,
}

public enum PopupResizeMode
{
    Default,
    None,
}

public class XamComboEditor : ComboBox
{
    public static readonly RoutedEvent SelectedItemChangedEvent =
        EventManager.RegisterRoutedEvent(nameof(SelectedItemChanged), RoutingStrategy.Bubble,
            typeof(RoutedPropertyChangedEventHandler<object>), typeof(XamComboEditor));

    public static readonly DependencyProperty ValueProperty =
        DependencyProperty.Register(nameof(Value), typeof(object), typeof(XamComboEditor),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

    private bool _syncing;

    public event RoutedPropertyChangedEventHandler<object> SelectedItemChanged
    {
        add => AddHandler(SelectedItemChangedEvent, value);
        remove => RemoveHandler(SelectedItemChangedEvent, value);
    }

    public object? Value
    {
        get => GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    /// <summary>Path of the item property that gives Value.</summary>
    public string ValuePath
    {
        get => SelectedValuePath;
        set => SelectedValuePath = value;
    }

    public SelectedItemPopupMode SelectedItemPopupMode { get; set; }

    /// <summary>
    /// This stub stores this value but nothing reads it, whereas the library's combo editor uses it
    /// to decide how the drop-down can be resized.
    /// </summary>
    public PopupResizeMode DropDownResizeMode { get; set; }

    private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var editor = (XamComboEditor)d;
        if (editor._syncing)
        {
            return;
        }

        editor._syncing = true;
        if (string.IsNullOrEmpty(editor.SelectedValuePath))
        {
            editor.SelectedItem = e.NewValue;
        }
        else
        {
            editor.SelectedValue = e.NewValue;
        }
        editor._syncing = false;
    }

    protected override void OnSelectionChanged(SelectionChangedEventArgs e)
    {
        base.OnSelectionChanged(e);
        var oldItem = e.RemovedItems.Count > 0 ? e.RemovedItems[0] : null;

        if (!_syncing)
        {
            _syncing = true;
            Value = string.IsNullOrEmpty(SelectedValuePath) ? SelectedItem : SelectedValue;
            _syncing = false;
        }

        RaiseEvent(new RoutedPropertyChangedEventArgs<object>(oldItem!, SelectedItem!, SelectedItemChangedEvent));
    }
}
