using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using ReactiveUI;

namespace dalnetix.Client.Presentation.SalesData;

/// <summary>
/// Only IsValue nodes give ids to GetCheckedIds and IsDefault. Other nodes are grouping rows whose
/// state follows their children.
/// </summary>
public sealed record FilterNodeData(Guid Id, string Name, bool IsValue = true)
{
    public IReadOnlyList<FilterNodeData> Children { get; init; } = [];

    public bool IsInactive { get; init; }
}

// One node of the filter tree.
public sealed class CheckTreeNode : ReactiveObject
{
    private static readonly IReadOnlyList<CheckTreeNode> NoChildren = [];

    private readonly CheckTreeViewModel _owner;
    private List<CheckTreeNode> _children;
    private bool _isExpanded;
    private bool? _isChecked = false;

    internal CheckTreeNode(CheckTreeViewModel owner, CheckTreeNode parent, FilterNodeData data)
    {
        _owner = owner;
        Parent = parent;
        Depth = parent == null ? 0 : parent.Depth + 1;

        Id = data.Id;
        Name = data.Name;
        IsValue = data.IsValue;
        IsInactive = data.IsInactive;
    }

    public CheckTreeNode Parent { get; }

    public int Depth { get; }

    public Guid Id { get; }

    public string Name { get; }

    public bool IsValue { get; }

    public bool IsInactive { get; }

    public IReadOnlyList<CheckTreeNode> Children => _children ?? NoChildren;

    /// <summary>
    /// True only once AddChild has run, so data with an empty Children list gives a leaf.
    /// </summary>
    public bool HasChildren => _children != null;

    internal void AddChild(CheckTreeNode child) =>
        (_children ??= []).Add(child);

    public bool IsExpanded
    {
        get => _isExpanded;
        set
        {
            // This guard keeps the owner from rebuilding rows when the value is unchanged.
            if (_isExpanded == value)
                return;
            this.RaiseAndSetIfChanged(ref _isExpanded, value);
            _owner.OnExpandedChanged();
        }
    }

    public bool? IsChecked
    {
        get => _isChecked;
        set
        {
            // A null from a three-state checkbox becomes false, so the user can only check or
            // uncheck. The indeterminate state comes only from children.
            SetChecked(value ?? false, updateChildren: true, updateParents: true);
            _owner.OnCheckedChanged();
        }
    }

    internal void SetChecked(bool? value, bool updateChildren, bool updateParents)
    {
        // Children are set first with updateParents off, so ancestors are recomputed once from
        // this node, not once per child. A null value is never pushed down.
        if (updateChildren && value != null && _children != null)
            foreach (var child in _children)
                child.SetChecked(value, updateChildren: true, updateParents: false);

        if (_isChecked != value)
        {
            _isChecked = value;
            this.RaisePropertyChanged(nameof(IsChecked));
        }

        if (updateParents)
            Parent?.UpdateCheckedFromChildren();
    }

    // Sets this node from the check list during a bulk reload: a node in the
    // list is checked, otherwise its state follows its children.
    internal void SetCheckedFromChildren(bool isInList)
    {
        // No change is raised on the parent here. SetFromList visits children before their parent,
        // so each parent sees the final child states.
        var value = isInList ? true : StateOfChildren();
        if (_isChecked != value)
        {
            _isChecked = value;
            this.RaisePropertyChanged(nameof(IsChecked));
        }
    }

    private void UpdateCheckedFromChildren() =>
        SetChecked(StateOfChildren(), updateChildren: false, updateParents: true);

    /// <summary>
    /// A leaf gives false. All children checked gives true, all unchecked gives false, and any mix
    /// gives null; for example, 2 of 3 checked gives null.
    /// </summary>
    private bool? StateOfChildren()
    {
        if (_children == null)
            return false;
        if (_children.All(c => c.IsChecked == true))
            return true;
        return _children.All(c => c.IsChecked == false) ? false : null;
    }

    // This node and every node below it, in tree order.
    public IEnumerable<CheckTreeNode> DescendantsAndSelf()
    {
        yield return this;
        foreach (var child in Children)
            foreach (var node in child.DescendantsAndSelf())
                yield return node;
    }

    public override string ToString() => Name;
}

