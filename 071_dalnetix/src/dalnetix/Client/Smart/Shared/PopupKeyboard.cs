using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;

namespace dalnetix.Client.Smart.Shared;

/// <summary>
/// Gives the keyboard to a WPF popup whose owner is hosted in Windows Forms (the popup's own window
/// does not get focus there by itself), and gives it back when the popup closes.
/// </summary>
public static class PopupKeyboard
{
    private static IntPtr _previousFocus;

    /// <summary>
    /// Remembers the window that has the keyboard and moves it to the open popup's window, focusing
    /// its first element.
    /// </summary>
    public static void Activate(Popup popup)
    {
        if (popup?.Child == null)
        {
            return;
        }

        _previousFocus = GetFocus();
        if (PresentationSource.FromVisual(popup.Child) is HwndSource source)
        {
            SetFocus(source.Handle);
        }

        popup.Child.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
    }

    /// <summary>Gives the keyboard back to the window that had it, else to the element.</summary>
    public static void Restore(UIElement element)
    {
        if (_previousFocus != IntPtr.Zero)
        {
            SetFocus(_previousFocus);
            _previousFocus = IntPtr.Zero;
        }
        else
        {
            element?.Focus();
        }
    }

    [DllImport("user32.dll")]
    private static extern IntPtr GetFocus();

    [DllImport("user32.dll")]
    private static extern IntPtr SetFocus(IntPtr hWnd);
}
