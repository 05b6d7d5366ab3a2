/*
 * Base class for conditions. Subclasses supply EvalAsync, and a condition counts as a trigger
 * unless a subclass overrides IsTrigger.
 */
namespace Welvolor.StateMachine;

public abstract class AbstractCondition : ICondition
{
	public string Id { get; set; } = null!;
	public abstract Task<bool> EvalAsync(IProcess context, object eventdata, 
		CancellationToken ct = default(CancellationToken));
	
	public virtual bool IsTrigger
	{
		get
		{
			return true;
		}
	}
	
	public virtual string? TransitionId { get; set; }
}
