/*
 * Loads activities from the home page backend and rebuilds Days as one AgendaDay per calendar
 * date, earliest date first, each day holding rows sorted by start time and then by title.
 * LoadAsync fetches the activities and hands them to SetActivities, which clears Days before
 * refilling it and sets IsEmpty from the result. The three commands pass a row's activity back to
 * the same backend, or pass null when opening the general planner.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using dalnetix.Client.Win.SharedStrings.Resources;
using ReactiveUI;

namespace dalnetix.Client.Presentation.HomePage;

/// <summary>
/// A single agenda row.
/// </summary>
public sealed record AgendaItem(
    string Time,
    string Title,
    string Detail,
    string TypeKey,
    HomeActivity Activity);

/// <summary>
/// An agenda day group.
/// </summary>
public sealed record AgendaDay(string Label, IReadOnlyList<AgendaItem> Items);

/// <summary>
/// Agenda section: the activities grouped by day.
/// </summary>
public sealed class AgendaSectionViewModel : HomeSectionViewModel
{
    private readonly IHomePageBackend _backend;

    public ObservableCollection<AgendaDay> Days { get; } = [];

    public AgendaSectionViewModel(
        HomeSectionPlacement placement,
        string? caption,
        IHomePageBackend backend) : base(placement, caption)
    {
        _backend = backend;

        OpenCommand = ReactiveCommand.Create<AgendaItem>(item => backend.OpenActivity(item.Activity));
        OpenPlannerDayCommand = ReactiveCommand.Create<AgendaItem>(item => backend.OpenPlanner(item.Activity));
        OpenPlannerCommand = ReactiveCommand.Create(() => backend.OpenPlanner(null));
    }

    public string PlannerText => Strings.PLANNER_LBL;

    public ReactiveCommand<AgendaItem, System.Reactive.Unit> OpenCommand { get; }

    public ReactiveCommand<AgendaItem, System.Reactive.Unit> OpenPlannerDayCommand { get; }

    public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> OpenPlannerCommand { get; }

    public async Task LoadAsync(DateTime today)
    {
        var activities = await _backend.GetActivitiesAsync();
        SetActivities(activities, today);
    }

    /// <summary>
    /// Replaces the agenda content, grouped by day.
    /// </summary>
    public void SetActivities(IEnumerable<HomeActivity> activities, DateTime today)
    {
        Days.Clear();
        // Grouping on Date.Date drops the time part, so activities at 09:00 and at 17:00 on the
        // same date fall into one day group, and the groups are then ordered by that date.
        foreach (var day in activities
                     .GroupBy(a => a.Date.Date)
                     .OrderBy(g => g.Key))
        {
            // Activities without a start time sort as TimeSpan.MaxValue, so they come after every
            // timed activity of the day; ties on start time are broken by title, ignoring case
            // under the current culture.
            var items = day
                .OrderBy(a => a.Start ?? TimeSpan.MaxValue)
                .ThenBy(a => a.Title, StringComparer.CurrentCultureIgnoreCase)
                .Select(a => new AgendaItem(
                    FormatTime(a.Start),
                    a.Title,
                    a.Detail,
                    a.TypeKey,
                    a))
                .ToList();

            Days.Add(new AgendaDay(DayLabel(day.Key, today), items));
        }

        // With no activities at all, Days ends up with zero groups and the section reports itself
        // empty.
        IsEmpty = Days.Count == 0;
    }

    /// <summary>
    /// The time span is added to today's midnight only to reuse the culture's short time pattern,
    /// so 14:30 shows as "14:30" or "2:30 PM" depending on culture; a missing start gives an empty
    /// string.
    /// </summary>
    private static string FormatTime(TimeSpan? time) =>
        time is { } value
            ? DateTime.Today.Add(value).ToString("t", CultureInfo.CurrentCulture)
            : string.Empty;

    private static string DayLabel(DateTime day, DateTime today)
    {
        var weekday = HomeHeaderViewModel.FormatDay(day);
        // Only the group whose date equals today's date gets the Today label, joined to the
        // weekday text by a middle dot.
        return day == today.Date
            ? string.Concat(Strings.HomePage_Today, " · ", weekday)
            : weekday;
    }
}
