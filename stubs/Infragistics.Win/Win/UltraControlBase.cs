// Stand-in for Infragistics.Win.UltraControlBase (Infragistics Windows Forms): the mark all the
// suite's controls carry. Each stand-in control derives from its nearest Windows Forms control, so
// the common part is an interface: the style set the application gives them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public interface UltraControlBase
    {
        string StyleSetName { get; set; }
    }

    /// <summary>Brings a stand-in control's Windows Forms control up to date whenever the application is idle, while it has a window.</summary>
    internal static class IdleRefresh
    {
        public static void Follow(Control control, Action refresh)
        {
            EventHandler idle = (sender, e) => refresh();
            control.HandleCreated += (sender, e) => Application.Idle += idle;
            control.HandleDestroyed += (sender, e) => Application.Idle -= idle;
        }
    }
}
