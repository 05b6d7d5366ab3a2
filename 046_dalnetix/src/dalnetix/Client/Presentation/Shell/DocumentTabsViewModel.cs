namespace dalnetix.Client.Presentation.Shell;

using System.Collections.ObjectModel;
using System.Reactive;
using ReactiveUI;

/// <summary>
/// The document tab strip: opens, activates, pins, replaces and closes tabs, and keeps
/// track of the active one.
/// </summary>
public class DocumentTabsViewModel : ReactiveObject
{
    private readonly ObservableCollection<DocumentTabViewModel> _tabs = new();
    private DocumentTabViewModel? _activeTab;

    public DocumentTabsViewModel()
    {
        Tabs = new ReadOnlyObservableCollection<DocumentTabViewModel>(_tabs);
        NextCommand = ReactiveCommand.Create(() => Step(1));
        PreviousCommand = ReactiveCommand.Create(() => Step(-1));
    }

    /// <summary>The open tabs in strip order.</summary>
    public ReadOnlyObservableCollection<DocumentTabViewModel> Tabs { get; }

    /// <summary>The selected tab, or null when no tab is open.</summary>
    public DocumentTabViewModel? ActiveTab
    {
        get => _activeTab;
        set
        {
            if (ReferenceEquals(_activeTab, value))
                return;
            if (_activeTab is not null)
                _activeTab.IsActive = false;
            _activeTab = value;
            if (_activeTab is not null)
                _activeTab.IsActive = true;
            this.RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Asked before a tab is closed; false keeps the tab. Without it every close succeeds.
    /// </summary>
    public Func<DocumentTabViewModel, bool>? TryCloseContent { get; set; }

    /// <summary>Raised after a tab was added (and activated, when asked to be).</summary>
    public event EventHandler<DocumentTabViewModel>? TabOpened;

    /// <summary>Ctrl+Tab: the next tab, wrapping around.</summary>
    public ReactiveCommand<Unit, Unit> NextCommand { get; }

    /// <summary>Ctrl+Shift+Tab: the previous tab, wrapping around.</summary>
    public ReactiveCommand<Unit, Unit> PreviousCommand { get; }

    public DocumentTabViewModel Open(object content, string title, RestoreDescriptor? restore = null,
        bool pinned = false, bool activate = true)
    {
        var tab = new DocumentTabViewModel(content, title, restore) { IsPinned = pinned };
        _tabs.Add(tab);
        if (activate || ActiveTab is null)
            ActiveTab = tab;
        TabOpened?.Invoke(this, tab);
        return tab;
    }

    public void Activate(DocumentTabViewModel tab)
    {
        if (_tabs.Contains(tab))
            ActiveTab = tab;
    }

    public void SetPinned(DocumentTabViewModel tab, bool pinned) => tab.IsPinned = pinned;

    /// <summary>The tab hosting the content, or null.</summary>
    public DocumentTabViewModel? Find(object content) =>
        _tabs.FirstOrDefault(t => ReferenceEquals(t.Content, content));

    /// <summary>
    /// Closes the tab unless <see cref="TryCloseContent"/> refuses; true when it is gone.
    /// </summary>
    public bool Close(DocumentTabViewModel tab)
    {
        if (TryCloseContent is not null && !TryCloseContent(tab))
            return false;
        Remove(tab);
        return true;
    }

    /// <summary>Takes the tab out without asking; the neighbour of an active tab becomes active.</summary>
    public void Remove(DocumentTabViewModel tab)
    {
        int index = _tabs.IndexOf(tab);
        if (index < 0)
            return;
        _tabs.RemoveAt(index);
        if (ReferenceEquals(ActiveTab, tab))
            ActiveTab = _tabs.Count == 0 ? null : _tabs[Math.Min(index, _tabs.Count - 1)];
    }

    /// <summary>
    /// Puts <paramref name="tab"/> where <paramref name="placeholder"/> stands, with its pin, and
    /// drops the placeholder.
    /// </summary>
    public void Replace(DocumentTabViewModel placeholder, DocumentTabViewModel tab)
    {
        if (ReferenceEquals(placeholder, tab))
            return;
        int index = _tabs.IndexOf(placeholder);
        if (index < 0)
            return;
        bool wasActive = ReferenceEquals(ActiveTab, placeholder);
        _tabs.Remove(tab);
        index = _tabs.IndexOf(placeholder);
        _tabs[index] = tab;
        tab.IsPinned = placeholder.IsPinned;
        if (wasActive)
            ActiveTab = tab;
    }

    private void Step(int delta)
    {
        if (_tabs.Count == 0)
            return;
        int index = ActiveTab is null ? 0 : _tabs.IndexOf(ActiveTab);
        ActiveTab = _tabs[((index + delta) % _tabs.Count + _tabs.Count) % _tabs.Count];
    }
}
