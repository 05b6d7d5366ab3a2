/*
 * One key/value entry of an audit header, with optional numeric and date forms of the value.
 */
using System;
using Dalnetix.Core.Domain;

namespace  Dalnetix.Audit.Domain
{
    public class AuditItem : BaseObject
    {
        public AuditItem()
        {
            BeTypeNumber = 181;
        }
        public virtual AuditHeader Audit { get; set; }

        public virtual string Key { get; set; } 

        /// <summary>
        /// Search compares this column with the value it is given.
        /// </summary>
        public virtual string Value { get; set; } 

        public virtual decimal? NumericValue { get; set; }

        public virtual DateTime? DateValue { get; set; } 
    }
}
