/*
 * Fetches the linked documents for this section's link type and language from the home page
 * backend and lists them as HomeLinkItem rows, sorted by Order and then by name ignoring case. The
 * link type is fixed in the constructor from the placement kind, and OpenCommand hands the chosen
 * row's link back to the backend.
 */
using System.Collections.ObjectModel;
using System.Reactive;
using ReactiveUI;

namespace dalnetix.Client.Presentation.HomePage;

/// <summary>
/// One linked document item, with its icon.
/// </summary>
public sealed record HomeLinkItem(string Name, byte[]? Icon, HomeLink Link);

/// <summary>
/// Reports and online reports sections: a document list with a per-item
/// open action.
/// </summary>
public sealed class LinksSectionViewModel : HomeSectionViewModel
{
    private readonly IHomePageBackend _backend;

    public ObservableCollection<HomeLinkItem> Items { get; } = [];

    public LinksSectionViewModel(
        HomeSectionPlacement placement,
        string? caption,
        IHomePageBackend backend) : base(placement, caption)
    {
        _backend = backend;

        // Any kind other than OnlineReports, not just Reports, asks the backend for the REPORTS
        // type.
        LinkTypeKey = placement.Kind == HomeSectionKind.OnlineReports
            ? "ONLINE_REPORTS"
            : "REPORTS";

        OpenCommand = ReactiveCommand.Create<HomeLinkItem>(item => backend.OpenLink(item.Link));
    }

    public string LinkTypeKey { get; }

    public ReactiveCommand<HomeLinkItem, System.Reactive.Unit> OpenCommand { get; }

    public async Task LoadAsync(string language)
    {
        var links = await _backend.GetLinksAsync(LinkTypeKey, language);

        // Items is cleared only after the await, so the previous list stays visible while the
        // request runs.
        Items.Clear();
        foreach (var link in links
                     .OrderBy(l => l.Order)
                     .ThenBy(l => l.Name, StringComparer.CurrentCultureIgnoreCase))
        {
            Items.Add(new HomeLinkItem(link.Name, link.Icon, link));
        }

        // An empty result from the backend leaves Items empty and marks the section empty.
        IsEmpty = Items.Count == 0;
    }
}
