using System.Collections.ObjectModel;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// The filter of one area: the member sets that restrict it in a subselect and the single
    /// elements that slice it in the WHERE clause.
    /// </summary>
    public interface IAxisFilterElement : IMdxElement
    {
        /// <summary>
        /// Gets the member sets selected in a subselect.
        /// </summary>
        ReadOnlyCollection<IMdxCollectionElement> FilterCollection { get; }

        /// <summary>
        /// Gets the elements placed in the WHERE clause.
        /// </summary>
        ReadOnlyCollection<IMdxElement> SingleFilterElements { get; }
    }
}
