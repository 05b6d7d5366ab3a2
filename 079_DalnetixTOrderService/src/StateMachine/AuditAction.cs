/*
 * Records the location attached to an order transition in the audit log, then completes with the
 * order. An entry is written only when the context carries audit info, the order has been saved
 * (non-empty Id), and both latitude and longitude are present.
 */
namespace Dalnetix.TOrder.Service.StateMachine
{
    using Welvolor.StateMachine;
    using Dalnetix.Audit.Contract;
    using Dalnetix.Core.Dto;
    using Dalnetix.TOrder.Service.Contract.Dto;
    using Spring.Util;
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    public class AuditAction : TOAction
    {
        public virtual IAuditService AuditService { get; set; }

        protected override Task<IActionResult> InnerExecuteAsync(TOProcess context, CancellationToken ct = default)
        {
            TransferOrderDto order = context.TO;

            GeoAuditInfoDto audit = context.Audit;
            if (null != audit)
            {
                // An order with an empty Id has no entity id to link to, so auditing is skipped.
                if (order.Id != Guid.Empty)
                {
                    audit.EntityId = order.Id;
                    this.Audit(audit);
                }
            }
            context.TO = order;
            return Task.FromResult(AbstractAction.Done(order));
        }

        protected void Audit(GeoAuditInfoDto audit)
        {
            if (null == audit)
            {
                return;
            }
            AssertUtils.ArgumentNotNull(audit, "dto");
            // A coordinate missing either latitude or longitude is dropped without an entry.
            if (!audit.Latitude.HasValue)
            {
                return;
            }
            else
            {
                if (!audit.Longitude.HasValue)
                {
                    return;
                }
                else
                {
                    AuditService.Audit("Order", "Location", audit);
                }
            }
        }
    }
}
