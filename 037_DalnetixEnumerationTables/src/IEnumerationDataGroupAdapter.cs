namespace Dalnetix.EnumerationTables;

/// <summary>
/// An enumeration data group adapter.
/// It allows for grouping similar items together.
/// </summary>
/// <typeparam name="T">The type of an item in this group.</typeparam>
public interface IEnumerationDataGroupAdapter<T> : IEnumerationDataAdapter<T>
{
    /// <summary>
    /// Selects which group of items the adapter supplies.
    /// </summary>
    string GroupKey { get; set; }
}
