/*
 * Mapped entity with the same contract, field, type, value and label columns as CoValue, but
 * without change-log support.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;

namespace Dalnetix.Contract.Dao.Contract.Domain
{
    public class CoValueHistory : BaseObject
    {
        public CoValueHistory()
        {
            BeTypeNumber = 3117;
        }

        public virtual ContractDomain Contract { get; set; }

        public virtual CoField Field { get; set; }

        public virtual DramerexType Type { get; set; }

        public virtual string Value { get; set; }

        public virtual string Label { get; set; }

    }
}
