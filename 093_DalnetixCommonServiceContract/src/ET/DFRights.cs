/*
 * Holds DF rights and keys each one by its Id rendered as a string.
 */
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.EnumerationTables;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class DFRights : ObjectWithIdEnumerationTable<DFRights, DFRightDto>
    {
        protected override string GetMemberKey(DFRightDto member)
        {
            return member.Id.ToString();
        }

    }
}
