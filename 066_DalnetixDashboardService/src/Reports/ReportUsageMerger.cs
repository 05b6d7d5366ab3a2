/*
 * Merges usage documents from several sources into one result per report id. The favourite state
 * comes from the entry with the newest favourite change, run counts are summed and the latest run
 * time is kept.
 */
namespace Dalnetix.Dashboard.Service.Reports;

public sealed record MergedReportUsage(
    bool IsFavourite,
    DateTime? FavouriteChanged,
    DateTime? LastRun,
    int RunCount);

public static class ReportUsageMerger
{
    public static Dictionary<Guid, MergedReportUsage> Merge(IEnumerable<ReportUsageDocument> documents)
    {
        // Null documents are skipped; entries for the same report id from different documents are
        // grouped together.
        return documents
            .Where(d => d != null)
            .SelectMany(d => d.Items)
            .GroupBy(x => x.Key, x => x.Value)
            .ToDictionary(
                g => g.Key,
                g =>
                {
                    // If Win says favourite at 10:00 and Web says not favourite at 11:00, the
                    // 11:00 decision wins and the report is not a favourite.
                    ReportUsageEntry? newest = g
                        .Where(e => e.FavouriteChanged != null)
                        .MaxBy(e => e.FavouriteChanged);

                    // Without any timestamped decision, the first entry flagged favourite decides;
                    // if there is none, newest stays null and the report counts as not favourite.
                    newest ??= g.FirstOrDefault(e => e.Favourite);

                    return new MergedReportUsage(
                        IsFavourite: newest?.Favourite == true,
                        FavouriteChanged: newest?.FavouriteChanged,
                        LastRun: g.Max(e => e.LastRun),
                        RunCount: g.Sum(e => e.Runs));
                });
    }
}
