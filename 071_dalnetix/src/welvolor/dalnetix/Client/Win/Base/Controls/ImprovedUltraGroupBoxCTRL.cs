using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Infragistics.Win.Misc;

namespace welvolor.dalnetix.Client.Win.Base.Controls
{
    /// <summary>
    /// Group box that paints double-buffered and can stop layout and redrawing while its content is
    /// built (BeginUpdate/EndUpdate pairs nest).
    /// </summary>
    public class ImprovedUltraGroupBoxCTRL : UltraGroupBox
    {
        private const int WM_SETREDRAW = 0x000B;

        private int _updateCount;

        public ImprovedUltraGroupBoxCTRL()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer
                     | ControlStyles.AllPaintingInWmPaint
                     | ControlStyles.ResizeRedraw, true);
            UpdateStyles();
        }

        public ImprovedUltraGroupBoxCTRL(IContainer container) : this()
        {
            container?.Add(this);
        }

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>True between the outermost BeginUpdate and its EndUpdate.</summary>
        [Browsable(false)]
        public bool IsUpdating => _updateCount > 0;

        /// <summary>Stops layout and painting of the box and its children until the matching <see cref="EndUpdate"/>.</summary>
        public void BeginUpdate()
        {
            if (_updateCount++ == 0)
            {
                SuspendLayout();
                if (IsHandleCreated)
                {
                    SendMessage(Handle, WM_SETREDRAW, IntPtr.Zero, IntPtr.Zero);
                }
            }
        }

        /// <summary>
        /// Ends one BeginUpdate. When the outermost one ends, layout and painting resume; with
        /// <paramref name="invalidate"/> the box and its children are repainted at once.
        /// </summary>
        public void EndUpdate(bool invalidate)
        {
            if (_updateCount == 0)
            {
                return;
            }

            if (--_updateCount == 0)
            {
                if (IsHandleCreated)
                {
                    SendMessage(Handle, WM_SETREDRAW, new IntPtr(1), IntPtr.Zero);
                }
                ResumeLayout(true);
                if (invalidate)
                {
                    Invalidate(true);
                    Update();
                }
            }
        }

        /// <summary>Ends one BeginUpdate and repaints.</summary>
        public void EndUpdate()
        {
            EndUpdate(true);
        }
    }
}
