/*
 * Declares a state machine that changes state either on a target DTO with a full context or from a
 * shift and user alone, can validate itself, and runs actions against a shift.
 */
using global::dalnetix.Transport.Shared;
using welvolor.dalnetix.Core.Objects;
using TelsaVio.Core.Objects;
using Welvolor.StateMachine;
using welvolor.dalnetix.Core.Values.StateMachine;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Objects.StateMachine
{
    public interface IStateMachine
    {
		StateShiftResult ChangeState(BaseDTO target, StateShiftVO shift, UserBO changeUser, StateMachineBO stateMachine);
		StateShiftResult ChangeState(StateShiftVO shift, UserVO changeUser);
		StateShiftResult Validate();
    }

    public interface IStateMachineAction
    {
		IActionResult Execute(StateShiftVO context, object eventdata);
    }
}
