/*
 * Mapped label/value pair owned by one CoField; a field's ValueList collects these rows.
 */
using Dalnetix.Core.Domain;

namespace Dalnetix.Contract.Dao.Contract.Domain
{
    public class CoFieldValueList : BaseObject
    {
        public CoFieldValueList()
        {
            BeTypeNumber = 3109;
        }

        public virtual CoField Field{ get; set; }

        public virtual string Label { get; set; }

        public virtual string Value { get; set; }
    }
}
