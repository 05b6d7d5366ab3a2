/*
 * replaces a WinForms parent's header and body with a themed WPF view. Both are removed from the
 * parent, the body is docked to fill and handed to the frame, and the view is wrapped in a filling
 * ElementHost that is brought to the front
 */
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using welvolor.dalnetix.Client.Win.Base.Shared;
using welvolor.dalnetix.Shared;

namespace dalnetix.Client.Smart.Shared;

public static class ModuleFrameHost
{
    public static void Host(Control parent, Control header, Control body, FrameworkElement view, ModulePageFrame frame)
    {
        parent.Controls.Remove(header);
        parent.Controls.Remove(body);
        body.Dock = DockStyle.Fill;
        frame.Body = body;
        WpfStyleHelper.ApplyColorTheme(view, "/dalnetix.Client.Win.Wpf;component/Themes/AppTheme", false);
        var host = new ElementHost { Dock = DockStyle.Fill, Child = view };
        parent.Controls.Add(host);
        host.BringToFront();
    }
}
