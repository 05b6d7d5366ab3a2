/*
 * State machine guard that allows generation while now lies inside the plan's period or between
 * its OpenDate and AsmCloseDate.
 */
using Welvolor.StateMachine;
using Dalnetix.CyclePlan.Contract;
using Dalnetix.CyclePlan.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.Common.Service.Contract.ET;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Dalnetix.CyclePlan.StateMachine
{
	public class GenerateCondition : AbstractCondition
	{
		protected virtual ICyclePlanService CyclePlanService { get; set; }

		public override Task<bool> EvalAsync(IProcess context, object eventdata, CancellationToken ct = default)
		{
			var f = (context as CyclePlanProcess).CyclePlan;

			// The period's dates come from the enumeration table, looked up by the plan's period
			// id.
			var p = Periods.ET.FindById(f.Period.Id);
			var now = DateTime.Now;
			// Both ranges include their end points, and either one is enough; the comparison uses
			// local time.
			return Task.FromResult((p.DateFrom <= now && p.DateTo >= now) || (f.OpenDate <= DateTime.Now && f.AsmCloseDate >= DateTime.Now));
		}
	}
}
