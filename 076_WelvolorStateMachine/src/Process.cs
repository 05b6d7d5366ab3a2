/*
 * Default in-memory process. It keeps a list of active state ids, the id of the transition in
 * progress and the last action result, and reading either of the last two throws when it was never
 * set.
 */
using PRIVONOR.Core;
using Serilog;

namespace Welvolor.StateMachine;

public class Process : IProcess
{
	public Process()
	{
		Id = Guid.NewGuid().ToString();
	}
	
	public Process(string id)
	{
		PRIVONORAssertUtils.ArgumentNotNull(id, nameof(id));
		Id = id;
	}

	public virtual string Id { get; set; } = null!;
	
	public virtual IList<string> ActiveStates { get; set; } = new List<string>(1);
	
	public virtual Task ActivateStateAsync(string stateId, CancellationToken ct = default(CancellationToken))
	{
		// Activation is idempotent: an id that is already active is only logged, so this path
		// never adds a duplicate to the list.
		if (ActiveStates.Contains(stateId))
		{
			Log.Debug("State {Id} is already active", stateId);
		}
		else
		{
			ActiveStates.Add(stateId);
		}
        
		return Task.CompletedTask;
	}

	public virtual Task DeactivateStateAsync(string stateId, CancellationToken ct = default(CancellationToken))
	{
		// Removing an id that is not active leaves the list unchanged.
		ActiveStates.Remove(stateId);
		return Task.CompletedTask;
	}
	
	public virtual void ActivateTransition(string id)
	{
		if (string.IsNullOrEmpty(id))
		{
			throw new StateMachineException("Empty id!");
		}

		_transition = id;
	}
	
	public virtual void TransitionDone(string id)
	{
		// The id is only checked for being non-empty, and the stored transition is cleared
		// whatever its value.
		if (string.IsNullOrEmpty(id))
		{
			throw new StateMachineException("Empty id!");
		}
		_transition = null;
	}
	
	public virtual string CurrentTransition
	{
		get
		{
			return _transition ?? throw new ArgumentNullException("Current transition is not set");
		}
	}
	
	public virtual IActionResult CurrentActionResult
	{
		get
		{
			return _currentActionResult ?? throw new ArgumentNullException("Current action result is not set");
		}
		set
		{
			_currentActionResult = value;
		}
	}
	
	public override string ToString()
	{
		return "ProcessObject id=(" + Id + ")";
	}

	private string? _transition;
	
	private IActionResult? _currentActionResult;
}
