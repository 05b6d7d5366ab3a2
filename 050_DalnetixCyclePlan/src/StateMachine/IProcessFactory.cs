/*
 * Contract for building a CyclePlanProcess from a cycle plan DTO and a state model; loaddetail
 * defaults to true and prev to null.
 */
using Dalnetix.CyclePlan.Contract.Dto;
using Dalnetix.CyclePlan;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract;
using Welvolor.StateMachine;
using Dalnetix.Common.Domain;

namespace Dalnetix.CyclePlan.StateMachine
{
    public interface IProcessFactory
    {
        CyclePlanProcess CreateProcess(CyclePlanDto dto, IStateModel statemodel, bool loaddetail = true, CyclePlanPeriodDto prev = null);
    }
}
