using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.EnumerationTables;

namespace Dalnetix.Common.Service.Contract.ET
{
    /// <summary>
    /// NAK, ICO, Other, na Overview 
    /// </summary>
    public class InstitutionBaseTypes : DramerexTypeEnumerationTable<InstitutionBaseTypes> 
    {
    }
}
