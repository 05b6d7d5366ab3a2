/*
 * Builds a state machine process for an activity. The DTO and audit are attached, and the process
 * id is the activity id as a string. The single active state is the activity's stored FSM state,
 * or the model's initial state when the activity has no state or an empty state id.
 */
using Welvolor.StateMachine;

using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Core.Dto;

using Spring.Util;

using System;
using System.Linq;



namespace Dalnetix.ActivityCR.Service.StateMachine
{
    public class ProcessFactory : IProcessFactory
    {
        public ActivityProcess CreateProcess(ActivityDto dto, GeoAuditInfoDto audit, IStateModel statemodel, bool loaddetail = true)
        {
            AssertUtils.ArgumentNotNull(dto, "activity");
            ActivityProcess activityProcess = new ActivityProcess();
            activityProcess.Activity = dto;
            activityProcess.Id = dto.Id.ToString();
            activityProcess.Audit = audit;
            if (dto.FSMState == null || dto.FSMState.Id == Guid.Empty)
            {
                // First throws an InvalidOperationException if the model marks no state as
                // initial.
                activityProcess.ActiveStates.Add(statemodel.States.First((IState x) => x.IsInitialState).Id);
            }
            else
            {
                activityProcess.ActiveStates.Add(dto.FSMState.Id.ToString());
            }

            return activityProcess;
        }
    }
}
