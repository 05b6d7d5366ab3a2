using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.EnumerationTables;

namespace Dalnetix.Common.Service.Contract.ET
{
    /// <summary>
    /// provized v druhu smluv
    /// </summary>
    public class ContractCommissionTypes : DramerexTypeEnumerationTable<ContractCommissionTypes> 
    {
    }
}
