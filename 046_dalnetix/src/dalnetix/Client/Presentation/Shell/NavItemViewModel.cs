namespace dalnetix.Client.Presentation.Shell;

using System.Collections.ObjectModel;
using System.Reactive;
using ReactiveUI;

/// <summary>
/// One entry of the navigation tree: either a <b>leaf</b> — a caption with an
/// <see cref="Command">execute command</see> (and an optional
/// <see cref="Shortcut">shortcut badge</see>) — or a <b>submenu</b> with
/// <see cref="Children">child entries</see>.
/// </summary>
/// <remarks>
/// <para>Two kinds of node:
/// <list type="bullet">
/// <item>
/// <description>A <b>submenu</b> (<see cref="IsLeaf"/> is <see langword="false"/>) carries
/// <see cref="Children"/> and its <see cref="Command"/> simply toggles
/// <see cref="IsExpanded"/>.</description>
/// </item>
/// <item>
/// <description>A <b>leaf</b> has no children; its <see cref="Command"/> is the menu item's
/// action — open a page, or run a dialog-opening command.</description>
/// </item>
/// </list>
/// </para>
/// </remarks>
public class NavItemViewModel : ReactiveObject
{
    private bool _isExpanded;
    private bool? _isChecked;

    /// <summary>
    /// Initializes a <see cref="NavItemViewModel"/> — use the factory helpers
    /// (<see cref="Leaf"/>, <see cref="Submenu"/>) instead.
    /// </summary>
    private NavItemViewModel(string key, string caption, Action? execute,
        IEnumerable<NavItemViewModel> children)
    {
        Key = key;
        Caption = caption;
        // A null children sequence becomes an empty collection, so a leaf always has zero children
        // and IsLeaf holds for it.
        Children = new ReadOnlyObservableCollection<NavItemViewModel>(
            [.. children ?? []]);
        // With no action the command toggles expansion; this is how a submenu node gets its
        // activation.
        Command = ReactiveCommand.Create(execute ?? ToggleExpanded);
    }

    /// <summary>
    /// A leaf entry — a caption that runs <paramref name="execute"/> when activated.
    /// </summary>
    /// <param name="key">An item key.</param>
    /// <param name="caption">The label shown for the entry.</param>
    /// <param name="execute">Invoked when the leaf is activated (opens a page, runs a command).</param>
    /// <param name="shortcut">An optional shortcut badge (e.g. <c>"CTRL + F"</c>).</param>
    public static NavItemViewModel Leaf(string key, string caption, Action execute,
        string? shortcut = null)
    {
        ArgumentNullException.ThrowIfNull(execute);
        return new NavItemViewModel(key, caption, execute, null) { Shortcut = shortcut };
    }

    /// <summary>
    /// A <b>checkable</b> leaf entry whose <see cref="IsChecked"/> state drives a check glyph.
    /// </summary>
    /// <param name="key">An item key.</param>
    /// <param name="caption">The label shown for the entry.</param>
    /// <param name="isChecked">The initial toggle state.</param>
    /// <param name="execute">
    /// Invoked with this item when activated; it is expected to flip, persist and — if
    /// needed — confirm <see cref="IsChecked"/> itself.
    /// </param>
    public static NavItemViewModel Check(string key, string caption, bool isChecked,
        Action<NavItemViewModel> execute)
    {
        ArgumentNullException.ThrowIfNull(execute);
        NavItemViewModel? item = null;
        // The lambda captures the variable, not its value, so it reads the finished item when the
        // command runs; item is assigned before any activation can happen.
        item = new NavItemViewModel(key, caption, () => execute(item!), null)
        {
            _isChecked = isChecked,
        };
        return item;
    }

    /// <summary>
    /// A group node over the given children. A lone leaf child is returned as is.
    /// Null when there is nothing under it — the caller drops the empty group.
    /// </summary>
    public static NavItemViewModel? Group(string key, string caption, params NavItemViewModel?[] children)
    {
        // Null children are dropped first, so optional entries can be passed straight in and the
        // count reflects only real ones.
        var kept = children.Where(c => c is not null).ToList();
        // With zero kept children no group is made; one leaf child replaces the group, so a
        // single-entry group never adds a level. A single child that is itself a submenu is still
        // wrapped.
        return kept.Count switch
        {
            0 => null,
            1 when kept[0]!.IsLeaf => kept[0],
            _ => new NavItemViewModel(key, caption, null, kept),
        };
    }

    /// <summary>
    /// A <b>submenu</b> with
    /// <see cref="Children"/> — or <see langword="null"/> when there is nothing under it, so the
    /// caller can drop empty sections.
    /// </summary>
    /// <param name="key">An item key.</param>
    /// <param name="caption">The label shown over the submenu.</param>
    /// <param name="children">The submenu entries, in display order.</param>
    public static NavItemViewModel? Submenu(string key, string caption, params NavItemViewModel?[] children)
    {
        var kept = children.Where(c => c is not null).ToList();
        // Unlike Group, a submenu always wraps its children, even a single leaf.
        return kept.Count == 0 ? null : new NavItemViewModel(key, caption, null, kept);
    }

    /// <summary>The stable key of the entry.</summary>
    public string Key { get; }

    /// <summary>The label shown for the entry.</summary>
    public string Caption { get; }

    /// <summary>An optional shortcut badge (e.g. <c>"CTRL + F"</c>), or <see langword="null"/>.</summary>
    public string? Shortcut { get; private init; }

    /// <summary>The child entries of a submenu; empty for a leaf.</summary>
    public ReadOnlyObservableCollection<NavItemViewModel> Children { get; }

    /// <summary>True when this entry makes an action rather than containing further items.</summary>
    public bool IsLeaf => Children.Count == 0;

    /// <summary>
    /// True for a checkable leaf — one created with the checked state; a plain leaf has no
    /// toggle. <see cref="Check"/> sets it once for the life of the item.
    /// </summary>
    public bool IsCheckable => _isChecked is not null;

    /// <summary>
    /// The activation — a leaf runs its action, a submenu toggles expansion.
    /// </summary>
    public ReactiveCommand<Unit, Unit> Command { get; }

    /// <summary>Whether this submenu is expanded.</summary>
    public bool IsExpanded
    {
        get => _isExpanded;
        set => this.RaiseAndSetIfChanged(ref _isExpanded, value);
    }

    /// <summary>
    /// Whether a checkable leaf is on. Always <see langword="false"/> for a plain entry
    /// until set.
    /// </summary>
    public bool IsChecked
    {
        // A plain entry has no stored state, so it reads as unchecked.
        get => _isChecked ?? false;
        set
        {
            // Comparing the nullable field means the first assignment on a plain entry sets a
            // value and raises, and from then on IsCheckable is true.
            if (_isChecked == value) return;
            _isChecked = value;
            this.RaisePropertyChanged();
        }
    }

    /// <summary>Flattens this subtree in pre-order (self first), for filtering and search.</summary>
    public IEnumerable<NavItemViewModel> SelfAndDescendants()
    {
        yield return this;
        // Recursive pre-order: parent before children, children in display order.
        foreach (var child in Children.SelectMany(c => c.SelfAndDescendants()))
            yield return child;
    }

    /// <summary>Toggles <see cref="IsExpanded"/> — a submenu's own activation.</summary>
    private void ToggleExpanded() => IsExpanded = !IsExpanded;

    /// <summary>Returns the item's key, for diagnostics.</summary>
    public override string ToString() => Key;
}
