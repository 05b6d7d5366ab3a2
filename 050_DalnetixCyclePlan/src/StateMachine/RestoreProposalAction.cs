/*
 * Reloads a cycle plan and runs the configured item action over its items through the service. The
 * process is then given the plan with the returned items.
 */
using Dalnetix.CyclePlan.Contract;
using Dalnetix.CyclePlan.Contract.Dto;
using Welvolor.StateMachine;
using System.Threading.Tasks;
using System.Threading;

namespace Dalnetix.CyclePlan.StateMachine
{
	public class RestoreProposalAction : CyclePlanAction
	{
		public virtual ICyclePlanService CyclePlanService { get; set; }
		public virtual string ItemAction { get; set; }

		protected override Task<IActionResult> InnerExecuteAsync(CyclePlanProcess context, CancellationToken ct = default)
		{
			var t = context.CyclePlan;
			context.CyclePlan = InnerExecuteIm(t);
			// The result wraps the plan as it was before reloading, while the context now holds
			// the reloaded one.
			return Task.FromResult(AbstractAction.Done(t));
		}
		
		public CyclePlanDto InnerExecuteIm(CyclePlanDto dto)
		{
			var lp = CyclePlanService.GetPlan(dto.Id, null);
			var list = CyclePlanService.PerformItemAction(ItemAction, dto.Id, lp.Items);

			// Any result other than OK aborts with a state machine exception before the context
			// plan is replaced.
			if (list.Result != Core.Dto.OperationResultDto.OpResult.OK)
				throw new StateMachineException();

			lp.Items = list.Data;
			return lp;
		}
	}
}
