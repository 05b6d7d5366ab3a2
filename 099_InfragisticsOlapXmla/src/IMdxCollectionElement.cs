using System.Collections.ObjectModel;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// An MDX element made of other elements.
    /// </summary>
    public interface IMdxCollectionElement : IMdxElement
    {
        /// <summary>
        /// Gets the elements of the collection.
        /// </summary>
        ReadOnlyCollection<IMdxElement> CollectionElements { get; }
    }
}
