using Welvolor.StateMachine;
using Dalnetix.StateMachine;
using System.Threading;
using System.Threading.Tasks;

namespace Dalnetix.TOrder.Service.StateMachine
{
    /// <summary>
    /// Condition is true if the supplied order date is in future compared to today's date
    /// </summary>
    public class FutureCondition : DalnetixCondition<TOProcess>
    {
        protected override Task< bool> EvalAsync(TOProcess context, System.Threading.CancellationToken ct = default(System.Threading.CancellationToken))
        {
            // Compares the full date and time, so any time later today counts as future.
            return Task.FromResult<bool>(context.TO.Date > System.DateTime.Today);
        }
    }
}
