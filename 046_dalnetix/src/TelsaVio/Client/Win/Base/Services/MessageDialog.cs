#if WINDOWS

using System.Windows.Forms;

namespace TelsaVio.Client.Win.Base.Services;

/// <summary>
/// Message boxes for the layers below the screens. The start-up sets <see cref="Handler"/> to the
/// application's styled message box; until then the plain Windows Forms message box is shown.
/// </summary>
public static class MessageDialog
{
    /// <summary>
    /// Shows a message over an owner (null for the active window) and returns the user's choice.
    /// </summary>
    public static Func<IWin32Window, string, string, MessageBoxButtons, MessageBoxIcon, MessageBoxDefaultButton, DialogResult> Handler { get; set; }

    public static DialogResult Show(string text) =>
        Show(null, text, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);

    public static DialogResult Show(string text, string caption) =>
        Show(null, text, caption, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);

    public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) =>
        Show(null, text, caption, buttons, icon, MessageBoxDefaultButton.Button1);

    public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon,
        MessageBoxDefaultButton defaultButton) =>
        Show(null, text, caption, buttons, icon, defaultButton);

    public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons,
        MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
    {
        var handler = Handler;
        if (handler != null)
            return handler(owner, text, caption, buttons, icon, defaultButton);
        return owner == null
            ? MessageBox.Show(text, caption, buttons, icon, defaultButton)
            : MessageBox.Show(owner, text, caption, buttons, icon, defaultButton);
    }
}

#endif
