/*
 * Institution type lookup table; all entries come through its generic base, with no named members.
 */
using Dalnetix.EnumerationTables;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class UprInstitutionTypes : DramerexTypeEnumerationTable<UprInstitutionTypes>
    {
    }
}
