/*
 * Per-report usage record, stored as JSON under a storage key chosen by client source, holding
 * favourite flags, last run times and run counts keyed by report id. Parse always returns a usable
 * document, falling back to an empty one on blank or malformed input. Serialize writes every
 * favourite decision plus a bounded run history.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Dalnetix.Dashboard.Service.Contract.Dto;
using Serilog;

namespace Dalnetix.Dashboard.Service.Reports;

public class ReportUsageDocument
{
    static readonly ILogger Log = Serilog.Log.ForContext<ReportUsageDocument>();

    private static readonly JsonSerializerOptions JsonOptions = new()
    {
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
    };

    /// <summary>
    /// Upper bound on non-favourite history entries written by Serialize.
    /// </summary>
    public const int MaxHistory = 30;

    [JsonPropertyName("v")]
    public int Version { get; set; } = 1;

    [JsonPropertyName("items")]
    public Dictionary<Guid, ReportUsageEntry> Items { get; set; } = new();

    public static string KeyFor(ReportUsageSource source)
    {
        return source switch
        {
            ReportUsageSource.Win => "REPORTS_USAGE_WIN",
            ReportUsageSource.Web => "REPORTS_USAGE_WEB",
            _ => throw new ArgumentOutOfRangeException(nameof(source), source, null)
        };
    }

    /// <summary>
    /// Blank input, the JSON literal null and malformed JSON each return an empty version 1
    /// document, with only the malformed case logged.
    /// </summary>
    public static ReportUsageDocument Parse(string? json)
    {
        if (string.IsNullOrWhiteSpace(json))
            return new ReportUsageDocument();

        try
        {
            ReportUsageDocument? doc = JsonSerializer.Deserialize<ReportUsageDocument>(json, JsonOptions);
            if (doc is { })
            {
                // A document whose "items" is null still deserialises, so Items is replaced to
                // keep it non-null for callers.
                doc.Items ??= new Dictionary<Guid, ReportUsageEntry>();
                return doc;
            }
        }
        catch (JsonException ex)
        {
            Log.Warning(ex, "Malformed report usage JSON ignored");
        }
        return new ReportUsageDocument();
    }

    /// <summary>
    /// Serializes a filtered copy and leaves Items itself unchanged. With 3 favourites and 40
    /// run-only entries, 3 + 30 = 33 entries are written; entries with neither a favourite decision
    /// nor a LastRun are dropped.
    /// </summary>
    public string Serialize()
    {
        // Persist history entries and any tombstoned favourite decisions.
        Dictionary<Guid, ReportUsageEntry> persisted = Items
            .Where(x => x.Value.Favourite || x.Value.FavouriteChanged != null)
            .Concat(Items
                .Where(x => !x.Value.Favourite && x.Value.FavouriteChanged == null && x.Value.LastRun != null)
                .OrderByDescending(x => x.Value.LastRun)
                .Take(MaxHistory))
            .ToDictionary(x => x.Key, x => x.Value);

        ReportUsageDocument document = new ReportUsageDocument
        {
            Version = Version,
            Items = persisted
        };

        // Null dates are omitted from the JSON by the ignore-when-null option.
        return JsonSerializer.Serialize(document, JsonOptions);
    }

    /// <summary>
    /// Returns the live entry, so changes made by the caller go straight into Items.
    /// </summary>
    public ReportUsageEntry GetOrAdd(Guid reportId)
    {
        if (!Items.TryGetValue(reportId, out ReportUsageEntry? entry))
        {
            entry = new ReportUsageEntry();
            Items[reportId] = entry;
        }
        return entry;
    }
}

/// <summary>
/// Usage for one report; an unfavourited entry with FavouriteChanged set records that the favourite
/// was explicitly removed.
/// </summary>
public class ReportUsageEntry
{
    [JsonPropertyName("fav")]
    public bool Favourite { get; set; }

    [JsonPropertyName("favChanged")]
    public DateTime? FavouriteChanged { get; set; }

    [JsonPropertyName("lastRun")]
    public DateTime? LastRun { get; set; }

    [JsonPropertyName("runs")]
    public int Runs { get; set; }
}
