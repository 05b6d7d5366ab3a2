/*
 * The income entry type table, which EdEntryDto.TypeAbbrev checks to label entries.
 */
using Dalnetix.Common.Service.Contract.ET;

namespace Dalnetix.ExpenseDiary.Service.Contract.ET
{
    public class EdEntryIncTypes : DramerexTypeEnumerationTable<EdEntryIncTypes>
    {
    }
}
