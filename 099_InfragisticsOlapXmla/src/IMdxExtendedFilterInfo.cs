using System.Collections.Generic;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Filter information with the parts of the value, top value and label filters.
    /// </summary>
    public interface IMdxExtendedFilterInfo : IMdxFilterInfo
    {
        /// <summary>
        /// Gets or sets the filter parts; each becomes a subselect of the query.
        /// </summary>
        IList<IMdxElement> FilterElements { get; set; }
    }
}
