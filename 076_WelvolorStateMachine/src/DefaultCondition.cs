/*
 * Condition that is always true and is not a trigger; StandardStateMachine uses it as a fallback
 * taken only when no other condition holds.
 */
namespace Welvolor.StateMachine;

public class DefaultCondition : AbstractCondition
{
	public override bool IsTrigger
	{
		get
		{
			return false;
		}
	}
	
	public override Task<bool> EvalAsync(IProcess context, object eventdata, 
		CancellationToken ct = default(CancellationToken))
	{
		return Task.FromResult(true);
	}
}
