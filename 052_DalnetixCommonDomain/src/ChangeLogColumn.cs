using Dalnetix.Core.Domain;
using System;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Column change log entry. table BESLG
    /// </summary>
    [Serializable]
    public class ChangeLogColumn : BaseObject
    {
        /// <summary>
        /// Links to ChangeLog - the header object
        /// </summary>
        public virtual ChangeLog ChangeLog { get; set; }

        /// <summary>
        /// Name of column in table.
        /// </summary>
        public virtual string ColumnName { get; set; }

        /// <summary>
        /// Old value of the column
        /// </summary>
        public virtual string OldValue { get; set; }

        /// <summary>
        /// New value of the column
        /// </summary>
        public virtual string NewValue { get; set; }

        /// <summary>
        /// Old id of the column if field is a reference.
        /// </summary>
        public virtual Guid OldId { get; set; }

        /// <summary>
        /// New id of the column if field is a reference.
        /// </summary>
        public virtual Guid NewId { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public ChangeLogColumn()
        {
            // Stamps the ChangeLogColumn type number; OldId and NewId default to an empty Guid for
            // non-reference fields.
            BeTypeNumber = (int)BeTypes.ChangeLogColumn;
        }
    }
}
