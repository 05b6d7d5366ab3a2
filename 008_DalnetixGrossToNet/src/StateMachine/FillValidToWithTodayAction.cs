using System.Threading;
using System.Threading.Tasks;
using Welvolor.StateMachine;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.StateMachine;

namespace Dalnetix.GrossToNet.StateMachine
{
    /// <summary>
    /// Fills valid to with today in discount being requested to delete
    /// </summary>
    public class FillValidToWithTodayAction : DalnetixAction<G2NProcess>
    {
        protected override Task<IActionResult> InnerExecuteAsync(G2NProcess context, CancellationToken ct = default)
        {
            var discount = context.G2NDiscount;

            // Uses today's local date with no time part, so the discount ends on the day deletion
            // is requested.
            discount.ValidTo = System.DateTime.Today;

            return Task.FromResult(Done(discount));
        }
    }
}
