using System;
using System.Data;

namespace Welvolor.SalesDataProcessor.Service
{
    /// <summary>
    /// Helpers for reading rows whose columns vary.
    /// </summary>
    public static class DataReaderExtensions
    {
        /// <summary>
        /// The ordinal of the column with this name (case-insensitive), or -1 when the row has no
        /// such column.
        /// </summary>
        public static int FieldExists(this IDataRecord reader, string columnName)
        {
            for (var i = 0; i < reader.FieldCount; i++)
            {
                if (string.Equals(reader.GetName(i), columnName, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }

            return -1;
        }
    }
}
