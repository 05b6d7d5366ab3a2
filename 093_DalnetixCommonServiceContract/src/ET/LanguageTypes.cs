/*
 * Declares language types as a plain DramerexTypeDto enumeration table.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.EnumerationTables;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class LanguageTypes : DramerexTypeEnumerationTable<LanguageTypes> 
    {
    }
}
