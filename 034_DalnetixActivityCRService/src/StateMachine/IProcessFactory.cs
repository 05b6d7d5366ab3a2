/*
 * Creates an ActivityProcess from an activity DTO, audit info and a state model; loaddetail
 * defaults to true.
 */
using Welvolor.StateMachine;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Core.Dto;

namespace Dalnetix.ActivityCR.Service.StateMachine;

public interface IProcessFactory
{
    ActivityProcess CreateProcess(ActivityDto dto, GeoAuditInfoDto audit, IStateModel statemodel, bool loaddetail = true);
}
