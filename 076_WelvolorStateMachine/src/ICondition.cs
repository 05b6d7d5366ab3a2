/*
 * Contract for an async predicate that is tied to a transition through TransitionId.
 */
namespace Welvolor.StateMachine;

public interface ICondition
{
	string Id { get; set; }
	
	bool IsTrigger { get; }
	
	string? TransitionId { get; set; }
	
	Task<bool> EvalAsync(IProcess context, object eventdata, 
		CancellationToken ct = default(CancellationToken));
}
