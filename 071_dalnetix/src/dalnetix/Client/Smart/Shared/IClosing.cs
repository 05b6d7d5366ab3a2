using System.ComponentModel;

namespace dalnetix.Client.Smart.Shared;

/// <summary>
/// A view that has a say when its host (a Windows Forms form or a WPF window) closes: it may
/// cancel the closing, e.g. to keep unsaved changes.
/// </summary>
public interface IClosing
{
    void OnClosing(object sender, CancelEventArgs e);
}
