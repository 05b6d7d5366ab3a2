/*
 * Serves as the base for enumeration tables whose members carry a Guid Id. Lookups by member key,
 * by Id, or by an existing member all scan GetData and pass the single match through Localize.
 */
using System;
using System.Linq;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;

namespace Dalnetix.Common.Service.Contract.ET
{
    public abstract class ObjectWithIdEnumerationTable<TSelf, TDto> : AbstractEnumerationTable<TSelf, TDto> where TSelf : ObjectWithIdEnumerationTable<TSelf, TDto> where TDto : ObjectWithIdDto 
    {
        public override TDto FindByKey(string key)
        {
            // SingleOrDefault throws when two members share the key that GetMemberKey returns, and
            // it yields null when none has it.
            return Localize(GetData().SingleOrDefault(p => GetMemberKey(p) == key));
        }

        protected override string GetLookupId(TDto enumerationMember)
        {
            return enumerationMember.Id.ToString();
        }

        public override TDto Lookup(TDto enumerationMember)
        {
            // Only the member's Id is used, so a stale copy resolves to the table's current
            // member.
            return FindById(enumerationMember.Id);
        }

        public virtual TDto FindById(Guid id)
        {
            // This scans the whole list on every call. A duplicate Id makes SingleOrDefault throw.
            return Localize(GetData().SingleOrDefault(o => o.Id == id));
        }

        public TDto this[Guid id]
        {
            get { return FindById(id); }
        }
    }
}
