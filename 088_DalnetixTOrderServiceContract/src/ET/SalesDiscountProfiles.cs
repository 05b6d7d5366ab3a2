/*
 * Enumeration table of profile values, keyed by the string form of each member's Id Guid.
 */
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Common.Service.Contract.ET;

namespace Dalnetix.TOrder.Service.Contract.ET
{
    public class SalesDiscountProfiles : ObjectWithIdEnumerationTable<SalesDiscountProfiles, DFItemValueDto>
    {
        protected override string GetMemberKey(DFItemValueDto member)
        {
            return member.Id.ToString();
        }
    }
}
