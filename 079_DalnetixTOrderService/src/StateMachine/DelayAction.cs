/*
 * Stores a configured delay in minutes on the order process and completes at once with no result
 * object; the delay comes from the action's text parameter.
 */
using Dalnetix.StateMachine;
using System.Threading;
using System.Threading.Tasks;

namespace Dalnetix.TOrder.Service.StateMachine
{
    /// <summary>
    /// Sets up a delay for to the process
    /// </summary>
    public class DelayAction : TOAction
    {
        public int DelayMinutes {get;set;}

        protected  override Task< Welvolor.StateMachine.IActionResult> InnerExecuteAsync(TOProcess context, CancellationToken ct = default(CancellationToken))
        {
            context.Delay = DelayMinutes;
            return Task.FromResult<Welvolor.StateMachine.IActionResult>(Welvolor.StateMachine.AbstractAction.Done(null));
        }

        public override void SetParams(string parameters)
        {
            int delay;
            // A parameter that is not an integer, such as "abc", leaves DelayMinutes unchanged.
            if (int.TryParse(parameters, out delay))
            {
                DelayMinutes = delay;
            }
        }
    }
}
