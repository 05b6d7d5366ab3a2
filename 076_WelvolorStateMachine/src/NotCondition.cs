/*
 * Negates the combined result of its children, so with no children and the default AND mode it
 * returns false.
 */
namespace Welvolor.StateMachine;

public class NotCondition : CompositeCondition
{
	public override async Task<bool> EvalAsync(IProcess context, object eventdata, 
		CancellationToken ct = default(CancellationToken))
	{
		bool res = await base.EvalAsync(context, eventdata, ct).ConfigureAwait(false);
		return !res;
	}
}
