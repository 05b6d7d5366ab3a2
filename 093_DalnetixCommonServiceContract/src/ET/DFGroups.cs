/*
 * Holds DF groups and keys each one by the string form of its Id Guid.
 */
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.EnumerationTables;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class DFGroups : ObjectWithIdEnumerationTable<DFGroups, DFGroupDto>
    {
        protected override string GetMemberKey(DFGroupDto member)
        {
            return member.Id.ToString();
        }
    }
}
