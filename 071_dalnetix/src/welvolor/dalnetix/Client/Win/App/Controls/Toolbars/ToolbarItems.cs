using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace welvolor.dalnetix.Client.Win.App.Controls.Toolbars
{
    /// <summary>
    /// Which of a <see cref="ToolbarItem"/>'s parts get drawn.
    /// </summary>
    public enum ToolbarDisplay
    {
        /// <summary>
        /// Order matters only for the default: an item starts as TextOnly until Display is set.
        /// </summary>
        TextOnly,
        ImageOnly,
        ImageAndText,
    }

    /// <summary>
    /// The kind is fixed at construction.
    /// </summary>
    public enum ToolbarItemKind
    {
        /// <summary>A momentary button; fires <see cref="ToolbarItem.Click"/> on press.</summary>
        Button,

        /// <summary>A two-state button; <see cref="ToolbarItem.IsChecked"/> toggles.</summary>
        Toggle,

        /// <summary>A combo with <see cref="ToolbarItem.ComboItems"/> entries, <see cref="ToolbarItem.SelectedValue"/>.</summary>
        Combo,

        /// <summary>Caption text with no image and no click.</summary>
        Label,

        /// <summary>A thin vertical divider.</summary>
        Separator,
    }

    /// <summary>
    /// A named cluster of adjacent toolbar items that can be hidden as a whole.
    /// </summary>
    public class ToolbarGroup : ToolbarObservable
    {
        private string _caption;
        /// <summary>
        /// Band and BandIndex are only stored and notified here.
        /// </summary>
        private int _band;
        private int _bandIndex;
        private bool _isHiddenByUser;
        private bool _isVisible = true;

        /// <summary>
        /// Creates a group with the given key and caption.
        /// </summary>
        public ToolbarGroup(string key, string caption)
        {
            // The caption goes to the field directly, so construction raises no change.
            Key = key;
            _caption = caption;
            // Subscribed before any item is added, so every item's Click is forwarded from the
            // start.
            Items.CollectionChanged += Items_CollectionChanged;
        }

        /// <summary>Stable identity of the group.</summary>
        public string Key { get; }

        /// <summary>
        /// The displayed heading, or null when the group has none.
        /// </summary>
        public string Caption
        {
            get => _caption;
            set => Set(ref _caption, value);
        }

        /// <summary>
        /// Hiding by the user and by the application are kept apart, so showing it again in code
        /// does not undo the user's choice.
        /// </summary>
        public int Band
        {
            get => _band;
            set => Set(ref _band, value);
        }

        public int BandIndex
        {
            get => _bandIndex;
            set => Set(ref _bandIndex, value);
        }

        /// <summary>
        /// Whether the group is part of the toolbar at all.
        /// </summary>
        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                if (Set(ref _isVisible, value))
                    OnPropertyChanged(nameof(IsShown));
            }
        }

        /// <summary>Whether the user has hidden the group.</summary>
        public bool IsHiddenByUser
        {
            get => _isHiddenByUser;
            set
            {
                if (Set(ref _isHiddenByUser, value))
                    OnPropertyChanged(nameof(IsShown));
            }
        }

        /// <summary>What gets rendered - see <see cref="IsVisible"/>/<see cref="IsHiddenByUser"/>.</summary>
        public bool IsShown => _isVisible && !_isHiddenByUser;

        /// <summary>
        /// The items, in display order.
        /// </summary>
        public ObservableCollection<ToolbarItem> Items { get; } = new();

        /// <summary>Finds an item by its caller-side <see cref="ToolbarItem.Key"/>.</summary>
        public ToolbarItem this[string key] => Items.FirstOrDefault(i => i.Key == key);

        /// <summary>
        /// Forwards every <see cref="Items"/> member's <see cref="ToolbarItem.Click"/> here.
        /// </summary>
        public event System.EventHandler<ToolbarItemEventArgs> ItemClick;

        /// <summary>
        /// A button. <paramref name="imageName"/> is resolved through <see cref="ToolbarIcons"/>;
        /// null or unresolved leaves the button caption-only.
        /// </summary>
        public ToolbarItem AddButton(string key, string caption, string imageName = null,
            ToolbarDisplay display = ToolbarDisplay.ImageAndText)
            => Add(new ToolbarItem(key, ToolbarItemKind.Button)
            {
                Caption = caption,
                ImageName = imageName,
                Display = display,
            });

        /// <summary>A two-state button.</summary>
        public ToolbarItem AddToggle(string key, string caption, string imageName = null,
            ToolbarDisplay display = ToolbarDisplay.ImageAndText)
            => Add(new ToolbarItem(key, ToolbarItemKind.Toggle)
            {
                Caption = caption,
                ImageName = imageName,
                Display = display,
            });

        /// <summary>Caption text only.</summary>
        public ToolbarItem AddLabel(string key, string caption)
            => Add(new ToolbarItem(key, ToolbarItemKind.Label)
            {
                Caption = caption,
                Display = ToolbarDisplay.TextOnly,
            });

        /// <summary>
        /// A combo editor of the given width.
        /// </summary>
        public ToolbarItem AddCombo(string key, double width)
            => Add(new ToolbarItem(key, ToolbarItemKind.Combo) { Width = width });

        /// <summary>
        /// Separators take the empty key and are not meant to be found by key.
        /// </summary>
        public ToolbarItem AddSeparator()
            => Add(new ToolbarItem("", ToolbarItemKind.Separator));

        /// <summary>
        /// Items are appended, so the call order sets the display order.
        /// </summary>
        public ToolbarItem Add(ToolbarItem item)
        {
            Items.Add(item);
            return item;
        }

        /// <summary>Removes every item the predicate matches.</summary>
        public void RemoveAll(System.Func<ToolbarItem, bool> predicate)
        {
            // Copied to a list first, since removing while enumerating Items would throw.
            foreach (var item in Items.Where(predicate).ToList())
                Items.Remove(item);
        }

        /// <summary>
        /// Detaches removed items and attaches added ones so clicks forward only from current
        /// members; Replace carries both lists.
        /// </summary>
        private void Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (ToolbarItem item in e.OldItems)
                    item.Click -= Item_Click;
            if (e.NewItems != null)
                foreach (ToolbarItem item in e.NewItems)
                    item.Click += Item_Click;
        }

        private void Item_Click(object sender, System.EventArgs e)
            => ItemClick?.Invoke(this, new ToolbarItemEventArgs((ToolbarItem)sender));
    }

    /// <summary>The payload of <see cref="ToolbarGroup.ItemClick"/> - which item was activated.</summary>
    public class ToolbarItemEventArgs : System.EventArgs
    {
        public ToolbarItemEventArgs(ToolbarItem item) => Item = item;

        public ToolbarItem Item { get; }

        /// <summary>Shortcut for <c>Item.Key</c> - the stable identity of what was clicked.</summary>
        public string Key => Item.Key;
    }
}
