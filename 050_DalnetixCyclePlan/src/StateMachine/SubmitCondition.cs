/*
 * Guard that is true once RepCloseDate is at or before the current local time, so the transition
 * is allowed only from then on.
 */
using Welvolor.StateMachine;
using Dalnetix.CyclePlan.Contract;
using Dalnetix.CyclePlan.Contract.Dto;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Dalnetix.CyclePlan.StateMachine
{
	public class SubmitCondition : AbstractCondition
	{
		public override Task<bool> EvalAsync(IProcess context, object eventdata, CancellationToken ct = default)
		{
			var f = (context as CyclePlanProcess).CyclePlan;
			return Task.FromResult(f.RepCloseDate <= DateTime.Now);
		}
	}
}
