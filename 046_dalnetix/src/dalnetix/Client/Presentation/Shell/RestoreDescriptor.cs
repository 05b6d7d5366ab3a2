namespace dalnetix.Client.Presentation.Shell;

/// <summary>
/// The reopenable identity of a document tab — what the layout persistence serializes
/// and replays on the next start.
/// </summary>
/// <remarks>
/// <para>A descriptor is <b>generic data</b>: a <see cref="Kind"/>, a <see cref="Key"/> and
/// string <paramref name="Args">positional arguments</paramref>.</para>
/// <para><see cref="MenuKind"/> descriptors carry the menu key of a keyed page;
/// <see cref="DetailKind"/> descriptors (<see cref="Detail"/>) carry the form name and the
/// record key as a positional argument.</para>
/// <para>A tab without a descriptor (<see cref="DocumentTabViewModel.Restore"/> is
/// <see langword="null"/>) is not reopened.</para>
/// </remarks>
public sealed record RestoreDescriptor(string Kind, string Key, IReadOnlyList<string> Args)
{
    /// <summary>
    /// The kind of a descriptor resolved against the navigation catalogue — a keyed
    /// menu page.
    /// </summary>
    public const string MenuKind = "Menu";

    /// <summary>
    /// The kind of a descriptor for a detail form, restored by form name and record key.
    /// </summary>
    public const string DetailKind = "Detail";

    /// <summary>Creates a descriptor from a params argument array.</summary>
    public RestoreDescriptor(string kind, string key, params string[] args) : this(kind, key, (IReadOnlyList<string>)(args ?? Array.Empty<string>()))
    {
    }

    /// <summary>The descriptor of a keyed menu page.</summary>
    public static RestoreDescriptor Menu(string menuKey) => new(MenuKind, menuKey);

    /// <summary>The descriptor of a detail form over one record.</summary>
    public static RestoreDescriptor Detail(string form, Guid id) =>
        new(DetailKind, form, id.ToString());

    /// <inheritdoc />
    public bool Equals(RestoreDescriptor? other) =>
        other is not null
        && Kind == other.Kind
        && Key == other.Key
        && (Args ?? Array.Empty<string>()).SequenceEqual(other.Args ?? Array.Empty<string>());

    /// <inheritdoc />
    public override int GetHashCode() => HashCode.Combine(Kind, Key, Args?.Count ?? 0);

    /// <inheritdoc />
    public override string ToString() =>
        Args is { Count: > 0 } ? $"{Kind}/{Key}/{string.Join("/", Args)}" : $"{Kind}/{Key}";
}
