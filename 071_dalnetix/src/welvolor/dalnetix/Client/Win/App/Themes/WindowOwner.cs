using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace welvolor.dalnetix.Client.Win.App.Themes
{
    /// <summary>
    /// Finds the native window that should own a WPF dialog opened from Windows Forms: the top-level window
    /// behind the given owner, so a child control passed as owner does not become the owner itself.
    /// </summary>
    public static class WindowOwner
    {
        private const uint GA_ROOT = 2;

        [DllImport("user32.dll")]
        private static extern IntPtr GetAncestor(IntPtr hwnd, uint gaFlags);

        /// <summary>
        /// The handle of the top-level window of <paramref name="owner"/>; zero when there is no owner
        /// (the dialog then has no owner window).
        /// </summary>
        public static IntPtr TopLevelHandle(IWin32Window owner)
        {
            if (owner == null)
            {
                return IntPtr.Zero;
            }

            if (owner is Control control)
            {
                var topLevel = control.TopLevelControl ?? control;
                return topLevel.IsHandleCreated || !topLevel.IsDisposed ? topLevel.Handle : IntPtr.Zero;
            }

            var handle = owner.Handle;
            if (handle == IntPtr.Zero)
            {
                return IntPtr.Zero;
            }

            var root = GetAncestor(handle, GA_ROOT);
            return root != IntPtr.Zero ? root : handle;
        }
    }
}
