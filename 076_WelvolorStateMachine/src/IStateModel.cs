/*
 * Contract for the graph of states and transitions, with lookups for a state and for the
 * transitions leaving it.
 */
namespace Welvolor.StateMachine;

public interface IStateModel
{
	IList<IState> States { get; }
	
	IList<ITransition> Transitions { get; }
	
	IState InitialState { get; }
	
	IState? GetState(string id);
	
	IList<ITransition> GetTransitionFromState(string id);
	
	IList<ITransition> GetTransitionFromState(IState state);
}
