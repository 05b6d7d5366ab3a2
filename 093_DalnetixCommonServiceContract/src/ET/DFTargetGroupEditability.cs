/*
 * Holds target group editability values as DFItemValueDto and keys each one by its Id string.
 */
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.EnumerationTables;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class DFTargetGroupEditability : ObjectWithIdEnumerationTable<DFTargetGroupEditability, DFItemValueDto>
    {
        protected override string GetMemberKey(DFItemValueDto member)
        {
            return member.Id.ToString();
        }
    }
}
