/*
 * Passes context.TO to CalculationManager.Calculator.Calculate, then returns AbstractAction.Done
 * wrapping that same object. CalculationManager must be assigned before the action runs.
 */
using Welvolor.StateMachine;
using Dalnetix.TOrder.Service.StateMachine;

namespace Dalnetix.TransferOrder.Common.WebClient
{

    public class CalculateAction : TOAction
    {
        public ICalculationManager CalculationManager
        {
            get; set;
        }

        protected override Task<IActionResult> InnerExecuteAsync(TOProcess context, CancellationToken ct = default)
        {
            var to = context.TO;
            this.CalculationManager.Calculator.Calculate(to);            
            // Task.FromResult completes at once, and the token ct is never checked.
            return Task.FromResult(AbstractAction.Done(to));
        }
    }

}
