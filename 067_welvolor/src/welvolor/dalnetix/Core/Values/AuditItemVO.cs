/*
 * One key/value entry belonging to an AuditVO, with optional numeric and date forms of the value
 * kept alongside the string.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class AuditItemVO: BaseVO
    {
        public override string SyncName => "AuditItem";
        public string Key { get; set; }
        public string Value { get; set; }
        public decimal? NumericValue { get; set; }
        public DateTime? DateValue { get; set; }

        public AuditVO Audit { get; set; }

        public AuditItemVO() { }
        public AuditItemVO(Guid id) : base(id) { }
    }
}
