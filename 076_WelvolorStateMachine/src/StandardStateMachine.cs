/*
 * Executes transitions and chooses which ones may fire. ExecuteTransitionAsync runs the source
 * state's exit action, swaps the source state for the target with the transition action in
 * between, and then runs the target's entry action. On any exception it rolls the swap back, and
 * it persists only after success. GetValidTransitionsAsync evaluates the conditions of the
 * transitions leaving all active states and falls back to a default-condition transition.
 */
using PRIVONOR.Core;
using Serilog;

namespace Welvolor.StateMachine;

public class StandardStateMachine : IStateMachine
{
	public IProcessPersistenceSupport? ProcessPersistence { get; set; }
	
	public void ProcessTriggerEvent(IStateModel stateModel, IProcess process, object triggerEvent)
	{
		throw new NotSupportedException();
	}
	
	public virtual async Task ExecuteTransitionAsync(ITransition transition, IProcess process, CancellationToken ct = default(CancellationToken))
	{
		PRIVONORAssertUtils.ArgumentNotNull(transition, nameof(transition));
		PRIVONORAssertUtils.ArgumentNotNull(process, nameof(process));
		IState from = transition.From;
		IState to = transition.To;
		IAction? exitAct = from.ExitAction;
		try
		{
			if (exitAct != null)
			{
				Log.Debug("Executing exit action {ActionId} for state {StateFromId}", exitAct.Id, from.Id);
				// The returned action results are not inspected; only a thrown exception stops the
				// sequence, so a Failed result still lets the move go on.
				await exitAct.ExecuteAsync(process, null, ct).ConfigureAwait(false);
			}
			else
			{
				Log.Debug("No exit Action for State {StateFromId}", from.Id);
			}
			// The transition action runs after this step, so it sees neither the source nor the
			// target among the active states.
			await process.DeactivateStateAsync(from.Id, ct).ConfigureAwait(false);
			IAction? act = transition.Action;
			if (act != null)
			{
				Log.Debug("Executing action {Id}", act.Id);
				await act.ExecuteAsync(process, null, ct).ConfigureAwait(false);
			}
			else
			{
				Log.Debug("No AbstractAction to execute for transition {Id}", transition.Id);
			}
			await process.ActivateStateAsync(to.Id, ct).ConfigureAwait(false);
			IAction? entryAct = to.EntryAction;
			if (entryAct != null)
			{
				Log.Debug("Executing entry Action {ActionId} for State {StateToId}", entryAct.Id, to.Id);
				await entryAct.ExecuteAsync(process, null, ct).ConfigureAwait(false);
			}
			else
			{
				Log.Debug("No entry Action for State {StateToId}", to.Id);
			}
		}
		catch (Exception ex)
		{
			Log.Error(ex, "Can't move forward");
			// Rollback uses CancellationToken.None so that a cancelled token cannot interrupt the
			// restoring of the source state; the exception is then rethrown.
			await process.DeactivateStateAsync(to.Id, CancellationToken.None).ConfigureAwait(false);
			await process.ActivateStateAsync(from.Id, CancellationToken.None).ConfigureAwait(false);
			throw;
		}
		
		// This is reached only after the whole sequence succeeded, so a failed transition is never
		// persisted.
		if (ProcessPersistence != null)
		{
			await ProcessPersistence.PersistAsync(process, ct).ConfigureAwait(false);
		}
	}

	public virtual async Task<IList<ITransition>> GetValidTransitionsAsync(IStateModel stateModel, IProcess processObject,
		object? data, string action = "", CancellationToken ct = default(CancellationToken))
	{
		IList<ITransition> identifiedTransitions = new List<ITransition>();
		ITransition? defaultTransition = null;
		// Uses the string overload, which throws StateModelException for an active id that is not
		// in the model.
		List<ITransition> applicableTransitions = processObject.ActiveStates.SelectMany(stateModel.GetTransitionFromState).ToList();
		// The action name filters only when more than one transition applies. With a single
		// transition 'a' and action 'b', 'a' is still evaluated; with several transitions, a name
		// that matches none leaves nothing to evaluate.
		if (!string.IsNullOrEmpty(action) && applicableTransitions.Count > 1)
		{
			applicableTransitions = applicableTransitions.Where(x => x.Id.Equals(action, StringComparison.InvariantCultureIgnoreCase)).ToList();
		}
		foreach (ITransition transition in applicableTransitions)
		{
			Log.Debug("ConcreteTransition {Id}", transition.Id);
			ICondition? condition = transition.Condition;
			if (condition == null)
			{
				// Transitions without a condition are never returned.
				continue;
			}
			if (condition is DefaultCondition)
			{
				if (defaultTransition == null)
				{
					defaultTransition = transition;
					Log.Debug("AbstractCondition {Id} is DEFAULT. Will evaluate last", condition.Id);
				}
				else
				{
					Log.Warning("Multiple transitions with Default condition exist from state ({From})", defaultTransition.From);
				}
				// Only the first default transition is kept; any later ones are logged and
				// dropped.
				continue;
			}
			if (await condition.EvalAsync(processObject, data!, ct).ConfigureAwait(false))
			{
				Log.Debug("AbstractCondition ({Id}) evaluated to true", condition.Id);
				identifiedTransitions.Add(transition);
			}
		}
		// The default transition is added only when no real condition held, so in that case it is
		// the only result.
		if (identifiedTransitions.Count == 0 && defaultTransition != null)
		{
			Log.Debug("Executing DEFAULT Transition {TransitionId} from state {StateFromId} to state {StateToId}", defaultTransition.Id, defaultTransition.From.Id, defaultTransition.To.Id);
			identifiedTransitions.Add(defaultTransition);
		}
		return identifiedTransitions;
	}
}
