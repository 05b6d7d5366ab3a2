// Stand-in for Infragistics.Win.UltraWinToolbars (Infragistics Windows Forms toolbars and menus):
// the toolbars manager (a Component), its dock areas, toolbars and tools, keeping the tools,
// captions and states a screen gives. Each dock area is a ToolStrip showing the tools of the
// toolbars docked on its side; clicking a tool raises the manager's ToolClick.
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

    public enum ToolbarChangeType { Docking, UpdateLayout, Visible, VisibleChanged }
    public enum ToolbarEventIds { AfterToolCloseup, BeforeToolDropdown }

    /// <summary>Owns the tools and the toolbars that show them, and the settings they share.</summary>
    public class UltraToolbarsManager : Component, ISupportInitialize, UltraControlBase
    {
        public UltraToolbarsManager() { Toolbars = new ToolbarsCollection(this); Tools = new RootToolsCollection(this); }
        public UltraToolbarsManager(IContainer container) : this() { container?.Add(this); }

        public RootToolsCollection Tools { get; }
        public ToolbarsCollection Toolbars { get; }
        public SettingsBase ToolbarSettings { get; } = new SettingsBase();
        public SettingsBase MenuSettings { get; } = new SettingsBase();
        public List<OptionSet> OptionSets { get; } = new List<OptionSet>();
        public EventManager EventManager { get; } = new EventManager();
        public IUIElementCreationFilter CreationFilter { get; set; }
        public Control DockWithinContainer { get; set; }
        public Type DockWithinContainerBaseType { get; set; }
        public int DesignerFlags { get; set; }
        public ImageList ImageListSmall { get; set; }
        public ImageList ImageListLarge { get; set; }
        public Size ImageSizeSmall { get; set; }
        public Color ImageTransparentColor { get; set; }
        public bool LockToolbars { get; set; }
        public bool MdiMergeable { get; set; }
        public RuntimeCustomizationOptions RuntimeCustomizationOptions { get; set; }
        public string SettingsKey { get; set; }
        public bool ShowFontNamesInFont { get; set; }
        public int ShowFullMenusDelay { get; set; }
        public DefaultableBoolean ShowMenuShadows { get; set; }
        public bool ShowQuickCustomizeButton { get; set; }
        public ToolbarStyle Style { get; set; }
        public string StyleSetName { get; set; }
        public bool UseAppStyling { get; set; } = true;
        public DefaultableBoolean UseFlatMode { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }
        public bool Visible { get; set; } = true;

        /// <summary>
        /// AfterCustomizeDialogClosed, AfterToolCloseup and AfterToolDragEnd are never raised by
        /// this stub, whereas the library raises them when its customize dialog closes, a dropdown
        /// tool closes up and a tool drag ends.
        /// </summary>
        public event EventHandler AfterCustomizeDialogClosed;
        public event ToolDropdownEventHandler AfterToolCloseup;
        public event AfterToolDragEventHandler AfterToolDragEnd;
        public event ToolClickEventHandler ToolClick;
        public event ToolEventHandler ToolValueChanged;
        public event ToolbarModifiedEventHandler ToolbarModified;

        internal List<UltraToolbarsDockArea> DockAreas { get; } = new List<UltraToolbarsDockArea>();

        /// <summary>
        /// The element under a screen point: on a tool shown by one of the manager's dock areas, an
        /// element inside the tool's ButtonToolUIElement (pressed while the mouse is down on it).
        /// </summary>
        public UIElement UIElementFromPoint(Point point)
        {
            foreach (var area in DockAreas)
            {
                if (!area.Visible || !area.IsHandleCreated) continue;
                var local = area.PointToClient(point);
                if (!area.ClientRectangle.Contains(local)) continue;
                var areaElement = new UIElement { Control = area, Rect = area.ClientRectangle };
                var item = area.GetItemAt(local);
                if (!(item?.Tag is ToolBase tool)) return areaElement;
                var toolElement = new ButtonToolUIElement { Parent = areaElement, Control = area, Rect = item.Bounds, Tool = area.Root(tool), IsMouseDown = item.Pressed, Context = tool };
                return new UIElement { Parent = toolElement, Control = area, Rect = item.Bounds };
            }
            return null;
        }

        internal void OnToolClick(ToolBase tool)
        {
            if (tool is StateButtonTool state)
            {
                if (string.IsNullOrEmpty(state.OptionSetKey)) state.Checked = !state.Checked;
                else
                {
                    foreach (var other in Tools.OfType<StateButtonTool>().Where(t => t.OptionSetKey == state.OptionSetKey)) other.Checked = false;
                    state.Checked = true;
                }
            }
            tool.OnToolClick();
            ToolClick?.Invoke(this, new ToolClickEventArgs(tool));
        }

        internal void OnToolbarModified(UltraToolbar toolbar, ToolbarChangeType change) =>
            ToolbarModified?.Invoke(this, new ToolbarModifiedEventArgs(toolbar, change));

        internal void OnToolValueChanged(ToolBase tool)
        {
            if (EventManager.IsEnabled(nameof(ToolValueChanged))) ToolValueChanged?.Invoke(this, new ToolEventArgs(tool));
        }

        /// <summary>
        /// BeginInit and EndInit are empty in this stub, unlike the library's manager, which holds
        /// off its setup until EndInit.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>Turns the manager's events on and off.</summary>
    public class EventManager
    {
        private readonly HashSet<string> _disabled = new HashSet<string>();

        /// <summary>
        /// SetEnabled stores only the ids of this stub's two-member ToolbarEventIds, and IsEnabled
        /// is asked only about ToolValueChanged, so in this stub these switches turn no event off;
        /// the library's EventManager suppresses the events it is told to.
        /// </summary>
        public void SetEnabled(ToolbarEventIds id, bool enabled)
        {
            if (enabled) _disabled.Remove(id.ToString()); else _disabled.Add(id.ToString());
        }

        internal bool IsEnabled(string name) => !_disabled.Contains(name);
    }

    /// <summary>
    /// A ToolStrip showing the tools of the manager's visible toolbars docked on its side (toolbars
    /// and tool groups apart by separators, popup menus as drop-downs); whenever the application is
    /// idle it follows the tools, captions, images and states the screens set.
    /// </summary>
    public class UltraToolbarsDockArea : ToolStrip, UltraControlBase
    {
        private DockedPosition _dockedPosition;
        private UltraToolbarsManager _manager;
        private bool _syncing;
        private bool? _hasTools;

        public UltraToolbarsDockArea() { GripStyle = ToolStripGripStyle.Hidden; IdleRefresh.Follow(this, ShowTools); }

        public string StyleSetName { get; set; }
        public bool UseAppStyling { get; set; } = true;

        public DockedPosition DockedPosition
        {
            get => _dockedPosition;
            set
            {
                _dockedPosition = value;
                Dock = value == DockedPosition.Top ? DockStyle.Top : value == DockedPosition.Bottom ? DockStyle.Bottom
                    : value == DockedPosition.Left ? DockStyle.Left : value == DockedPosition.Right ? DockStyle.Right : DockStyle.None;
            }
        }

        public UltraToolbarsManager ToolbarsManager
        {
            get => _manager;
            set
            {
                _manager?.DockAreas.Remove(this);
                _manager = value;
                _manager?.DockAreas.Add(this);
            }
        }

        /// <summary>The manager's own tool of the instance's key: it holds the shared caption, state and image.</summary>
        internal ToolBase Root(ToolBase tool) => _manager != null && _manager.Tools.Exists(tool.Key) ? _manager.Tools[tool.Key] : tool;

        internal void ShowTools()
        {
            var tools = new List<ToolBase>();
            if (_manager != null && _manager.Visible)
                foreach (var toolbar in _manager.Toolbars.Where(t => t.Visible && t.DockedPosition == _dockedPosition).OrderBy(t => t.DockedRow).ThenBy(t => t.DockedColumn))
                    foreach (var tool in toolbar.Tools)
                    {
                        if (tools.Count > 0 && tools[tools.Count - 1] != null && (tool.InstanceProps.IsFirstInGroup || tool == toolbar.Tools[0])) tools.Add(null);
                        tools.Add(tool);
                    }
            _syncing = true;
            try
            {
                if (!Items.Cast<ToolStripItem>().Select(i => i.Tag).SequenceEqual(tools))
                {
                    Items.Clear();
                    foreach (var tool in tools) Items.Add(tool == null ? new ToolStripSeparator() : ItemFor(tool, false));
                }
                if (_hasTools != tools.Count > 0) Visible = (_hasTools = tools.Count > 0).Value;
                foreach (ToolStripItem item in Items) Update(item);
            }
            finally { _syncing = false; }
        }

        private ToolStripItem ItemFor(ToolBase tool, bool inMenu)
        {
            var root = Root(tool);
            ToolStripItem item;
            switch (root)
            {
                case PopupMenuTool popup:
                    var menu = inMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
                    menu.DropDownItems.Add(new ToolStripSeparator());
                    menu.DropDownOpening += (s, e) =>
                    {
                        menu.DropDownItems.Clear();
                        foreach (var sub in popup.Tools)
                        {
                            if (sub.InstanceProps.IsFirstInGroup && menu.DropDownItems.Count > 0) menu.DropDownItems.Add(new ToolStripSeparator());
                            var subItem = ItemFor(sub, true);
                            menu.DropDownItems.Add(subItem);
                            Update(subItem);
                        }
                    };
                    item = menu;
                    break;
                case PopupColorPickerTool picker:
                    // The button applies the colour picked; its drop-down picks another (ToolValueChanged).
                    var split = new ToolStripSplitButton();
                    split.ButtonClick += (s, e) => _manager?.OnToolClick(root);
                    split.DropDownItems.Add("...", null, (s, e) =>
                    {
                        using var dialog = new ColorDialog { Color = picker.SelectedColor };
                        if (dialog.ShowDialog(FindForm()) != DialogResult.OK) return;
                        picker.SelectedColor = dialog.Color;
                        _manager?.OnToolValueChanged(picker);
                    });
                    item = split;
                    break;
                case ComboBoxTool combo:
                    // A font list offers the installed fonts.
                    if (combo is FontListTool && combo.ValueList.ValueListItems.Count == 0)
                        foreach (var family in FontFamily.Families) combo.ValueList.ValueListItems.Add(family.Name, family.Name);
                    var box = new ToolStripComboBox { DropDownStyle = combo.DropDownStyle == DropDownStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown };
                    box.SelectedIndexChanged += (s, e) => { if (!_syncing) combo.SelectedIndex = box.SelectedIndex; };
                    item = box;
                    break;
                case TextBoxTool text:
                    var textBox = new ToolStripTextBox();
                    textBox.TextChanged += (s, e) =>
                    {
                        if (_syncing) return;
                        text.Text = textBox.Text;
                        _manager?.OnToolValueChanged(text);
                    };
                    item = textBox;
                    break;
                case LabelTool _:
                    item = new ToolStripLabel();
                    break;
                default:
                    item = inMenu ? new ToolStripMenuItem() : new ToolStripButton();
                    item.Click += (s, e) => _manager?.OnToolClick(root);
                    break;
            }
            item.Tag = tool;
            return item;
        }

        /// <summary>Gives the item its tool's caption, image, enabled/visible and checked state, and a combo its items.</summary>
        private void Update(ToolStripItem item)
        {
            if (!(item.Tag is ToolBase tool)) return;
            var root = Root(tool);
            var props = root.SharedProps;
            string text = tool.InstanceProps.Caption ?? props.Caption ?? root.Key;
            var image = ImageOf(props.AppearancesSmall.Appearance.Image ?? props.AppearancesLarge.Appearance.Image);
            if (item is ToolStripComboBox box)
            {
                var values = ((ComboBoxTool)root).ValueList.ValueListItems;
                if (box.Items.Count != values.Count || !box.Items.Cast<object>().SequenceEqual(values)) { box.Items.Clear(); box.Items.AddRange(values.Cast<object>().ToArray()); }
                if (box.SelectedIndex != ((ComboBoxTool)root).SelectedIndex) box.SelectedIndex = ((ComboBoxTool)root).SelectedIndex;
            }
            else if (item is ToolStripTextBox textBox)
            {
                if (textBox.Text != (((TextBoxTool)root).Text ?? string.Empty)) textBox.Text = ((TextBoxTool)root).Text ?? string.Empty;
            }
            else
            {
                if (item.Text != text) item.Text = text;
                if (item.Image != image) item.Image = image;
                var style = image == null || props.DisplayStyle == ToolDisplayStyle.TextOnlyAlways ? ToolStripItemDisplayStyle.Text
                    : props.DisplayStyle == ToolDisplayStyle.ImageOnly || props.DisplayStyle == ToolDisplayStyle.ImageOnlyOnToolbars ? ToolStripItemDisplayStyle.Image
                    : ToolStripItemDisplayStyle.ImageAndText;
                if (item.DisplayStyle != style) item.DisplayStyle = style;
            }
            if (item.ToolTipText != text) item.ToolTipText = text;
            if (item.Enabled != props.Enabled) item.Enabled = props.Enabled;
            if (item.Available != root.VisibleResolved) item.Available = root.VisibleResolved;
            bool isChecked = root is StateButtonTool state && state.Checked;
            if (item is ToolStripButton button && button.Checked != isChecked) button.Checked = isChecked;
            if (item is ToolStripMenuItem menuItem && menuItem.Checked != isChecked) menuItem.Checked = isChecked;
        }

        /// <summary>A tool's image: an Image, or an index or key into the manager's small image list.</summary>
        private Image ImageOf(object image)
        {
            var list = _manager?.ImageListSmall;
            return image as Image
                ?? (image is int index && list != null && index >= 0 && index < list.Images.Count ? list.Images[index]
                : image is string key && list != null && list.Images.ContainsKey(key) ? list.Images[key] : null);
        }

    }

    public abstract class UltraToolbarBase
    {
        protected UltraToolbarBase(string key)
        {
            Key = key;
            Tools = new UltraToolsCollection(this);
        }

        public string Key { get; set; }
        public UltraToolsCollection Tools { get; }
        public UltraToolbarsManager ToolbarsManager { get; internal set; }
    }

    public class UltraToolbar : UltraToolbarBase
    {
        private bool _visible = true;

        public UltraToolbar(string key) : base(key) { NonInheritedTools = Tools; }

        public string Text { get; set; }
        public int DockedColumn { get; set; }
        public int DockedRow { get; set; }
        public DockedPosition DockedPosition { get; set; }
        public Point FloatingLocation { get; set; }
        public Size FloatingSize { get; set; }
        public bool IsMainMenuBar { get; set; }
        public bool ShowInToolbarList { get; set; } = true;
        public SettingsBase Settings { get; } = new SettingsBase();
        public UltraToolsCollection NonInheritedTools { get; }

        public bool Visible
        {
            get => _visible;
            set
            {
                if (_visible == value) return;
                _visible = value;
                ToolbarsManager?.OnToolbarModified(this, ToolbarChangeType.VisibleChanged);
            }
        }
    }

    /// <summary>Settings a toolbar (or all toolbars, or menus) show their tools with.</summary>
    public class SettingsBase
    {
        public DefaultableBoolean AllowDockBottom { get; set; }
        public DefaultableBoolean AllowDockLeft { get; set; }
        public DefaultableBoolean AllowDockRight { get; set; }
        public DefaultableBoolean AllowDockTop { get; set; }
        public DefaultableBoolean AllowFloating { get; set; }
        public int PaddingBottom { get; set; }
        public int PaddingTop { get; set; }
        public DefaultableBoolean UseLargeImages { get; set; }
        public ToolDisplayStyle ToolDisplayStyle { get; set; }
        public TextPlacement CaptionPlacement { get; set; }
        public DefaultableBoolean AllowCustomize { get; set; }
        public DefaultableBoolean AllowHiding { get; set; }
        public DefaultableBoolean FillEntireRow { get; set; }
    }

    public class ToolbarsCollection : IEnumerable<UltraToolbar>
    {
        private readonly List<UltraToolbar> _items = new List<UltraToolbar>();
        private readonly UltraToolbarsManager _manager;

        internal ToolbarsCollection(UltraToolbarsManager manager) { _manager = manager; }

        public int Count => _items.Count;
        public UltraToolbar this[int index] => _items[index];
        public UltraToolbar this[string key] => _items.First(t => t.Key == key);
        public bool Exists(string key) => _items.Any(t => t.Key == key);

        public int Add(UltraToolbar toolbar)
        {
            toolbar.ToolbarsManager = _manager;
            _items.Add(toolbar);
            return _items.Count - 1;
        }

        public UltraToolbar AddToolbar(string key)
        {
            var toolbar = new UltraToolbar(key);
            Add(toolbar);
            return toolbar;
        }

        public void AddRange(UltraToolbar[] toolbars)
        {
            foreach (var toolbar in toolbars) Add(toolbar);
        }

        public void Remove(UltraToolbar toolbar) => _items.Remove(toolbar);
        public IEnumerator<UltraToolbar> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>The look, caption and state a tool has wherever it is shown.</summary>
    public class ToolPropsBase
    {
        public string Caption { get; set; }
        public string CustomizerCaption { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public ToolDisplayStyle DisplayStyle { get; set; }
        public int MergeOrder { get; set; }
        public Shortcut Shortcut { get; set; }
        public int Width { get; set; }
        public object Tag { get; set; }
        public Appearances AppearancesSmall { get; } = new Appearances();
        public Appearances AppearancesLarge { get; } = new Appearances();
    }

    /// <summary>The look of one instance of a tool on a toolbar or menu.</summary>
    public class InstanceProps
    {
        public string Caption { get; set; }
        public bool IsFirstInGroup { get; set; }
        public int Width { get; set; }
    }

    public class Appearances
    {
        public Appearance Appearance { get; set; } = new Appearance();
    }

    public abstract class ToolBase
    {
        public DefaultableBoolean CustomizedVisible { get; set; }
        protected ToolBase(string key)
        {
            Key = key;
            SharedProps = new ToolPropsBase();
        }

        public string Key { get; }
        public ToolPropsBase SharedProps { get; }
        public ToolPropsBase SharedPropsInternal => SharedProps;
        public InstanceProps InstanceProps { get; } = new InstanceProps();
        public object Tag { get; set; }
        public Rectangle Bounds { get; set; }
        /// <summary>The manager whose Tools collection holds the tool.</summary>
        public UltraToolbarsManager ToolbarsManager { get; internal set; }
        public int Index => ToolbarsManager?.Tools.IndexOf(this) ?? -1;
        public bool VisibleResolved => SharedProps.Visible && CustomizedVisible != DefaultableBoolean.False;

        public event ToolClickEventHandler ToolClick;

        internal void OnToolClick() => ToolClick?.Invoke(this, new ToolClickEventArgs(this));
    }

    public class ButtonTool : ToolBase
    {
        public ButtonTool(string key) : base(key) { }
    }

    public class StateButtonTool : ButtonTool
    {
        public StateButtonTool(string key) : base(key) { }
        public StateButtonTool(string key, string optionSetKey) : base(key) { OptionSetKey = optionSetKey; }
        public bool Checked { get; set; }
        public string OptionSetKey { get; set; }
    }

    public class LabelTool : ToolBase
    {
        public LabelTool(string key) : base(key) { }
    }

    public class TextBoxTool : ToolBase
    {
        public TextBoxTool(string key) : base(key) { }
        public string Text { get; set; }
    }

    /// <summary>A combo on a toolbar: its items are a value list, selecting one raises ToolValueChanged.</summary>
    public class ComboBoxTool : ToolBase
    {
        private ValueList _valueList = new ValueList();

        public ComboBoxTool(string key) : base(key) { }

        public DropDownStyle DropDownStyle { get; set; }

        public ValueList ValueList
        {
            get => _valueList;
            set => _valueList = value ?? new ValueList();
        }

        public int SelectedIndex
        {
            get => _valueList.SelectedItemIndex;
            set
            {
                if (_valueList.SelectedItemIndex == value) return;
                _valueList.SelectedItemIndex = value;
                ToolValueChanged?.Invoke(this, new ToolEventArgs(this));
                ToolbarsManager?.OnToolValueChanged(this);
            }
        }

        public ValueListItem SelectedItem
        {
            get => _valueList.SelectedItem;
            set => SelectedIndex = value == null ? -1 : _valueList.ValueListItems.IndexOf(value);
        }

        public string Text
        {
            get => SelectedItem is ValueListItem item ? item.DisplayText : _text;
            set => _text = value;
        }
        private string _text;

        public event ToolEventHandler ToolValueChanged;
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
        /// <summary>
        /// A popup menu's collection here has no toolbar, so AddTool on it throws
        /// ArgumentException, whereas the library adds an instance of the manager's tool; Add still
        /// works.
        /// </summary>
        public PopupMenuTool(string key) : base(key) { Tools = new UltraToolsCollection(null); }
        public UltraToolsCollection Tools { get; }
    }

    public class PopupColorPickerTool : ToolBase
    {
        public PopupColorPickerTool(string key) : base(key) { }
        public Color SelectedColor { get; set; }
        public Color ReplaceableColor { get; set; }
    }

    /// <summary>Tools kept by key.</summary>
    public abstract class ToolsCollectionBase : IEnumerable<ToolBase>
    {
        protected readonly List<ToolBase> Items = new List<ToolBase>();

        public int Count => Items.Count;
        public ToolBase this[int index] => Items[index];
        public ToolBase this[string key] => Items.FirstOrDefault(t => t.Key == key) ?? throw new ArgumentException("Key not found: " + key, nameof(key));
        public bool Exists(string key) => Items.Any(t => t.Key == key);
        public bool Contains(ToolBase tool) => Items.Contains(tool);
        public int IndexOf(ToolBase tool) => Items.IndexOf(tool);
        public int IndexOf(string key) => Items.FindIndex(t => t.Key == key);
        public virtual void Add(ToolBase tool) => Items.Add(tool);

        public void AddRange(ToolBase[] tools)
        {
            foreach (var tool in tools) Add(tool);
        }

        public void Remove(ToolBase tool) => Items.Remove(tool);
        public void Clear() => Items.Clear();
        public IEnumerator<ToolBase> GetEnumerator() => Items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>The manager's own tools; toolbars and menus show instances of them.</summary>
    public class RootToolsCollection : ToolsCollectionBase
    {
        private readonly UltraToolbarsManager _manager;

        internal RootToolsCollection(UltraToolbarsManager manager) { _manager = manager; }

        public override void Add(ToolBase tool)
        {
            tool.ToolbarsManager = _manager;
            base.Add(tool);
        }
    }

    /// <summary>The tools a toolbar or menu shows.</summary>
    public class UltraToolsCollection : ToolsCollectionBase
    {
        private readonly UltraToolbarBase _toolbar;

        internal UltraToolsCollection(UltraToolbarBase toolbar) { _toolbar = toolbar; }

        /// <summary>Shows the manager's tool of that key on this toolbar.</summary>
        public ToolBase AddTool(string key)
        {
            // This stub adds the manager's root tool object itself, so a tool on several toolbars
            // is one object with one InstanceProps; the library instead adds a separate instance
            // tool that shares the root's SharedProps.
            var tool = _toolbar?.ToolbarsManager?.Tools[key] ?? throw new ArgumentException("Key not found: " + key, nameof(key));
            Add(tool);
            return tool;
        }

    }

    public class OptionSet
    {
        public OptionSet(string key) { Key = key; }
        public string Key { get; }
    }

    public abstract class PopupControlBase : Control
    {
    }

    public class ButtonToolUIElement : UIElement
    {
        public ToolBase Tool { get; set; }
        public bool IsMouseDown { get; set; }
    }

    public class ToolClickEventArgs : EventArgs
    {
        public ToolClickEventArgs(ToolBase tool) { Tool = tool; }
        /// <summary>
        /// listToolItem is dropped: these event args have no ListToolItem, which the library's
        /// ToolClickEventArgs exposes.
        /// </summary>
        public ToolClickEventArgs(ToolBase tool, object listToolItem) { Tool = tool; }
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
        public ToolbarModifiedEventArgs(UltraToolbar toolbar, ToolbarChangeType toolbarChangeType) { Toolbar = toolbar; ToolbarChangeType = toolbarChangeType; }
        public UltraToolbar Toolbar { get; }
        public ToolbarChangeType ToolbarChangeType { get; }
    }
    public delegate void ToolbarModifiedEventHandler(object sender, ToolbarModifiedEventArgs e);

    public class AfterToolDragEventArgs : EventArgs
    {
        public AfterToolDragEventArgs(ToolBase tool, ToolDragAction dragAction) { Tool = tool; DragAction = dragAction; }
        public ToolBase Tool { get; }
        public ToolDragAction DragAction { get; }
    }
    public delegate void AfterToolDragEventHandler(object sender, AfterToolDragEventArgs e);

    public class ClosingEventArgs : CancelEventArgs
    {
    }
}
