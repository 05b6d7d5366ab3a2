/*
 * The expense entry type table; all its behaviour comes from the generic base.
 */
using Dalnetix.Common.Service.Contract.ET;

namespace Dalnetix.ExpenseDiary.Service.Contract.ET
{
    public class EdEntryExpTypes : DramerexTypeEnumerationTable<EdEntryExpTypes>
    {
    }
}
