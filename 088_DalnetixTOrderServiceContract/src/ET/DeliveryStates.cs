using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;

namespace Dalnetix.TOrder.Service.Contract.ET
{

    /// <summary>
    /// stavy dodavek
    /// </summary>
    public class DeliveryStates : DramerexTypeEnumerationTable<DeliveryStates> { }

}
