using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// The filter of one area of the data source. Its parts are either member sets, crossjoined
    /// into the subselect that restricts the area, or single elements that go to the WHERE clause.
    /// </summary>
    public class MdxAxisFilterElement : IAxisFilterElement
    {
        IList<IMdxCollectionElement> _filterCollection;
        IList<IMdxElement> _singleFilterElements;

        /// <summary>
        /// Creates instance of <see cref="Infragistics.Olap.Xmla.MdxAxisFilterElement"/>.
        /// </summary>
        public MdxAxisFilterElement()
        {
            _filterCollection = new List<IMdxCollectionElement>();
            _singleFilterElements = new List<IMdxElement>();
            FilterCollection = new ReadOnlyCollection<IMdxCollectionElement>(_filterCollection);
            SingleFilterElements = new ReadOnlyCollection<IMdxElement>(_singleFilterElements);
        }

        /// <summary>
        /// Gets the member sets selected in the subselect.
        /// </summary>
        public ReadOnlyCollection<IMdxCollectionElement> FilterCollection { get; private set; }

        /// <summary>
        /// Gets the elements placed in the WHERE clause.
        /// </summary>
        public ReadOnlyCollection<IMdxElement> SingleFilterElements { get; private set; }

        /// <summary>
        /// Gets type of element; the filter is written as it is.
        /// </summary>
        public MdxElementType ElementType
        {
            get { return MdxElementType.Collection; }
        }

        /// <summary>
        /// Gets the crossjoin of the member sets, e.g. {a, b} * {c}.
        /// </summary>
        public string MdxExpression
        {
            get { return string.Join(" * ", _filterCollection.Select(part => part.MdxExpression)); }
        }

        /// <summary>
        /// The expression is built on each read, so there is nothing to prepare.
        /// </summary>
        public void RebuildExpression()
        {
        }

        /// <summary>
        /// Adds a part of the filter.
        /// </summary>
        /// <param name="filterPart">Members of the part.</param>
        /// <param name="singleElements">True puts each member in the WHERE clause; false adds the members as one set to the subselect.</param>
        public void AddFilterPart(MdxElementCollectionElement filterPart, bool singleElements)
        {
            if (singleElements)
            {
                foreach (var element in filterPart.CollectionElements)
                {
                    _singleFilterElements.Add(element);
                }
            }
            else if (filterPart.CollectionElements.Count > 0)
            {
                // A part with no members comes from a filter that keeps all its members; as an empty
                // set would select no data at all, the part is left out.
                filterPart.WrapExpressionWithBrackets = new string[] { "{", "}" };
                _filterCollection.Add(filterPart);
            }
        }
    }
}
