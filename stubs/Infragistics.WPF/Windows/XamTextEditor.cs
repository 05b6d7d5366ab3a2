// Stand-in for Infragistics for WPF (Infragistics.Windows.Editors.XamTextEditor): a text box whose
// Value is its text.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Windows.Editors;

public class XamTextEditor : TextBox
{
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
