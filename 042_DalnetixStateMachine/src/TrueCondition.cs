/*
 * Condition that always completes with true and ignores the process, the event data and the
 * cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using Welvolor.StateMachine;

namespace Dalnetix.StateMachine
{
    public class TrueCondition : AbstractCondition
    {
        public override Task<bool> EvalAsync(IProcess context, object eventdata, CancellationToken ct = default)
        {
            return Task.FromResult(true);
        }
    }
}
