using dalnetix.Core.Values.Warehouse;
using dalnetix.Core.Objects.Warehouse;
using ReactiveUI;

namespace dalnetix.Client.Win.App.Forms.Warehouse;

/// <summary>
/// A row of the warehouse selection tree. Stands for an OrgUnit (<see cref="Warehouse"/> is
/// empty) or for a warehouse of a user (<see cref="Warehouse"/> holds the warehouse).
/// </summary>
public sealed class WarehouseTreeNode : ReactiveObject
{
   /// <summary>
   /// One shared empty list, so leaf nodes need no list of their own.
   /// </summary>
   private static readonly IReadOnlyList<WarehouseTreeNode> NoChildren = Array.Empty<WarehouseTreeNode>();

   // Segoe MDL2 Assets glyphs
   private const string OrgUnitGlyph = "\uE8B7";
   private const string PersonalWarehouseGlyph = "\uE77B";
   private const string OtherWarehouseGlyph = "\uE7B8";

   private List<WarehouseTreeNode> _children;
   private bool _isExpanded;
   private bool _isSelected;
   private bool _isVisible = true;
   private bool? _isChecked = false;

   private WarehouseTreeNode(WarehouseTreeNode parent, string name)
   {
      Parent = parent;
      Name = name;
      // Depth is fixed at creation, so a node is never moved to another parent.
      Depth = parent == null ? 0 : parent.Depth + 1;
   }

   /// <summary>A row for an OrgUnit.</summary>
   public static WarehouseTreeNode ForOrgUnit(WarehouseTreeNode parent, string name) =>
      new(parent, name) { Glyph = OrgUnitGlyph };

   /// <summary>A row for the warehouse of a user (personal warehouse icon vs. other warehouses).</summary>
   public static WarehouseTreeNode ForWarehouse(WarehouseTreeNode parent, string userName,
      WarehouseVO warehouse, bool isPersonal) =>
      new(parent, userName) { Warehouse = warehouse, Glyph = isPersonal ? PersonalWarehouseGlyph : OtherWarehouseGlyph };

   public WarehouseTreeNode Parent { get; }
   public int Depth { get; }

   /// <summary>The warehouse this user row is about - null for OrgUnit rows.</summary>
   public WarehouseVO Warehouse { get; private init; }

   /// <summary>True for OrgUnit rows.</summary>
   public bool IsOrgUnit => Warehouse == null;

   /// <summary>True for warehouse (user) rows.</summary>
   public bool IsUser => Warehouse != null;

   /// <summary>The icon shown in front of the name.</summary>
   public string Glyph { get; private init; }

   /// <summary>The OrgUnit name or the name of the user.</summary>
   public string Name { get; }

   public string Detail => null;

   public bool IsInactive => false;

   public IReadOnlyList<WarehouseTreeNode> Children => _children ?? NoChildren;

   internal void AddChild(WarehouseTreeNode child) => (_children ??= new List<WarehouseTreeNode>()).Add(child);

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

   public bool IsVisible
   {
      get => _isVisible;
      set => this.RaiseAndSetIfChanged(ref _isVisible, value);
   }

   /// <summary>
   /// Multi selection state of the tree - parent nodes are in the third state when only some of
   /// their children are checked. Setting the state cascades to all children.
   /// </summary>
   public bool? IsChecked
   {
      get => _isChecked;
      // The UI can only set true or false; null is treated as unchecked and then cascades down.
      set => SetChecked(value.GetValueOrDefault(), true, true);
   }

   /// <summary>Notifies the owning tree view model when the check state of the node changed (by the user or by a cascade).</summary>
   internal Action CheckedChanged { get; set; }

   internal void SetChecked(bool? value, bool updateChildren, bool updateParents)
   {
      // Stops the cascade from looping, because a child updating its parent reaches this check
      // when nothing changed.
      if (_isChecked == value)
      {
         return;
      }

      _isChecked = value;

      // The third state is never pushed down; only true or false overwrites the children.
      if (updateChildren && value.HasValue && _children != null)
      {
         foreach (var child in _children)
         {
            // Children do not update their parent one by one; the parent already holds the final
            // value.
            child.SetChecked(value, true, false);
         }
      }

      // Parents are updated before this node raises its own change events.
      if (updateParents)
      {
         Parent?.UpdateCheckedFromChildren();
      }

      this.RaisePropertyChanged(nameof(IsChecked));
      CheckedChanged?.Invoke();
   }

   private void UpdateCheckedFromChildren()
   {
      // Only called from a child, so _children is never null here. Example: checked, unchecked
      // gives null; all unchecked gives false.
      bool? state = _children.All(c => c.IsChecked.GetValueOrDefault()) ? true
         : _children.All(c => c.IsChecked == false) ? false
         : null;

      // Recursion goes on up to the root, but never back down.
      SetChecked(state, false, true);
   }

   /// <summary>Expands all parents of this node.</summary>
   public void ExpandParents()
   {
      for (var parent = Parent; parent != null; parent = parent.Parent)
      {
         parent.IsExpanded = true;
      }
   }

   /// <summary>This node and all of its descendants.</summary>
   public IEnumerable<WarehouseTreeNode> DescendantsAndSelf()
   {
      yield return this;
      foreach (var child in Children)
      {
         foreach (var descendant in child.DescendantsAndSelf())
         {
            yield return descendant;
         }
      }
   }

   public override string ToString() => Name;
}
