/*
 * Contract for building a TOProcess from a transfer order DTO, geo audit data and a state model.
 * By default, detail is loaded and no confirmation key is given.
 */
using Welvolor.StateMachine;
using Dalnetix.Core.Dto;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TOrder.Service.StateMachine
{
    public interface IProcessFactory
    {
        TOProcess CreateProcess(TransferOrderDto dto, GeoAuditInfoDto audit, IStateModel statemodel, bool loaddetail = true, string confirmationKey = null);
    }
}
