/*
 * Copies the discount's requested end date into its validity end date and always finishes with
 * Done, passing the same discount object on.
 */
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using Welvolor.StateMachine;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.StateMachine;
using Dalnetix.Validation.Service.Contract;

namespace Dalnetix.GrossToNet.StateMachine
{
    public class RequestedTo_WriteThrough_Action : DalnetixAction<G2NProcess>
    {
        protected IValidationService ValidationService { get; set; }

        protected override Task<IActionResult> InnerExecuteAsync(G2NProcess context, CancellationToken ct = default)
        {
            var dis = context.G2NDiscount;

            // The copy is made even when RequestedTo is empty, so ValidTo takes whatever value
            // RequestedTo holds.
            dis.ValidTo = dis.RequestedTo;
            return Task.FromResult(AbstractAction.Done(dis));
        }
    }
}
