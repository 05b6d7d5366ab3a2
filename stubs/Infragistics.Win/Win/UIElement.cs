// Stand-in for the UI element tree of the Infragistics Windows Forms core library
// (UIElement, creation/draw filters): the elements a screen inspects; nothing is painted.
using System;
using System.Drawing;

namespace Infragistics.Win
{
    public class UIElement
    {
    }

    public class UIElementDrawParams
    {
    }

    public class UIElementEventArgs : EventArgs
    {
        public UIElementEventArgs(UIElement element) { Element = element; }
        public UIElement Element { get; }
    }

    public interface IUIElementCreationFilter
    {
    }

    public interface IUIElementDrawFilter
    {
    }

    public interface IToolTipItem
    {
    }

    public interface IFilterUIProvider
    {
    }

    public class ToolTipInfo
    {
    }

    /// <summary>Common mark of the Infragistics controls: the style set an application gives them.</summary>
    public interface UltraControlBase
    {
        string StyleSetName { get; set; }
    }
}
