namespace dalnetix.Client.Presentation.Shell;

using System.Collections.ObjectModel;
using ReactiveUI;

/// <summary>
/// One navigation panel of the shell (the rail or the account menu): its top-level
/// <see cref="NavItemViewModel">entries</see>, with lookup and execution by item key.
/// </summary>
public class NavigationViewModel : ReactiveObject
{
    /// <summary>Null entries (empty sections) are dropped.</summary>
    public NavigationViewModel(IEnumerable<NavItemViewModel> items)
    {
        Items = new ReadOnlyObservableCollection<NavItemViewModel>(
            new ObservableCollection<NavItemViewModel>((items ?? []).Where(i => i is not null)));
    }

    /// <summary>The top-level entries in display order.</summary>
    public ReadOnlyObservableCollection<NavItemViewModel> Items { get; }

    /// <summary>The entry with the key anywhere in the tree, or null.</summary>
    public NavItemViewModel? Find(string key) =>
        Items.SelectMany(i => i.SelfAndDescendants()).FirstOrDefault(i => i.Key == key);

    /// <summary>Runs the leaf with the key; false when there is no such leaf.</summary>
    public bool Execute(string key)
    {
        var item = Find(key);
        if (item is null || !item.IsLeaf)
            return false;
        ((System.Windows.Input.ICommand)item.Command).Execute(null);
        return true;
    }
}
