using System.Collections.Generic;

namespace Dalnetix.Common.Service.Contract.Settings
{
    /// <summary>
    /// Limits placed on exported grid data. The list starts empty, never null, until it is
    /// replaced.
    /// </summary>
    public class ExportDataSettings
    {
        public IList<ExportGridRestriction> ExportGridRestrictions { get; set; } = new List<ExportGridRestriction>();

        /// <summary>
        /// Restirction for export grid data
        /// </summary>
        public class ExportGridRestriction
        {            
            /// <summary>
            /// Grid column key
            /// </summary>
            public string GridColumnKey { get; set; }
            /// <summary>
            /// Value is an object, so its type depends on the restriction that uses it.
            /// </summary>
            public ExportGridRestrictionType RestrictionType { get; set; }
            /// <summary>
            /// Restriction value (gridColumnKey from FE)
            /// </summary>
            public object Value { get; set; }
        }

        public enum ExportGridRestrictionType
        {
            /// <summary>
            /// Set as default
            /// </summary>
            MaxSizeTakeFirst = 0,
            /// <summary>
            /// Keeps the last rows when a size limit applies; value 0 keeps the first rows.
            /// </summary>
            MaxSizeTakeLast = 1,
        }
    }
}
