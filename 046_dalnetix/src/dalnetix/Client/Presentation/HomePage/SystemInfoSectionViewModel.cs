using System.Collections.ObjectModel;

namespace dalnetix.Client.Presentation.HomePage;

/// <summary>
/// System info section: collects the actual system messages into a categorized
/// summary.
/// </summary>
public sealed class SystemInfoSectionViewModel : HomeSectionViewModel
{
    public ObservableCollection<SystemInfoGroup> Groups { get; } = [];

    public SystemInfoSectionViewModel(HomeSectionPlacement placement, string? caption)
        : base(placement, caption)
    {
    }

    /// <summary>
    /// Loads the summary, aggregated from the actual system messages.
    /// </summary>
    public void SetMessages(IEnumerable<HomeSystemMessage> messages, DateTime today)
    {
        Groups.Clear();
        // Grouping and filtering are left to the summary builder; this section only copies its
        // result and derives emptiness from it.
        foreach (var group in SystemMessageSummaryBuilder.Build(messages, today))
        {
            Groups.Add(group);
        }

        IsEmpty = Groups.Count == 0;
    }
}