// Checkbox/tri-state tree over hierarchical lookups; selections are stored as Guid ids.
public sealed class CheckTreeViewModel : ReactiveObject
{
    private readonly bool _countOnlyLeaves;
    private readonly Subject<Unit> _changed = new();
    private List<CheckTreeNode> _roots = [];
    private HashSet<Guid> _defaults = [];
    /// <summary>
    /// A nesting counter. While it is above zero, OnCheckedChanged is ignored, so counts and
    /// SelectionChanged fire once after a bulk change.
    /// </summary>
    private int _updating;
    private string _searchText;

    // Rows currently shown: the (possibly filtered) roots in tree order, descending
    // only into expanded nodes.
    public IReadOnlyList<CheckTreeNode> Rows { get; private set; } = [];

    // True when no root has children.
    public bool IsFlat { get; private set; } = true;

    // Whether the current selection is exactly the defaults.
    public bool IsDefault { get; private set; } = true;

    public CheckTreeViewModel(bool countOnlyLeaves = false)
    {
        _countOnlyLeaves = countOnlyLeaves;

        SelectAllCommand = ReactiveCommand.Create(() => CheckVisible(true));
        SelectNoneCommand = ReactiveCommand.Create(() => CheckVisible(false));
        SelectDefaultsCommand = ReactiveCommand.Create(Reset);

        // Filters as the user types. The first (initial) value is skipped:
        // Load builds the rows anyway.
        this.WhenAnyValue(vm => vm.SearchText)
            .Skip(1)
            .Subscribe(_ => RefreshRows());
    }

    public IReadOnlyList<CheckTreeNode> Roots => _roots;

    public string SearchText
    {
        get => _searchText;
        set => this.RaiseAndSetIfChanged(ref _searchText, value);
    }

    // How many of the (leaf) nodes in the whole tree are checked.
    public int CheckedCount { get; private set; }

    public int TotalCount { get; private set; }

    // "checked/total".
    public string Summary => $"{CheckedCount}/{TotalCount}";

    public bool HasDefaults { get; set; }

    public IObservable<Unit> SelectionChanged => _changed;

    public ReactiveCommand<Unit, Unit> SelectAllCommand { get; }

    public ReactiveCommand<Unit, Unit> SelectNoneCommand { get; }

    public ReactiveCommand<Unit, Unit> SelectDefaultsCommand { get; }

    // Rebuilds the node tree from a query's hierarchy. defaults is the
    // default-selected id set.
    public void Load(IEnumerable<FilterNodeData> roots, IEnumerable<Guid> defaults)
    {
        // New nodes start collapsed and unchecked, and the old tree with its expansion state is
        // dropped.
        _roots = roots.Select(r => Create(null, r)).ToList();
        _defaults = new HashSet<Guid>(defaults ?? []);
        IsFlat = _roots.All(r => !r.HasChildren);
        this.RaisePropertyChanged(nameof(Roots));
        this.RaisePropertyChanged(nameof(IsFlat));
        // Applies the defaults and raises SelectionChanged once, before rows are built.
        SetCheckedIds(_defaults);
        RefreshRows();
    }

    // Updates the reset target. The visible checkbox state does not move; call
    // Reset when the target should also become selected.
    public void SetDefaults(IEnumerable<Guid> defaults)
    {
        // Only IsDefault can change here; SelectionChanged is not raised.
        _defaults = new HashSet<Guid>(defaults ?? []);
        UpdateCounts();
    }

    private CheckTreeNode Create(CheckTreeNode parent, FilterNodeData data)
    {
        var node = new CheckTreeNode(this, parent, data);
        foreach (var child in data.Children)
            node.AddChild(Create(node, child));
        return node;
    }

    private IEnumerable<CheckTreeNode> AllNodes => _roots.SelectMany(r => r.DescendantsAndSelf());

    public List<Guid> GetCheckedIds() => AllNodes
        .Where(n => n.IsValue && n.IsChecked == true)
        .Select(n => n.Id)
        .Distinct()
        .ToList();

    // Selects exactly the given ids, unchecking others. An empty set or null
    // selects nothing.
    public void SetCheckedIds(IEnumerable<Guid> ids)
    {
        var set = ids == null ? [] : new HashSet<Guid>(ids);
        _updating++;
        try
        {
            foreach (var root in _roots)
                SetFromList(root, set);
        }
        finally
        {
            _updating--;
        }
        OnCheckedChanged();
    }

