using System.Windows;
using System.Windows.Input;

namespace welvolor.dalnetix.Client.Win.App.Themes
{
    /// <summary>
    /// Base of the client's WPF dialog windows: styled with the "DialogWindowBaseStyle" resource of the
    /// application theme (a window may set its own style), centered over the window that opens it,
    /// and closed with Escape as a cancel.
    /// </summary>
    public class DialogWindowBase : Window
    {
        public const string StyleResourceKey = "DialogWindowBaseStyle";

        public DialogWindowBase()
        {
            SetResourceReference(StyleProperty, StyleResourceKey);
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ShowInTaskbar = false;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!e.Handled && e.Key == Key.Escape)
            {
                e.Handled = true;
                Close();
            }
        }
    }
}
