/*
 * Writes the plan's current status id to its stored user cycle plan record when the process runs
 * this action. The DTO itself is returned unchanged and put back on the process.
 */
using Dalnetix.CyclePlan.Contract;
using Dalnetix.CyclePlan.Contract.Dto;
using Dalnetix.CyclePlan.Domain;
using Dalnetix.CyclePlan.Dao.Contract;
using Welvolor.StateMachine;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using System.Threading.Tasks;
using System.Threading;

namespace Dalnetix.CyclePlan.StateMachine
{
	public class SwitchStateAction : CyclePlanAction
	{
		public virtual IUserCyclePlanDao UserCyclePlanDao { get; set; }
		public virtual IDao<UserCyclePlanItem> UserCyclePlanItemDao { get; set; }
		public virtual ICyclePlanTemplateDao CyclePlanTemplateDao { get; set; }

		protected override Task<IActionResult> InnerExecuteAsync(CyclePlanProcess context, CancellationToken ct = default)
		{
			var t = context.CyclePlan;
			// When no stored record exists, the context plan becomes null while the action still
			// reports done with the original DTO.
			context.CyclePlan = SwitchState(t);
			return Task.FromResult(AbstractAction.Done(t));
		}

		public CyclePlanDto SwitchState(CyclePlanDto dto)
		{
			var p = UserCyclePlanDao.Find(dto.Id,false);
			if (p == null) return null;
			// dto.Status must be non-null here; only the status field of the stored record is
			// changed before saving.
			p.Status = new DramerexType(dto.Status.Id);
			UserCyclePlanDao.Save(p);
			return dto;
		}

	}
}
