using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace welvolor.dalnetix.Client.Win.Base.Controls
{
    /// <summary>
    /// Table layout panel that paints double-buffered and can stop redrawing while many cells are changed
    /// (SuspendDrawing/ResumeDrawing pairs nest).
    /// </summary>
    public class ImprovedTableLayoutPanelCTRL : TableLayoutPanel
    {
        private const int WM_SETREDRAW = 0x000B;

        private int _drawingSuspendCount;

        public ImprovedTableLayoutPanelCTRL()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer
                     | ControlStyles.AllPaintingInWmPaint
                     | ControlStyles.ResizeRedraw, true);
            UpdateStyles();
        }

        public ImprovedTableLayoutPanelCTRL(IContainer container) : this()
        {
            container?.Add(this);
        }

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>Stops painting of the panel and its children until the matching <see cref="ResumeDrawing"/>.</summary>
        public void SuspendDrawing()
        {
            if (_drawingSuspendCount++ == 0 && IsHandleCreated)
            {
                SendMessage(Handle, WM_SETREDRAW, IntPtr.Zero, IntPtr.Zero);
            }
        }

        /// <summary>Resumes painting when the outermost suspension ends and repaints the whole panel.</summary>
        public void ResumeDrawing()
        {
            if (_drawingSuspendCount == 0)
            {
                return;
            }

            if (--_drawingSuspendCount == 0 && IsHandleCreated)
            {
                SendMessage(Handle, WM_SETREDRAW, new IntPtr(1), IntPtr.Zero);
                Refresh();
            }
        }
    }
}
