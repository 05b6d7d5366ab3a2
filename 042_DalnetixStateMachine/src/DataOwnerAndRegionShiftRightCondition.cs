/*
 * Evaluates exactly as the data-owner check it extends; the override adds nothing beyond awaiting
 * the inherited result.
 */
using Welvolor.StateMachine;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Dalnetix.StateMachine
{
    public class DataOwnerAndRegionShiftRightCondition : DataOwnerShiftRightCondition
    {
        public override async Task<bool> EvalAsync(IProcess context, object eventdata, CancellationToken ct = default)
        {
            return await base.EvalAsync(context, eventdata, ct).ConfigureAwait(false);
        }
    }
}
