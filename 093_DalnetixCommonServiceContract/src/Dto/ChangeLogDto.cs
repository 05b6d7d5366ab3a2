/*
 * Describes one recorded change to a record: integer table id, record Guid and change-type code,
 * plus per-column old and new values with optional timestamps.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class ChangeLogColumnDto
    {
        public string ColumnName { get; set; }
        /// <summary>
        /// The old and new values are untyped objects, so each one keeps whatever runtime type was
        /// assigned.
        /// </summary>
        public object OldValue { get; set; }
        public object NewValue { get; set; }
        public DateTime? AddDate { get; set; }
    }

    public class ChangeLogDto
    {
        public virtual int TableId { get; set; }
        public virtual Guid RecordId { get; set; }
        public virtual int ChangeType { get; set; }
        public virtual List<ChangeLogColumnDto> ChangeLogColumns { get; set; }
        public DateTime? AddDate { get; set; }
    }
}
