using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace TelsaVio.Client.Win.Base.Services
{
    /// <summary>
    /// Centers a WPF window on the native (Windows Forms) window set as its interop owner, which
    /// WindowStartupLocation.CenterOwner cannot do because the owner is not a WPF window.
    /// </summary>
    public static class WpfWindowCentering
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetWindowRect(IntPtr hWnd, out RECT rect);

        /// <summary>
        /// Without an interop owner (or when its bounds cannot be read) the window is centered on the
        /// screen. A window whose size comes from its content is placed once it has been laid out.
        /// </summary>
        public static void CenterOnInteropOwner(Window window)
        {
            var owner = new WindowInteropHelper(window).Owner;
            if (owner == IntPtr.Zero || !GetWindowRect(owner, out var rect))
            {
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                return;
            }

            window.WindowStartupLocation = WindowStartupLocation.Manual;
            if (!double.IsNaN(window.Width) && !double.IsNaN(window.Height))
            {
                Place(window, rect, window.Width, window.Height);
                return;
            }

            void OnLoaded(object sender, RoutedEventArgs e)
            {
                window.Loaded -= OnLoaded;
                Place(window, rect, window.ActualWidth, window.ActualHeight);
            }
            window.Loaded += OnLoaded;
        }

        /// <summary>
        /// The owner's bounds are in device pixels; the window is placed in device-independent units.
        /// </summary>
        private static void Place(Window window, RECT owner, double width, double height)
        {
            var dpi = VisualTreeHelper.GetDpi(window);
            var left = owner.Left / dpi.DpiScaleX;
            var top = owner.Top / dpi.DpiScaleY;
            var ownerWidth = (owner.Right - owner.Left) / dpi.DpiScaleX;
            var ownerHeight = (owner.Bottom - owner.Top) / dpi.DpiScaleY;
            window.Left = left + (ownerWidth - width) / 2;
            window.Top = top + Math.Max(0, (ownerHeight - height) / 2);
        }
    }
}
