// Stand-in for Infragistics.Win.UltraWinTabControl (Infragistics Windows Forms tab control): tabs
// with their page panels; selecting a tab shows its page, hides the others and raises the
// SelectedTabChanging / SelectedTabChanged / ActiveTabChanged events. The visible tabs' headers are
// a TabControl strip above the pages; clicking one selects its tab; the shared controls move onto
// the page shown.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTabControl
{
    public enum UltraTabControlAction { SelectNextTabVisible, SelectPrevTabVisible }

    public abstract class UltraTabControlBase : Control, UltraControlBase
    {
        private UltraTab _selectedTab;
        /// <summary>The headers: a TabControl of empty pages, one a visible tab, above the tab pages.</summary>
        private readonly TabControl _headers = new TabControl();
        private readonly List<Control> _shared = new List<Control>();
        private bool _syncing;

        protected UltraTabControlBase()
        {
            Tabs = new UltraTabsCollection(this);
            IdleRefresh.Follow(this, ShowTabs);
            _headers.Selecting += (s, e) =>
            {
                if (_syncing || !(e.TabPage?.Tag is UltraTab tab)) return;
                if (tab.Enabled) SelectedTab = tab;
                e.Cancel = !ReferenceEquals(_selectedTab, tab);
            };
            Controls.Add(_headers);
        }

        public string StyleSetName { get; set; }
        public UltraTabsCollection Tabs { get; }
        public Appearance ClientAreaAppearance { get; set; } = new Appearance();
        public Color BackColorInternal { get; set; }
        public int TabsPerRow { get; set; }
        public Infragistics.Win.UltraWinTabs.TabLayoutStyle TabLayoutStyle { get; set; }

        public event SelectedTabChangingEventHandler SelectedTabChanging;
        public event SelectedTabChangedEventHandler SelectedTabChanged;
        public event ActiveTabChangedEventHandler ActiveTabChanged;

        public UltraTab ActiveTab
        {
            get => _selectedTab;
            set => SelectedTab = value;
        }

        public UltraTab SelectedTab
        {
            get => _selectedTab;
            set
            {
                if (ReferenceEquals(_selectedTab, value)) return;
                var changing = new SelectedTabChangingEventArgs(value);
                SelectedTabChanging?.Invoke(this, changing);
                if (changing.Cancel) return;
                var previous = _selectedTab;
                _selectedTab = value;
                ShowTabs();
                SelectedTabChanged?.Invoke(this, new SelectedTabChangedEventArgs(value, previous));
                ActiveTabChanged?.Invoke(this, new ActiveTabChangedEventArgs(value));
            }
        }

        /// <summary>
        /// Gives the header strip one header a visible tab, marks the selected one, shows the selected
        /// tab's page under the strip (with the shared controls on it) and hides the other pages.
        /// Run again whenever the application is idle, so tabs shown, hidden or renamed follow.
        /// </summary>
        private void ShowTabs()
        {
            var visible = Tabs.Where(t => t.Visible).ToList();
            _syncing = true;
            try
            {
                if (!_headers.TabPages.Cast<TabPage>().Select(p => p.Tag).SequenceEqual(visible))
                {
                    _headers.TabPages.Clear();
                    foreach (var tab in visible) _headers.TabPages.Add(new TabPage { Tag = tab });
                }
                foreach (TabPage header in _headers.TabPages)
                {
                    var tab = (UltraTab)header.Tag;
                    if (header.Text != (tab.Text ?? string.Empty)) header.Text = tab.Text ?? string.Empty;
                    if (header.ToolTipText != (tab.ToolTipText ?? string.Empty)) header.ToolTipText = tab.ToolTipText ?? string.Empty;
                }
                int selected = visible.IndexOf(_selectedTab);
                if (selected >= 0 && _headers.SelectedIndex != selected) _headers.SelectedIndex = selected;
            }
            finally { _syncing = false; }

            int top = _headers.TabCount == 0 ? 0
                : _headers.IsHandleCreated ? Enumerable.Range(0, _headers.TabCount).Max(i => _headers.GetTabRect(i).Bottom) + 2 : Font.Height + 9;
            if (_headers.Bounds != new Rectangle(0, 0, Width, top)) _headers.Bounds = new Rectangle(0, 0, Width, top);
            var page = _selectedTab?.TabPage;
            if (page != null && page.Bounds != new Rectangle(0, top, Width, Math.Max(0, Height - top))) page.Bounds = new Rectangle(0, top, Width, Math.Max(0, Height - top));
            // While this control is hidden its pages read as hidden too, so they are shown or hidden once it shows.
            if (!Visible) return;
            foreach (var tab in Tabs)
                if (tab.TabPage != null && tab.TabPage.Visible != ReferenceEquals(tab.TabPage, page)) tab.TabPage.Visible = ReferenceEquals(tab.TabPage, page);
            if (this is UltraTabControl control && control.SharedControlsPage != null)
            {
                if (control.SharedControlsPage.Visible) control.SharedControlsPage.Visible = false;
                _shared.AddRange(control.SharedControlsPage.Controls.Cast<Control>().Where(c => !_shared.Contains(c)));
                if (page != null)
                    foreach (var shared in _shared.Where(c => c.Parent != page && !c.IsDisposed).ToList()) shared.Parent = page;
            }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            ShowTabs();
        }


        /// <summary>Moves the selection to the next or previous visible, enabled tab; false when there is none.</summary>
        public bool PerformAction(UltraTabControlAction action)
        {
            var visible = Tabs.Where(t => t.Visible && t.Enabled).ToList();
            int index = visible.IndexOf(_selectedTab);
            int next = action == UltraTabControlAction.SelectNextTabVisible ? index + 1 : index - 1;
            if (next < 0 || next >= visible.Count) return false;
            SelectedTab = visible[next];
            return true;
        }
    }

    public class UltraTabControl : UltraTabControlBase
    {
        public UltraTabSharedControlsPage SharedControlsPage { get; set; }

        /// <summary>The controls shown on every tab page.</summary>
        public Control.ControlCollection SharedControls => (SharedControlsPage ??= new UltraTabSharedControlsPage()).Controls;
    }

    public class UltraTab
    {
        private UltraTabPageControl _tabPage;

        public UltraTab() { }
        public UltraTab(string key, string text) { Key = key; Text = text; }
        /// <summary>The designer's form; the flag only marks the tab as made by the designer.</summary>
        public UltraTab(bool designTimeInstance) { }

        public string Key { get; set; }
        public string Text { get; set; }
        public object Tag { get; set; }
        public string ToolTipText { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public Appearance Appearance { get; set; } = new Appearance();
        public UltraTabControlBase TabControl { get; internal set; }
        public bool Selected
        {
            get => TabControl != null && ReferenceEquals(TabControl.SelectedTab, this);
            set { if (value && TabControl != null) TabControl.SelectedTab = this; }
        }
        /// <summary>Setting true makes this the active tab of its control.</summary>
        public bool Active
        {
            get => Selected;
            set { if (value && TabControl != null) TabControl.ActiveTab = this; }
        }
        /// <summary>The position among the visible tabs; setting it moves the tab there.</summary>
        public int VisibleIndex
        {
            get => TabControl?.Tabs.Where(t => t.Visible).ToList().IndexOf(this) ?? -1;
            set => TabControl?.Tabs.MoveToVisibleIndex(this, value);
        }

        public UltraTabPageControl TabPage
        {
            get => _tabPage;
            set
            {
                _tabPage = value;
                if (value != null) value.Tab = this;
            }
        }
    }

    public class UltraTabsCollection : IEnumerable<UltraTab>
    {
        private readonly List<UltraTab> _items = new List<UltraTab>();
        private readonly UltraTabControlBase _owner;

        internal UltraTabsCollection(UltraTabControlBase owner) { _owner = owner; }

        public int Count => _items.Count;
        public UltraTab this[int index] => _items[index];
        /// <summary>Keys are matched without regard to case, as the tab control does.</summary>
        public UltraTab this[string key] => _items.FirstOrDefault(t => string.Equals(t.Key, key, StringComparison.OrdinalIgnoreCase)) ?? throw new ArgumentException("Key not found: " + key, nameof(key));
        public bool Exists(string key) => _items.Any(t => string.Equals(t.Key, key, StringComparison.OrdinalIgnoreCase));

        public UltraTab Add(UltraTab tab)
        {
            tab.TabControl = _owner;
            _items.Add(tab);
            if (_owner.SelectedTab == null) _owner.SelectedTab = tab;
            return tab;
        }

        public UltraTab Add(string key, string text) => Add(new UltraTab(key, text));

        public void AddRange(UltraTab[] tabs)
        {
            foreach (var tab in tabs) Add(tab);
        }

        public void Clear() => _items.Clear();

        internal void MoveToVisibleIndex(UltraTab tab, int visibleIndex)
        {
            var visible = _items.Where(t => t.Visible && t != tab).ToList();
            _items.Remove(tab);
            int at = visibleIndex < visible.Count ? _items.IndexOf(visible[Math.Max(0, visibleIndex)]) : _items.Count;
            _items.Insert(at, tab);
        }
        public IEnumerator<UltraTab> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>The panel a tab shows.</summary>
    public class UltraTabPageControl : Panel
    {
        public UltraTab Tab { get; internal set; }
    }

    public class UltraTabSharedControlsPage : UltraTabPageControl
    {
    }

    public class ActiveTabChangedEventArgs : EventArgs
    {
        public ActiveTabChangedEventArgs(UltraTab tab) { Tab = tab; }
        public UltraTab Tab { get; }
    }
    public delegate void ActiveTabChangedEventHandler(object sender, ActiveTabChangedEventArgs e);

    public class SelectedTabChangedEventArgs : EventArgs
    {
        public SelectedTabChangedEventArgs(UltraTab tab, UltraTab previousSelectedTab) { Tab = tab; }
        public UltraTab Tab { get; }
    }
    public delegate void SelectedTabChangedEventHandler(object sender, SelectedTabChangedEventArgs e);

    public class SelectedTabChangingEventArgs : CancelEventArgs
    {
        public SelectedTabChangingEventArgs(UltraTab tab) { Tab = tab; }
        public UltraTab Tab { get; }
    }
    public delegate void SelectedTabChangingEventHandler(object sender, SelectedTabChangingEventArgs e);
}

namespace Infragistics.Win.UltraWinTabs
{
    public enum TabLayoutStyle { SingleRowSizeToFit }
}
