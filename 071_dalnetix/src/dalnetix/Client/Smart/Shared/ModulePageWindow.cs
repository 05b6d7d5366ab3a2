using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Interop;

namespace dalnetix.Client.Smart.Shared;

/// <summary>
/// The modal window a ModulePageModule shows its view in: owned by the given native window, it asks
/// CanClose (with the dialog result it is closing with) before it closes, and Close(result) closes it
/// with that result.
/// </summary>
public class ModulePageWindow : Window
{
    public ModulePageWindow(FrameworkElement view, IntPtr ownerHandle)
    {
        Content = view;
        ShowInTaskbar = false;
        WindowStartupLocation = ownerHandle == IntPtr.Zero ? WindowStartupLocation.CenterScreen : WindowStartupLocation.CenterOwner;
        if (ownerHandle != IntPtr.Zero)
            new WindowInteropHelper(this).Owner = ownerHandle;
    }

    /// <summary>Asked with the closing result (true for OK, otherwise false or null); false keeps the window open.</summary>
    public Func<bool?, bool>? CanClose { get; set; }

    /// <summary>Closes the window with the result: OK when true, Cancel otherwise.</summary>
    public void Close(bool result)
    {
        DialogResult = result;
    }

    protected override void OnClosing(CancelEventArgs e)
    {
        if (CanClose != null && !CanClose(DialogResult))
            e.Cancel = true;

        base.OnClosing(e);
    }
}
