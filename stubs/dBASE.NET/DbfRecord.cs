// Stand-in for dBASE.NET's DbfRecord (not served): the values of one .dbf row, reached by field or by
// field name.
using System;
using System.Collections.Generic;

namespace dBASE.NET
{
    public class DbfRecord
    {
        private readonly List<DbfField> _fields;
        private readonly object[] _values;

        internal DbfRecord(List<DbfField> fields, object[] values)
        {
            _fields = fields;
            _values = values;
        }

        public object this[DbfField field] => _values[field.Index];

        /// <summary>
        /// The value of the field of that name; dBASE names ignore case. An unknown name throws.
        /// </summary>
        public object this[string name]
        {
            get
            {
                var field = _fields.Find(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
                if (field == null)
                    throw new ArgumentOutOfRangeException(nameof(name), name, "The dBASE file has no field of this name.");
                return _values[field.Index];
            }
        }
    }
}
