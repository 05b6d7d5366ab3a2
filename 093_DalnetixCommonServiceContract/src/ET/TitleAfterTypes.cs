/*
 * Type lookup table with no named members; all entries come through its generic base.
 */
using Dalnetix.EnumerationTables;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class TitleAfterTypes : DramerexTypeEnumerationTable<TitleAfterTypes>
    {
    }
}
