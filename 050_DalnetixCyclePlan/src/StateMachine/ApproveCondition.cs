/*
 * Passes once the plan's AsmCloseDate is at or before the current local time, so a close date of
 * yesterday lets the guarded shift run.
 */
using System;

using System.Threading.Tasks;
using Welvolor.StateMachine;
using System.Threading;
using Dalnetix.CyclePlan.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.CyclePlan.Contract;

namespace Dalnetix.CyclePlan.StateMachine
{
    public class ApproveCondition : AbstractCondition
    {

        public override Task<bool> EvalAsync(IProcess context, object eventdata, CancellationToken ct = default(CancellationToken))
        {
            return Task.FromResult((context as CyclePlanProcess).CyclePlan.AsmCloseDate <= DateTime.Now);
        }
    }
}
