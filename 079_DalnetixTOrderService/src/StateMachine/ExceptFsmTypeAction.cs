/*
 * Blocks the transition by failing with errActionNotAllowed when the order's FSM type key equals
 * the action parameter; any other order completes and is passed on unchanged.
 */
using Welvolor.StateMachine;
using Dalnetix.StateMachine;
using System.Threading;
using System.Threading.Tasks;

namespace Dalnetix.TOrder.Service.StateMachine
{
    /// <summary>
    /// Fails if the order has the given FSMType
    /// </summary>
    public class ExceptFsmTypeAction : TOAction
    {
        protected override Task<IActionResult> InnerExecuteAsync(TOProcess context, CancellationToken ct = default(CancellationToken))
        {
            if (context.TO?.FSMType?.Key == m_params)
            {
                return Task.FromResult<IActionResult>(AbstractAction.Fail(new[] { "errActionNotAllowed" }));

            }
            return Task.FromResult<IActionResult>(AbstractAction.Done(context.TO));

        }
    }
}
