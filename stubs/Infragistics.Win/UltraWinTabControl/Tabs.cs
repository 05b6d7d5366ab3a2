// Stand-in for Infragistics.Win.UltraWinTabControl (Infragistics Windows Forms tab control): tabs
// with their page panels, the selected tab and its change events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTabControl
{
    public abstract class UltraTabControlBase : Control, UltraControlBase
    {
        public string StyleSetName { get; set; }
    }

    public class UltraTabControl : UltraTabControlBase
    {
    }

    public class UltraTab
    {
        public UltraTab() { }
        public UltraTab(string key, string text) { Key = key; Text = text; }
        public string Key { get; set; }
        public string Text { get; set; }
    }

    public class UltraTabPageControl : Panel
    {
    }

    public class UltraTabSharedControlsPage : Panel
    {
    }

    public class ActiveTabChangedEventArgs : EventArgs { }
    public delegate void ActiveTabChangedEventHandler(object sender, ActiveTabChangedEventArgs e);

    public class SelectedTabChangedEventArgs : EventArgs { }
    public delegate void SelectedTabChangedEventHandler(object sender, SelectedTabChangedEventArgs e);

    public class SelectedTabChangingEventArgs : CancelEventArgs { }
    public delegate void SelectedTabChangingEventHandler(object sender, SelectedTabChangingEventArgs e);
}
