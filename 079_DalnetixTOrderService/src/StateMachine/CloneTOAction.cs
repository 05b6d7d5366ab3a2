/*
 * Saves a copy of the current order as a new order owned by the current user, and makes that copy
 * the process's order. The clone gets a cleared Id, order number and item ids, today's date in UTC
 * and the start state. It is run through the configured "new" action and then saved with the
 * __SAVE__ action.
 */
namespace Dalnetix.TOrder.Service.StateMachine
{
    using Welvolor.StateMachine;
    using Dalnetix.Common.Service.Contract.Dto;
    using Dalnetix.Core;
    using Dalnetix.Core.Dto;
    using Dalnetix.Security.Service.Contract;
    using Dalnetix.TOrder.Service.Contract;
    using Dalnetix.TOrder.Service.Contract.Dto;
    using System;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    public class CloneTOAction : TOAction
    {
        public IManageOrderService OrderService { get; set; }
        public ISecurityService SecurityService { get; set; }

        protected override Task<IActionResult> InnerExecuteAsync(TOProcess context, CancellationToken ct = default)
        {
            TransferOrderDto order = context.TO.DeepClone();
            GeoAuditInfoDto audit = context.Audit;

            order.Id = Guid.Empty;
            order.Date = DateTimeExtension.ToUtcDate(DateTime.Today);
            order.OrderNumber = null;
            order.Owner = SecurityService.CurrentUser.Id;

            TOModuleSettingDto settings = OrderService.GetModuleSetting();

            var actions = OrderService.GetAvailableActions(null);

            string newoid = null;
            // The new action comes from the settings of the order's FSM type, falling back to the
            // module default. When both are missing, the first available action is used.
            newoid = settings.FSMtypes.FirstOrDefault(x => x.Id == order.FSMType.Id)?.UiSettings.DefaultNewAction?.Id;
            if ((newoid == null) && (settings.DefaultNewAction != null))
                newoid = settings.DefaultNewAction.Id;

            order.State = new DramerexTypeDto() { Key = "__START__" };
            // Ids are compared as Guids, so strings that differ only in letter case still match.
            // With no match the array is empty and indexing it throws.
            string oid = actions
                .Select(x => x.Id)
                .Where(x => newoid == null || new Guid(x) == new Guid(newoid))
                .ToArray()[0];


            foreach (var oi in order.Items)
            {
                oi.Id = Guid.Empty;
            }

            var calculateActionResult = OrderService.PerformAction(oid, order, false, null, null, null, null);

            // The new action's result must offer an action coded __SAVE__, otherwise First throws.
            // The save call passes the same order object along with the context's audit info.
            ActionDto saveAction = calculateActionResult.Order.AvailableActions.First(x => x.Code == "__SAVE__");

            ActionResultDto savedOrder = OrderService.PerformAction(saveAction.Id, order, true, audit, null, null, null);

            context.TO = savedOrder.Order;
            return Task.FromResult(AbstractAction.Done(context.TO));
        }
    }
}
