using welvolor.dalnetix.Core.Values;
using ReactiveUI;

namespace welvolor.dalnetix.Client.Win.Base.Forms.UserSelector;

/// <summary>
/// A node of the selection tree - either an org unit or a user. The tri-state checkbox:
/// <see cref="IsChecked"/> is null when some but not all descendants are checked,
/// and all bubbling follows the hierarchy.
/// </summary>
public sealed class UserTreeNode : ReactiveObject
{
    private static readonly IReadOnlyList<UserTreeNode> NoChildren = Array.Empty<UserTreeNode>();

    private List<UserTreeNode> _children;
    private bool _isExpanded;
    private bool _isSelected;
    /// <summary>
    /// Starts unchecked; null is the partial state.
    /// </summary>
    private bool? _isChecked = false;

    private UserTreeNode(UserTreeNode parent, bool isInactive)
    {
        Parent = parent;
        IsInactive = isInactive;
        // Depth is fixed at creation, so a node must be built with its final parent.
        Depth = parent == null ? 0 : parent.Depth + 1;
    }

    /// <summary>
    /// Creates a node for an org unit.
    /// </summary>
    public static UserTreeNode ForOrgUnit(UserTreeNode parent, OrgUnitInfo orgUnit, bool isInactive)
    {
        return new(parent, isInactive)
        {
            OrgUnit = orgUnit,
            Name = orgUnit.OrgUnitName
        };
    }

    /// <summary>
    /// Creates a node for a user.
    /// </summary>
    public static UserTreeNode ForUser(UserTreeNode parent, UserInfo user, string personType, bool isInactive)
    {
        return new(parent, isInactive)
        {
            User = user,
            Name = user.UserName,
            LoginName = user.LoginName,
            Detail = personType
        };
    }

    /// <summary>
    /// The parent node, null for root nodes.
    /// </summary>
    public UserTreeNode Parent { get; }

    /// <summary>
    /// The indent level, starts at 0 for root nodes.
    /// </summary>
    public int Depth { get; }

    /// <summary>
    /// The org unit, or null when the node represents a user.
    /// </summary>
    public OrgUnitInfo OrgUnit { get; private init; }

    /// <summary>
    /// The user, or null when the node represents an org unit.
    /// </summary>
    public UserInfo User { get; private init; }

    public bool IsOrgUnit => OrgUnit != null;
    public bool IsUser => User != null;

    /// <summary>
    /// Fluent icon for the node.
    /// </summary>
    public string Glyph => "\uE77B";

    public string Name { get; private init; }

    /// <summary>
    /// The login name, only set for user nodes.
    /// </summary>
    public string LoginName { get; private init; }

    /// <summary>
    /// The person type of a user - employee, customer, ... - only set for user nodes.
    /// </summary>
    public string Detail { get; private init; }

    /// <summary>
    /// True when the corresponding record is outside its validity period.
    /// </summary>
    public bool IsInactive { get; }

    public IReadOnlyList<UserTreeNode> Children => _children ?? NoChildren;

    /// <summary>
    /// The list is created on first add, so leaf nodes keep a null list and Children falls back to
    /// a shared empty list.
    /// </summary>
    internal void AddChild(UserTreeNode child) => (_children ??= []).Add(child);

    public bool IsExpanded
    {
        get => _isExpanded;
        set => this.RaiseAndSetIfChanged(ref _isExpanded, value);
    }

    public bool IsSelected
    {
        get => _isSelected;
        set => this.RaiseAndSetIfChanged(ref _isSelected, value);
    }

    /// <summary>
    /// True, false or null (partially checked) - the tri state of the checkbox.
    /// Setting a value checks or unchecks the whole subtree and updates all ancestor states.
    /// </summary>
    public bool? IsChecked
    {
        get => _isChecked;
        // A null from the checkbox is treated as unchecked, so the user can never set the partial
        // state directly.
        set => SetChecked(value ?? false, updateChildren: true, updateParents: true);
    }

    internal void SetChecked(bool? value, bool updateChildren, bool updateParents)
    {
        // Stops when the value is unchanged; this also ends the upward bubbling once an ancestor
        // already has the computed state.
        if (_isChecked == value) return;
        _isChecked = value;
        // A partial value is never pushed down, and children are told not to bubble up, so each
        // parent is recomputed once from here.
        if (updateChildren && value.HasValue && _children != null)
            foreach (var child in _children)
                child.SetChecked(value, updateChildren: true, updateParents: false);
        // Ancestors are updated before this node raises its own change event.
        if (updateParents) Parent?.UpdateCheckedFromChildren();
        this.RaisePropertyChanged(nameof(IsChecked));
    }

    private void UpdateCheckedFromChildren()
    {
        // _children is non-null here because only nodes with children are parents. All checked
        // gives true, all unchecked false, and any mix, including a partial child, gives null;
        // e.g. two of three checked gives null.
        bool? newState = _children.All(c => c.IsChecked.GetValueOrDefault()) ? true :
            _children.All(c => c.IsChecked == false) ? false : null;
        // Passes the result up with no push down, so the other children keep their states.
        SetChecked(newState, updateChildren: false, updateParents: true);
    }

    /// <summary>
    /// Expands all ancestors so the node is visible in the tree.
    /// </summary>
    public void ExpandParents()
    {
        for (var parent = Parent; parent != null; parent = parent.Parent) parent.IsExpanded = true;
    }

    /// <summary>
    /// This node and all its descendants, depth-first.
    /// </summary>
    public IEnumerable<UserTreeNode> DescendantsAndSelf()
    {
        yield return this;
        // Recursive iterators: each level adds a nested enumerator, so cost grows with depth.
        foreach (var child in Children)
        foreach (var node in child.DescendantsAndSelf())
            yield return node;
    }

    public override string ToString() => Name;
}
