/*
 * Loads the institution of an order that carries only an institution id, then passes the order on.
 */
namespace Dalnetix.TOrder.Service.StateMachine
{
    using Welvolor.StateMachine;
    using Dalnetix.Common.Service.Contract;
    using Dalnetix.TOrder.Service.Contract;
    using Dalnetix.TOrder.Service.Contract.Dto;
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    public class CreateNewAction : TOAction
    {
        public IInstitutionSearchService InstitutionSearch { get; set; }
        public IManageOrderService ManageOrder { get; set; }

        protected override Task<IActionResult> InnerExecuteAsync(TOProcess context, CancellationToken ct = default)
        {
            TransferOrderDto to = context.TO;
            if (to.Institution == null && to.InstitutionId != Guid.Empty)
            {
                // Uses the first detail returned by the search, so an empty result throws when
                // indexed.
                to.Institution = InstitutionSearch.GetInstitutionDetail(to.InstitutionId, null)[0].Institution;
            }
            return Task.FromResult(AbstractAction.Done(to));
        }
    }
}
