/*
 * Enumeration table of form type details, in which each member is keyed by its DTO's Key string.
 */
using PRIVONOR.Eforms.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;

namespace PRIVONOR.Eforms.ET
{
    public class FormTypeDetails : ObjectWithIdEnumerationTable<FormTypeDetails, FormTypeDetailDto>
    {
        protected override string GetMemberKey(FormTypeDetailDto member)
        {
            return member.Key;
        }
    }
}
