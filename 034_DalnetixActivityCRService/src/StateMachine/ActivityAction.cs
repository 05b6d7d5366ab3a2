/*
 * Abstract base for state-machine actions that run on an ActivityProcess, adding a settable
 * IsSetType flag for derived actions.
 */
using Welvolor.StateMachine;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Notification;
using Dalnetix.StateMachine;

namespace Dalnetix.ActivityCR.Service.StateMachine
{
    public abstract class ActivityAction : DalnetixAction<ActivityProcess>
    {
        public bool IsSetType { get; set; }
    }
}
