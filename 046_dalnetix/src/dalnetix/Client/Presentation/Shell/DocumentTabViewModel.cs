namespace dalnetix.Client.Presentation.Shell;

using ReactiveUI;

/// <summary>
/// One document tab: the hosted content (a form, a shell document or a
/// <see cref="DeferredTabContent">placeholder</see>), its title, pin/active state and the
/// descriptor it is reopened by.
/// </summary>
public class DocumentTabViewModel : ReactiveObject
{
    private string _title;
    private RestoreDescriptor? _restore;
    private bool _isPinned;
    private bool _isActive;

    public DocumentTabViewModel(object content, string title, RestoreDescriptor? restore)
    {
        Content = content;
        _title = title;
        _restore = restore;
    }

    public object Content { get; }

    public string Title
    {
        get => _title;
        set => this.RaiseAndSetIfChanged(ref _title, value);
    }

    /// <summary>How the tab is reopened on the next start; null for a tab that is not.</summary>
    public RestoreDescriptor? Restore
    {
        get => _restore;
        set => this.RaiseAndSetIfChanged(ref _restore, value);
    }

    public bool IsPinned
    {
        get => _isPinned;
        internal set => this.RaiseAndSetIfChanged(ref _isPinned, value);
    }

    public bool IsActive
    {
        get => _isActive;
        internal set => this.RaiseAndSetIfChanged(ref _isActive, value);
    }

    /// <summary>True while the tab shows a restored placeholder instead of its contents.</summary>
    public bool IsDeferred => Content is DeferredTabContent;

    public override string ToString() => Title;
}
