using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using dalnetix.Client.Presentation.SalesData;
using ReactiveUI;

namespace dalnetix.Client.Smart.Shared;

/// <summary>
/// View-model for one check list filter of a list page: a labelled check tree whose nodes stand
/// for the items it was loaded with (states, types, districts, products...). The checked
/// selection is kept as ids by the tree; GetChecked maps them back to the loaded items.
/// </summary>
public sealed class ChecklistFilter : ReactiveObject
{
    private readonly Dictionary<Guid, object> _items = new();

    /// <param name="label">Caption of the filter.</param>
    /// <param name="countOnlyLeaves">Whether the tree counts only its leaves (product trees with
    /// group nodes) or every node.</param>
    public ChecklistFilter(string label, bool countOnlyLeaves = false)
    {
        Label = label;
        Tree = new CheckTreeViewModel(countOnlyLeaves);
        ClearCommand = ReactiveCommand.Create(Reset);
        // The summaries follow every selection change of the tree.
        Tree.SelectionChanged.Subscribe(_ => RaiseSelection());
    }

    public string Label { get; }

    public CheckTreeViewModel Tree { get; }

    public ReactiveCommand<Unit, Unit> ClearCommand { get; }

    /// <summary>Nothing is checked: the filter restricts nothing.</summary>
    public bool IsEmpty => Tree.GetCheckedIds().Count == 0;

    /// <summary>Every value node of the tree is checked.</summary>
    public bool AreAllChecked => Tree.Roots.SelectMany(r => r.DescendantsAndSelf())
        .Where(n => n.IsValue).All(n => n.IsChecked == true);

    /// <summary>The selection equals the defaults it was loaded with.</summary>
    public bool IsDefault => Tree.IsDefault;

    /// <summary>"checked/total", or null when nothing is checked.</summary>
    public string Summary => IsEmpty ? null : Tree.Summary;

    /// <summary>
    /// Loads a flat list: each item becomes a node named by <paramref name="name"/>; the items in
    /// <paramref name="defaults"/> are checked now and again on every Reset.
    /// </summary>
    public void Load<T>(IEnumerable<T> items, Func<T, Guid> id, Func<T, string> name, IEnumerable<T> defaults = null)
    {
        var list = (items ?? Enumerable.Empty<T>()).Where(i => i != null).ToList();
        _items.Clear();
        var nodes = new List<FilterNodeData>();
        foreach (var item in list)
        {
            var key = id(item);
            // An id listed twice gives one node; the first item wins.
            if (_items.ContainsKey(key))
                continue;
            _items[key] = item;
            nodes.Add(new FilterNodeData(key, name(item)));
        }

        Tree.Load(nodes, (defaults ?? Enumerable.Empty<T>()).Where(d => d != null).Select(id).ToList());
        RaiseSelection();
    }

    /// <summary>
    /// Loads a hierarchy (product groups with products, distributors...): the selection of such a
    /// tree is read through Tree.GetCheckedIds.
    /// </summary>
    public void LoadTree(IEnumerable<FilterNodeData> roots, IEnumerable<Guid> defaults = null)
    {
        _items.Clear();
        Tree.Load(roots ?? Enumerable.Empty<FilterNodeData>(), defaults ?? Enumerable.Empty<Guid>());
        RaiseSelection();
    }

    /// <summary>The loaded items whose nodes are checked, in tree order, of the given type.</summary>
    public List<T> GetChecked<T>() => Tree.GetCheckedIds()
        .Where(_items.ContainsKey)
        .Select(i => _items[i])
        .OfType<T>()
        .ToList();

    /// <summary>Checks exactly the given items (by id); null checks nothing.</summary>
    public void SetChecked<T>(IEnumerable<T> items, Func<T, Guid> id) =>
        Tree.SetCheckedIds(items?.Where(i => i != null).Select(id).ToList());

    /// <summary>Back to the defaults of the last Load.</summary>
    public void Reset() => Tree.Reset();

    private void RaiseSelection()
    {
        this.RaisePropertyChanged(nameof(IsEmpty));
        this.RaisePropertyChanged(nameof(AreAllChecked));
        this.RaisePropertyChanged(nameof(IsDefault));
        this.RaisePropertyChanged(nameof(Summary));
    }
}
