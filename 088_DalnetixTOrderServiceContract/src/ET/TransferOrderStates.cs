using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;

namespace Dalnetix.TOrder.Service.Contract.ET
{

    /// <summary>
    /// Stavy objednavek
    /// </summary>
    public class TransferOrderStates : DramerexTypeEnumerationTable<TransferOrderStates> { }

}
