// Stand-in for Infragistics.Win.UltraWinToolbars (Infragistics Windows Forms toolbars and menus):
// the toolbars manager (a Component), its dock areas, toolbars and tools, keeping the tools,
// captions and states a screen gives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    public enum DockedPosition { Top, Bottom, Floating, Left, Right }
    public enum RuntimeCustomizationOptions { None, Move }
    public enum ToolDisplayStyle { Default, DefaultForToolType, ImageAndText, ImageOnly, ImageOnlyOnRightMenu, ImageOnlyOnToolbars, TextOnlyAlways }
    public enum ToolbarStyle { Default, Office2007 }
    public enum ToolDragAction { None }

    public class UltraToolbarsManager : Component
    {
        public UltraToolbarsManager() { }
        public UltraToolbarsManager(IContainer container) { container?.Add(this); }
    }

    public class UltraToolbarsDockArea : Control, UltraControlBase
    {
        public string StyleSetName { get; set; }
    }

    public abstract class UltraToolbarBase
    {
    }

    public class UltraToolbar : UltraToolbarBase
    {
        public UltraToolbar() { }
        public UltraToolbar(string key) { Key = key; }
        public string Key { get; set; }
    }

    public abstract class SettingsBase
    {
    }

    public class ToolPropsBase
    {
    }

    public abstract class ToolBase
    {
        protected ToolBase(string key) { Key = key; }
        public string Key { get; }
    }

    public class ButtonTool : ToolBase
    {
        public ButtonTool(string key) : base(key) { }
    }

    public class StateButtonTool : ButtonTool
    {
        public StateButtonTool(string key) : base(key) { }
    }

    public class LabelTool : ToolBase
    {
        public LabelTool(string key) : base(key) { }
    }

    public class TextBoxTool : ToolBase
    {
        public TextBoxTool(string key) : base(key) { }
    }

    public class ComboBoxTool : ToolBase
    {
        public ComboBoxTool(string key) : base(key) { }
    }

    public class FontListTool : ComboBoxTool
    {
        public FontListTool(string key) : base(key) { }
    }

    public class ControlContainerTool : ToolBase
    {
        public ControlContainerTool(string key) : base(key) { }
    }

    public class MdiWindowListTool : ToolBase
    {
        public MdiWindowListTool(string key) : base(key) { }
    }

    public class PopupMenuTool : ToolBase
    {
        public PopupMenuTool(string key) : base(key) { }
    }

    public class PopupColorPickerTool : ToolBase
    {
        public PopupColorPickerTool(string key) : base(key) { }
    }

    public abstract class ToolsCollectionBase : IEnumerable<ToolBase>
    {
        private readonly List<ToolBase> _items = new List<ToolBase>();
        public IEnumerator<ToolBase> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class OptionSet
    {
    }

    public abstract class PopupControlBase : Control
    {
    }

    public class ButtonToolUIElement : UIElement
    {
    }

    public class ToolClickEventArgs : EventArgs
    {
        public ToolClickEventArgs(ToolBase tool) { Tool = tool; }
        public ToolBase Tool { get; }
    }
    public delegate void ToolClickEventHandler(object sender, ToolClickEventArgs e);

    public class ToolEventArgs : EventArgs
    {
        public ToolEventArgs(ToolBase tool) { Tool = tool; }
        public ToolBase Tool { get; }
    }
    public delegate void ToolEventHandler(object sender, ToolEventArgs e);

    public class ToolDropdownEventArgs : EventArgs
    {
        public ToolDropdownEventArgs(ToolBase tool) { Tool = tool; }
        public ToolBase Tool { get; }
    }
    public delegate void ToolDropdownEventHandler(object sender, ToolDropdownEventArgs e);

    public class ToolbarModifiedEventArgs : EventArgs
    {
    }
    public delegate void ToolbarModifiedEventHandler(object sender, ToolbarModifiedEventArgs e);

    public class AfterToolDragEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : CancelEventArgs
    {
    }
}
