/*
 * Guard that is true once the plan's OpenDate is at or before the current local time, compared
 * inclusively.
 */
using Welvolor.StateMachine;
using Dalnetix.CyclePlan.Contract;
using Dalnetix.CyclePlan.Contract.Dto;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Dalnetix.CyclePlan.StateMachine
{
	public class OpenCondition : AbstractCondition
	{
		public override Task<bool> EvalAsync(IProcess context, object eventdata, CancellationToken ct = default)
		{
			var f = (context as CyclePlanProcess).CyclePlan;
			return Task.FromResult(f.OpenDate <= DateTime.Now);
		}
	}
}
