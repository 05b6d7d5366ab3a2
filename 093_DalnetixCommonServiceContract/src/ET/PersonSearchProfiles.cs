/*
 * Search profile values keyed by the string form of their Id rather than by a separate key field.
 */
using Dalnetix.Core.Dto;
using Dalnetix.Common.Service.Contract.Dto.DF;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class PersonSearchProfiles : ObjectWithIdEnumerationTable<PersonSearchProfiles, DFItemValueDto>
    {
        protected override string GetMemberKey(DFItemValueDto member)
        {
            return member.Id.ToString();
        }
    }
}
