/*
 * Holds institution search profiles as DFItemValueDto and keys each one by its Id string.
 */
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.EnumerationTables;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class InstitutionSearchProfiles : ObjectWithIdEnumerationTable<InstitutionSearchProfiles, DFItemValueDto> 
    {
        protected override string GetMemberKey(DFItemValueDto member)
        {
            return member.Id.ToString();
        }

    }
}
