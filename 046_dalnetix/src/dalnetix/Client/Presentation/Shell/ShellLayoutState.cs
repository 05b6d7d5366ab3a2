namespace dalnetix.Client.Presentation.Shell;

using System.Text.Json;

/// <summary>
/// The persisted application layout: the navigation-rail expansion and
/// the document tabs in their pin/active/title state — replayed on the next start.
/// </summary>
/// <remarks>
/// <para>
/// The shell owns capture/restore; the hosting application owns the storage back-end.
/// A host persists <see cref="Serialize">an opaque string</see> — <b>Base64 over JSON</b>.
/// Restore copes with a malformed value: <see cref="Deserialize"/>
/// falls back to the default state, covering <see cref="FormatException"/> and
/// <see cref="JsonException"/> alike; plain JSON without the Base64 envelope fails
/// decoding and gets the default too.
/// </para>
/// <para>
/// The field shape stays forward-compatible: unknown properties are ignored, missing ones
/// take their defaults — <see cref="TabState"/> is <b>deliberately not a record</b>, since
/// a record binds by a constructor whose parameters must all bind against the JSON's
/// properties.
/// </para>
/// </remarks>
/// <example>
/// A hosting app's start/exit wiring:
/// <code>
/// // start: read the stored value and replay
/// var state = ShellLayoutState.Deserialize(storedValue); // null/empty → defaults
/// railExpanded = state.RailExpanded;
///
/// // exit: capture, then store
/// layoutValue = ShellLayoutState.Capture(tabs, railExpanded, restoreTabs).Serialize();
/// </code>
/// </example>
public sealed class ShellLayoutState
{
    /// <summary>Whether the navigation rail is expanded.</summary>
    public bool RailExpanded { get; set; } = true;

    /// <summary>Whether the tabs restore at all.</summary>
    public bool RestoreTabs { get; set; } = true;

    /// <summary>The reopenable tabs in order.</summary>
    public List<TabState> Tabs { get; set; } = new();

    /// <summary>
    /// Snapshots the reopenable tabs and the rail state, in tab order.
    /// Tabs without a <see cref="DocumentTabViewModel.Restore"/> descriptor are skipped.
    /// </summary>
    public static ShellLayoutState Capture(DocumentTabsViewModel tabs, bool railExpanded, bool restoreTabs) => new()
    {
        RailExpanded = railExpanded,
        RestoreTabs = restoreTabs,
        Tabs = tabs.Tabs
            .Where(t => t.Restore is not null)
            .Select(t => new TabState
            {
                Kind = t.Restore!.Kind,
                Key = t.Restore.Key,
                Args = t.Restore.Args?.ToList() ?? new List<string>(),
                Pinned = t.IsPinned,
                Active = t.IsActive,
                Title = t.Title
            })
            .ToList()
    };

    /// <summary>
    /// The tabs to reopen on restore — all of them under
    /// <see cref="RestoreTabs">RestoreTabs</see>, otherwise only the pinned ones.
    /// </summary>
    public IEnumerable<TabState> TabsToRestore() =>
        Tabs.Where(t => t.Pinned || RestoreTabs);

    /// <summary>Serializes to the opaque Base64 string a host parameter stores.</summary>
    public string Serialize() => Convert.ToBase64String(JsonSerializer.SerializeToUtf8Bytes(this));

    /// <summary>
    /// Parses the Base64 envelope produced by <see cref="Serialize"/>.
    /// </summary>
    /// <remarks>
    /// Accepts <c>null</c>/empty as the default state; missing properties take their defaults
    /// and unknown properties are ignored. Tabs without a kind or key are dropped.
    /// </remarks>
    public static ShellLayoutState Deserialize(string? value)
    {
        if (string.IsNullOrWhiteSpace(value)) return new ShellLayoutState();
        try
        {
            // Decoding fails with FormatException for input that is not Base64, plain JSON
            // included.
            var bytes = Convert.FromBase64String(value);
            var json = System.Text.Encoding.UTF8.GetString(bytes);
            // A JSON literal null deserializes to null and is handled below.
            var state = JsonSerializer.Deserialize<ShellLayoutState>(json);
            if (state is null) return new ShellLayoutState();
            // Tabs can arrive null from an explicit JSON null; entries with no kind or key are
            // dropped, so ToDescriptor may later assume both are set.
            state.Tabs = (state.Tabs ?? new List<TabState>())
                .Where(t => !string.IsNullOrEmpty(t?.Kind) && !string.IsNullOrEmpty(t.Key))
                .ToList();
            return state;
        }
        catch (FormatException)
        {
            // A malformed value restores the default layout: rail expanded, tabs restored, no
            // tabs.
            return new ShellLayoutState(); // not a Base64 envelope
        }
        catch (JsonException)
        {
            return new ShellLayoutState(); // not parseable at all
        }
    }

    /// <summary>
    /// One persisted tab — generic data: a
    /// <see cref="RestoreDescriptor.Kind">kind</see>, a key, a positional
    /// <see cref="Args">argument list</see> and the display state.
    /// </summary>
    public sealed class TabState
    {
        /// <summary>The descriptor kind — a <see cref="RestoreDescriptor.MenuKind">catalogue page</see> or a <see cref="RestoreDescriptor.DetailKind">detail form</see>.</summary>
        public string? Kind { get; set; }

        /// <summary>The descriptor key — the menu key for keyed pages, the form name for detail tabs.</summary>
        public string? Key { get; set; }

        /// <summary>The descriptor's positional arguments — for detail tabs, the record key.</summary>
        public List<string> Args { get; set; } = new();

        /// <summary>Whether the tab is pinned.</summary>
        public bool Pinned { get; set; }

        /// <summary>
        /// Whether this tab was the active (selected) one.
        /// </summary>
        public bool Active { get; set; }

        /// <summary>The tab's display title.</summary>
        public string? Title { get; set; }

        /// <summary>Builds the tab's restore descriptor.</summary>
        public RestoreDescriptor ToDescriptor() => new(Kind!, Key!, (Args ?? new List<string>()).ToArray());
    }
}
