/*
 * Title-before type table; adds nothing beyond the inherited type-table members.
 */
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class TitleBeforeTypes : DramerexTypeEnumerationTable<TitleBeforeTypes>
    {

    }
}
