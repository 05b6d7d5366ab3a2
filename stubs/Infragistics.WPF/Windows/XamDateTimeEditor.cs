// Stand-in for Infragistics for WPF (Infragistics.Windows.Editors.XamDateTimeEditor): a date picker
// whose Value is the picked date (null when none), with the edit mask and drop-down style it is
// given.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Windows.Editors;

public enum DateEditModeStyle
{
    Default,
    DropDown,
}

public class XamDateTimeEditor : DatePicker
{
    public static readonly DependencyProperty ValueProperty =
        DependencyProperty.Register(nameof(Value), typeof(object), typeof(XamDateTimeEditor),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

    public object? Value
    {
        get => GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    /// <summary>Edit mask, e.g. "{date}" for the date part only.</summary>
    public string? Mask { get; set; }

    public DateEditModeStyle EditModeStyle { get; set; }

    private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var editor = (XamDateTimeEditor)d;
        var date = e.NewValue switch
        {
            DateTime dt => dt,
            DateTimeOffset dto => dto.DateTime,
            string s when DateTime.TryParse(s, out var parsed) => parsed,
            _ => (DateTime?)null,
        };
        if (editor.SelectedDate != date)
        {
            editor.SelectedDate = date;
        }
    }

    protected override void OnSelectedDateChanged(SelectionChangedEventArgs e)
    {
        base.OnSelectedDateChanged(e);
        var current = Value is DateTime dt ? dt : (DateTime?)null;
        if (current != SelectedDate)
        {
            Value = SelectedDate;
        }
    }
}
