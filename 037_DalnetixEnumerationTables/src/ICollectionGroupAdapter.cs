namespace Dalnetix.EnumerationTables;

/// <summary>
/// An adapter that supplies items by group and also accepts additions and removals.
/// </summary>
public interface ICollectionGroupAdapter<T> : IEnumerationDataGroupAdapter<T>, IEnumerationDataAdapter<T>
{
    /// <summary>
    /// Adds an item to the list.
    /// </summary>
    /// <param name="item">The item to insert.</param>
    bool Add(T item);

    bool Remove(T item);

}
