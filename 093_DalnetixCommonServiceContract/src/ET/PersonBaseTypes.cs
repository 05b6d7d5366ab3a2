/*
 * Person base type table; adds nothing to the inherited type-table members.
 */
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class PersonBaseTypes : DramerexTypeEnumerationTable<PersonBaseTypes>
    {
    }
}
