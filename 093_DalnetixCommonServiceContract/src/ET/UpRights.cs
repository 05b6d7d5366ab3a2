/*
 * Lookup table of rights keyed by each right's id.
 */
using Dalnetix.Common.Service.Contract.Dto.UP;
using Dalnetix.EnumerationTables;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class UpRights : ObjectWithIdEnumerationTable<UpRights, UpRightDto>
    {
        protected override string GetMemberKey(UpRightDto member)
        {
            // The key is the Guid's standard hyphenated text, so lookups must use that same form.
            return member.Id.ToString();
        }
    }
}
