using System.Collections.Generic;

namespace Dalnetix.EnumerationTables;

/// <summary>
/// An enumeration data adapter. It supplies the items of an enumeration table.
/// </summary>
/// <typeparam name="T">The type of an item in this table.</typeparam>
public interface IEnumerationDataAdapter<T>
{
    /// <summary>
    /// Returns a list of items that belong to this table.
    /// </summary>
    /// <returns>A list of all items in the table.</returns>
    IEnumerable<T> GetData();
}
