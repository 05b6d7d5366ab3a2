/*
 * Stores one change record: the table and change kind as integers, the column, the old and new
 * values as strings, when the change happened, who made it and a product code.
 */
using Dalnetix.Core.Domain;
using System;

namespace Dalnetix.GrossToNet.Domain
{
    public class G2NHistory : BaseObject
    {
        public G2NHistory()
        {
            // Only the parameterless constructor sets BeTypeNumber.
            this.BeTypeNumber = 9200;
        }

        public G2NHistory(System.Guid id)
        {
            Id = id;
        }

        public virtual int Table { get; set; }

        public virtual int ChangeType { get; set; }

        public virtual string ColumnName { get; set; }

        /// <summary>
        /// Old and new values are kept as text, so any typed value must be converted to a string
        /// before it is stored here.
        /// </summary>
        public virtual string OldValue { get; set; }

        public virtual string NewValue { get; set; }

        public virtual System.DateTime Changed { get; set; }

        public virtual string UserName { get; set; }

        public virtual string ProductCode { get; set; }
    }
}
