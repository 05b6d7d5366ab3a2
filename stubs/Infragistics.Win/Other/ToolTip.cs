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
        private readonly Dictionary<Control, UltraToolTipInfo> _tips = new Dictionary<Control, UltraToolTipInfo>();

        public UltraToolTipManager() { }
        public UltraToolTipManager(IContainer container) { container?.Add(this); }

        public int AutoPopDelay { get; set; }
        public int InitialDelay { get; set; }
        public Control ContainingControl { get; set; }
        public ToolTipDisplayStyle DisplayStyle { get; set; }
        public ToolTipImage ToolTipImage { get; set; }

        /// <summary>The control's tooltip; one is created on first request.</summary>
        public UltraToolTipInfo GetUltraToolTip(Control control)
        {
            if (!_tips.TryGetValue(control, out var info)) _tips[control] = info = new UltraToolTipInfo();
            return info;
        }

        public void SetUltraToolTip(Control control, UltraToolTipInfo info) => _tips[control] = info;

        /// <summary>Shows the control's tooltip; the stand-in draws no popup.</summary>
        public void ShowToolTip(Control control) { }
        public void ShowToolTip(Control control, Point location) { }
        public void HideToolTip() { }
    }

    public class UltraToolTipInfo
    {
        public UltraToolTipInfo() { }
        /// <summary>
        /// The title argument is dropped in this stub, which keeps no title, unlike Infragistics,
        /// whose tooltip info keeps the title given here and shows it above the text.
        /// </summary>
        public UltraToolTipInfo(string toolTipText, ToolTipImage toolTipImage, string toolTipTitle, DefaultableBoolean enabled)
        {
            ToolTipText = toolTipText;
            ToolTipImage = toolTipImage;
            Enabled = enabled;
        }

        public string ToolTipText { get; set; }
        public string ToolTipTextFormatted { get; set; }
        public ToolTipImage ToolTipImage { get; set; }
        public DefaultableBoolean Enabled { get; set; }
    }
}
