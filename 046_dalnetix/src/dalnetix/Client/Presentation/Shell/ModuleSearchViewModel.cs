namespace dalnetix.Client.Presentation.Shell;

using System.Collections.ObjectModel;
using System.Reactive;
using ReactiveUI;

/// <summary>
/// F1 module search over the shell's menus: typing filters the leaf entries of every group by
/// caption, Enter runs the selected (or first) match.
/// </summary>
public class ModuleSearchViewModel : ReactiveObject
{
    private readonly IReadOnlyList<(string? Group, NavItemViewModel Item)> _entries;
    private readonly ObservableCollection<ModuleSearchResult> _results = new();
    private string _query = string.Empty;
    private ModuleSearchResult? _selected;

    /// <summary>
    /// Each source is a group caption (null for none) and its entries; a null entry list is
    /// skipped.
    /// </summary>
    public ModuleSearchViewModel(params (string? Group, IEnumerable<NavItemViewModel>? Items)[] sources)
    {
        _entries = sources
            .Where(s => s.Items is not null)
            .SelectMany(s => s.Items!.Where(i => i is not null).SelectMany(i => i.SelfAndDescendants())
                .Where(i => i.IsLeaf)
                .Select(i => (s.Group, i)))
            .ToList();
        Results = new ReadOnlyObservableCollection<ModuleSearchResult>(_results);
        OpenCommand = ReactiveCommand.Create(Open);
    }

    /// <summary>The typed text; an empty query lists nothing.</summary>
    public string Query
    {
        get => _query;
        set
        {
            this.RaiseAndSetIfChanged(ref _query, value ?? string.Empty);
            Filter();
        }
    }

    /// <summary>The matching entries, grouped in the order of the sources.</summary>
    public ReadOnlyObservableCollection<ModuleSearchResult> Results { get; }

    public ModuleSearchResult? Selected
    {
        get => _selected;
        set => this.RaiseAndSetIfChanged(ref _selected, value);
    }

    /// <summary>Runs the selected match (or the first one) and clears the query.</summary>
    public ReactiveCommand<Unit, Unit> OpenCommand { get; }

    private void Filter()
    {
        _results.Clear();
        var words = _query.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length > 0)
        {
            foreach (var (group, item) in _entries)
            {
                if (words.All(w => (item.Caption ?? string.Empty).Contains(w, StringComparison.CurrentCultureIgnoreCase)))
                    _results.Add(new ModuleSearchResult(group, item));
            }
        }
        Selected = _results.FirstOrDefault();
    }

    private void Open()
    {
        var match = Selected ?? _results.FirstOrDefault();
        if (match is null)
            return;
        Query = string.Empty;
        ((System.Windows.Input.ICommand)match.Item.Command).Execute(null);
    }
}