    // Every node is set from the id list bottom-up; a node not in the list
    // takes its state from its children.
    private static void SetFromList(CheckTreeNode node, HashSet<Guid> ids)
    {
        foreach (var child in node.Children)
            SetFromList(child, ids);
        // A node outside the list takes its children's state. So a value node whose children are
        // all listed ends up checked, and GetCheckedIds returns its id too.
        node.SetCheckedFromChildren(node.IsValue && ids.Contains(node.Id));
    }

    public void CheckAll() => SetChecked(AllNodes, true);

    public void Reset() => SetCheckedIds(_defaults);

    // With an active search only the matching rows are set; otherwise every root.
    private void CheckVisible(bool check)
    {
        // While searching, Rows also holds every descendant of a match, and those are set along
        // with their match anyway. Ancestor rows that don't match are left out and recomputed from
        // their children.
        var nodes = string.IsNullOrWhiteSpace(SearchText)
            ? _roots
            : Rows.Where(Matches).ToList();
        SetChecked(nodes, check);
    }

    private void SetChecked(IEnumerable<CheckTreeNode> nodes, bool check)
    {
        _updating++;
        try
        {
            foreach (var node in nodes.ToList())
                node.SetChecked(check, updateChildren: true, updateParents: true);
        }
        finally
        {
            _updating--;
        }
        OnCheckedChanged();
    }

    internal void OnCheckedChanged()
    {
        if (_updating > 0)
            return;
        UpdateCounts();
        _changed.OnNext(Unit.Default);
    }

    // Expanding or collapsing only changes which rows exist.
    internal void OnExpandedChanged()
    {
        // While searching, rows ignore expansion, so no rebuild is needed.
        if (_updating == 0 && string.IsNullOrWhiteSpace(SearchText))
            RefreshRows();
    }

    private void UpdateCounts()
    {
        int total = 0, checkedCount = 0;
        foreach (var node in AllNodes)
        {
            // Example: one root with three leaves, two of them checked. Counting leaves only gives
            // 2/3. Otherwise the indeterminate root counts as well, but not as checked, giving
            // 2/4.
            if (_countOnlyLeaves && node.HasChildren)
                continue;
            total++;
            if (node.IsChecked == true)
                checkedCount++;
        }

        CheckedCount = checkedCount;
        TotalCount = total;
        IsDefault = new HashSet<Guid>(GetCheckedIds()).SetEquals(_defaults);
        this.RaisePropertyChanged(nameof(CheckedCount));
        this.RaisePropertyChanged(nameof(TotalCount));
        this.RaisePropertyChanged(nameof(Summary));
        this.RaisePropertyChanged(nameof(IsDefault));
    }

    // Case-insensitive match of the search text in a node's name.
    private bool Matches(CheckTreeNode node) =>
        node.Name?.IndexOf(SearchText.Trim(), StringComparison.CurrentCultureIgnoreCase) >= 0;

    // Recomputes the visible rows: DFS over roots in tree order, descending into
    // expanded nodes (or, while searching, only matches and their ancestors).
    private void RefreshRows()
    {
        var rows = new List<CheckTreeNode>();
        var searching = !string.IsNullOrWhiteSpace(SearchText);

        foreach (var root in _roots)
        {
            if (searching)
                AddMatches(root, rows);
            else
                AddExpanded(root, rows);
        }

        Rows = rows;
        this.RaisePropertyChanged(nameof(Rows));
    }

    private static void AddExpanded(CheckTreeNode node, List<CheckTreeNode> rows)
    {
        rows.Add(node);
        if (!node.IsExpanded)
            return;
        foreach (var child in node.Children)
            AddExpanded(child, rows);
    }

    // Adds every node in this subtree that matches (with its descendants), or is a
    // branch above a match (placed before the match, so the tree keeps its
    // parent-above-child order).
    private bool AddMatches(CheckTreeNode node, List<CheckTreeNode> rows)
    {
        if (Matches(node))
        {
            // A match brings its whole subtree, whether expanded or not.
            rows.AddRange(node.DescendantsAndSelf());
            return true;
        }

        var mark = rows.Count;
        var under = false;
        foreach (var child in node.Children)
            under |= AddMatches(child, rows);

        if (under)
            rows.Insert(mark, node);

        return under;
    }
}
