// Stand-in for Infragistics.Win.Misc (Infragistics Windows Forms): label, button, group boxes,
// panel, splitter and popup container, each on the nearest Windows Forms control.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    public abstract class ControlBase : Button, UltraControlBase
    {
        public string StyleSetName { get; set; }
    }

    public class UltraButton : ControlBase
    {
    }

    public class UltraLabel : Label, UltraControlBase
    {
        public string StyleSetName { get; set; }
    }

    public class UltraGroupBox : GroupBox, UltraControlBase
    {
        public string StyleSetName { get; set; }
    }

    public class UltraExpandableGroupBox : GroupBox, UltraControlBase
    {
        public string StyleSetName { get; set; }
    }

    public class UltraExpandableGroupBoxPanel : Panel
    {
    }

    public class UltraPanel : Panel, UltraControlBase
    {
        public string StyleSetName { get; set; }
    }

    public class UltraSplitter : Splitter, UltraControlBase
    {
        public string StyleSetName { get; set; }
    }

    public class UltraPopupControlContainer : Component
    {
        public UltraPopupControlContainer() { }
        public UltraPopupControlContainer(IContainer container) { container?.Add(this); }
    }
}

namespace Infragistics.Win.Misc.CommonControls
{
    public class AnimationControl : PictureBox
    {
    }
}
