// Stand-in for Infragistics for WPF (Infragistics.Windows.Editors.XamNumericEditor): a text box
// holding a number in Value; text that is not a number leaves Value null.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Windows.Editors;

public class XamNumericEditor : TextBox
{
    public static readonly DependencyProperty ValueProperty =
        DependencyProperty.Register(nameof(Value), typeof(object), typeof(XamNumericEditor),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

    private bool _syncing;

    public object? Value
    {
        get => GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var editor = (XamNumericEditor)d;
        if (editor._syncing)
        {
            return;
        }

        editor._syncing = true;
        editor.Text = e.NewValue is IFormattable f ? f.ToString(null, CultureInfo.CurrentCulture) : e.NewValue?.ToString() ?? string.Empty;
        editor._syncing = false;
    }

    protected override void OnTextChanged(TextChangedEventArgs e)
    {
        base.OnTextChanged(e);
        if (_syncing)
        {
            return;
        }

        _syncing = true;
        // Any text is accepted here and parsed as a decimal in the current culture, with text that
        // is not a number giving a null Value, whereas the Infragistics numeric editor restricts
        // typing through its mask.
        Value = decimal.TryParse(Text, NumberStyles.Number, CultureInfo.CurrentCulture, out var number) ? number : null;
        _syncing = false;
    }

    protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
    {
        base.OnGotKeyboardFocus(e);
        ValueEditor.RaiseEditMode(this, true);
    }

    protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
    {
        base.OnLostKeyboardFocus(e);
        ValueEditor.RaiseEditMode(this, false);
    }
}
