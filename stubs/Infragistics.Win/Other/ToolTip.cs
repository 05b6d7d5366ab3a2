// Stand-in for Infragistics.Win.UltraWinToolTip (Infragistics Windows Forms tooltips): the
// tooltip manager (a Component) keeps each control's tooltip text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolTip
{
    public class UltraToolTipManager : Component
    {
        public UltraToolTipManager() { }
        public UltraToolTipManager(IContainer container) { container?.Add(this); }
    }

    public class UltraToolTipInfo
    {
    }
}
