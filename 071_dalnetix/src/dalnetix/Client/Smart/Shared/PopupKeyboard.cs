using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;

namespace dalnetix.Client.Smart.Shared;

/// <summary>
/// Keyboard input for WPF popups of module pages hosted in Windows Forms: such a popup's window
/// is not activated by the host, so it gets no keys until its window is given the focus.
/// Activate moves the keyboard into an opened popup; Restore gives it back to the element the
/// popup belongs to once it closes.
/// </summary>
public static class PopupKeyboard
{
    [DllImport("user32.dll")]
    private static extern IntPtr SetFocus(IntPtr hWnd);

    /// <summary>
    /// Focuses the popup's window and its first focusable element once the popup is shown.
    /// </summary>
    public static void Activate(Popup popup)
    {
        if (popup == null)
            return;
        // The popup window exists only after the layout pass that opens it.
        popup.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
        {
            if (!popup.IsOpen || popup.Child == null)
                return;
            if (PresentationSource.FromVisual(popup.Child) is HwndSource source)
                SetFocus(source.Handle);
            popup.Child.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
        }));
    }

    /// <summary>
    /// Gives the keyboard back to the window of the element (the host of the page) and focuses
    /// the element.
    /// </summary>
    public static void Restore(UIElement element)
    {
        if (element == null)
            return;
        if (PresentationSource.FromVisual(element) is HwndSource source)
            SetFocus(source.Handle);
        element.Focus();
    }
}
