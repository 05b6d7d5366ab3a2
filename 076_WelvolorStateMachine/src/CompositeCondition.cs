/*
 * Combines its child conditions with AND, or with OR when IsDisjunction is set, and stops at the
 * first result that decides the outcome.
 */
using Serilog;

namespace Welvolor.StateMachine;

public class CompositeCondition : AbstractCondition
{
	public override string? TransitionId
	{
		get
		{
			return base.TransitionId;
		}
		set
		{
			// Children already in the list get the same id when it is assigned; children added
			// later do not.
			base.TransitionId = value;
			foreach (ICondition ar in Conditions)
			{
				ar.TransitionId = value;
			}
		}
	}
	
	public override async Task<bool> EvalAsync(IProcess context, object eventdata, 
		CancellationToken ct = default(CancellationToken))
	{
		// The starting value is true for AND and false for OR, and with no children that starting
		// value is the result.
		bool res = !IsDisjunction;
		foreach (ICondition ba in Conditions)
		{
			if (IsDisjunction)
			{
				res |= await ba.EvalAsync(context, eventdata, ct).ConfigureAwait(false);
				if (!res)
				{
					continue;
				}
				break;
			}
			res &= await ba.EvalAsync(context, eventdata, ct).ConfigureAwait(false);
			if (!res)
			{
				return false;
			}
		}
		return res;
	}
	
	public bool IsDisjunction { get; set; }
	
	public IList<ICondition> Conditions { get; set; } = [];
}
