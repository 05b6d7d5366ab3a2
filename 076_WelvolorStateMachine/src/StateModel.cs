/*
 * Fixed graph of the states and transitions passed to the constructor, with linear searches for
 * the initial state, for a state by id and for the transitions leaving a state.
 */
using PRIVONOR.Core;

namespace Welvolor.StateMachine;

public class StateModel(IList<IState> states, IList<ITransition> transitions) : IStateModel
{
	public virtual IList<IState> States { get; } = states;
	
	public virtual IList<ITransition> Transitions { get; } = transitions;
	
	public virtual IState InitialState
	{
		get
		{
			// Single throws unless exactly one state is marked as initial.
			return States.Single(x => x.IsInitialState);
		}
	}

	public virtual IState? GetState(string id)
	{
		return States.FirstOrDefault(x => x.Id == id);
	}

  	public IList<ITransition> GetTransitionFromState(string id)
  	{
  		PRIVONORAssertUtils.ArgumentNotNull(id, nameof(id));
  		IState? stateId = GetState(id);
  		if (stateId == null)
  		{
  			throw new StateModelException("Invalid state (" + id + ")");
  		}
  		return GetTransitionFromState(stateId);
  	}

	public IList<ITransition> GetTransitionFromState(IState state)
	{
		PRIVONORAssertUtils.ArgumentNotNull(state, nameof(state));
		// From.Equals decides the match, so for State objects any instance with the same id
		// matches.
		return Transitions.Where(x => x.From.Equals(state)).ToList() ;
	}
}
