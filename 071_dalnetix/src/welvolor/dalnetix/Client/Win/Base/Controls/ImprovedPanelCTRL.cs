using System.ComponentModel;
using System.Windows.Forms;

namespace welvolor.dalnetix.Client.Win.Base.Controls
{
    /// <summary>
    /// Panel that paints double-buffered, so the screens built of nested panels do not flicker when resized.
    /// </summary>
    public class ImprovedPanelCTRL : Panel
    {
        public ImprovedPanelCTRL()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer
                     | ControlStyles.AllPaintingInWmPaint
                     | ControlStyles.ResizeRedraw, true);
            UpdateStyles();
        }

        public ImprovedPanelCTRL(IContainer container) : this()
        {
            container?.Add(this);
        }
    }
}
