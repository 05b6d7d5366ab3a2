using System.Collections.ObjectModel;
using System.Globalization;
using dalnetix.Client.Win.SharedStrings.Resources;
using ReactiveUI;

namespace dalnetix.Client.Presentation.HomePage;

/// <summary>
/// A flattened message entry, ready for display.
/// </summary>
public sealed record HomeMessageItem(string Title, string Detail, HomeMessage Message);

/// <summary>
/// News, seminar and important-info sections — dated messages sharing one
/// presentation, differing only by their location key.
/// </summary>
public sealed class MessageSectionViewModel : HomeSectionViewModel
{
    public const string NewsKey = "HP_SECTION_NEWS";
    public const string SeminarsKey = "HP_SECTION_SEMINARY";
    public const string ImportantInfoKey = "HP_SECTION_INFO";

    public ObservableCollection<HomeMessageItem> Items { get; } = [];

    public MessageSectionViewModel(
        HomeSectionPlacement placement,
        string? caption,
        IHomePageBackend backend) : base(placement, caption)
    {
        // Any kind other than Seminars or ImportantInfo falls back to the news location, so an
        // unexpected kind shows news rather than failing.
        LocationKey = placement.Kind switch
        {
            HomeSectionKind.Seminars => SeminarsKey,
            HomeSectionKind.ImportantInfo => ImportantInfoKey,
            _ => NewsKey
        };

        OpenCommand = ReactiveCommand.Create<HomeMessageItem>(item => backend.OpenMessage(item.Message));
    }

    /// <summary>
    /// The message location this section shows.
    /// </summary>
    public string LocationKey { get; }

    public ReactiveCommand<HomeMessageItem, System.Reactive.Unit> OpenCommand { get; }

    /// <summary>
    /// Replaces the section content with the messages of this section's
    /// location, newest first.
    /// </summary>
    public void SetMessages(IEnumerable<HomeMessage> messages, DateTime today)
    {
        // Clearing first makes each call a full replacement; repeated calls never accumulate
        // items.
        Items.Clear();
        // Only messages whose location key matches exactly are kept; the rest of the shared list
        // belongs to the other message sections.
        foreach (var message in messages
                     .Where(m => m.LocationKey == LocationKey)
                     .OrderByDescending(m => m.Date))
        {
            Items.Add(new HomeMessageItem(message.Title, Detail(message, today), message));
        }

        IsEmpty = Items.Count == 0;
    }

    private static string Detail(HomeMessage message, DateTime today)
    {
        // Only the calendar day is compared, so a message dated today at any time shows the
        // "today" text instead of a short date.
        var date = message.Date.Date == today.Date
            ? Strings.HomePage_Today
            : message.Date.ToString("d", CultureInfo.CurrentCulture);

        // A null, empty or blank author leaves just the date; otherwise the trimmed author
        // precedes it, e.g. "Smith · 03/05/2024" in a US culture.
        return string.IsNullOrWhiteSpace(message.Author)
            ? date
            : $"{message.Author.Trim()} · {date}";
    }
}
