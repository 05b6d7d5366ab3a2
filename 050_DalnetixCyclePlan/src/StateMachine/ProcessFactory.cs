/*
 * Wraps a cycle plan DTO in a state machine process with one active state. That state is the
 * stored status, or the model's initial state when there is none. The DTO's Status is rewritten in
 * place, so the caller's plan object reflects it.
 */
using Dalnetix.CyclePlan.Contract;
using Dalnetix.CyclePlan.Contract.Dto;
using Dalnetix.CyclePlan.Contract.ET;
using Dalnetix.CyclePlan.Dao.Contract;
using Welvolor.StateMachine;
using System;
using System.Linq;
using Spring.Util;

namespace Dalnetix.CyclePlan.StateMachine
{
	public class ProcessFactory : IProcessFactory
	{
		public IUserCyclePlanDao UserCyclePlanDao { get; set; }

		public CyclePlanProcess CreateProcess(CyclePlanDto dto, IStateModel statemodel, bool loaddetail = true, CyclePlanPeriodDto prev = null)
		{
			AssertUtils.ArgumentNotNull(dto, "plan");

			var p = new CyclePlanProcess();

			p.CyclePlan = dto;
			p.Id = dto.Id.ToString();

			// Unsaved plans with an empty Id skip the lookup and keep whatever status the DTO
			// already carries.
			if (dto.Id != Guid.Empty)
			{
				var udto = UserCyclePlanDao.Find(dto.Id, false);
				dto.Status = CyclePlanStatus.ET[udto.Status.Id];
			}

			if (dto.Status == null || dto.Status.Id == Guid.Empty)
			{
				// First throws if the model declares no initial state.
				var v = statemodel.States.First(x => x.IsInitialState);
				p.ActiveStates.Add(v.Id);
				dto.Status = new Core.Dto.OrderedKeyNameDto { Key = v.Id };
			}
			else
				p.ActiveStates.Add(dto.Status.Id.ToString());

			if (prev != null)
				p.Previous = prev;

			return p;
		}
	}
}
