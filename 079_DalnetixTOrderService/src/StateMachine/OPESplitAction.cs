/*
 * Splits off part of an order into a new order placed in the state named by the action parameter.
 * The target state is looked up among the active types of the STATEMACHINE_TRANSFERORDERS group.
 * When every item's Amount equals Pieces2, nothing is created. Otherwise a deep clone gets the new
 * state, a parent link, a fresh order number and only the items with Pieces3 above zero, and it is
 * stored through the injected SaveAction. The original order is what the action passes on.
 */
using Welvolor.StateMachine;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dao;
using Dalnetix.TOrder.Service.Contract.Dto;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;


namespace Dalnetix.TOrder.Service.StateMachine
{
    /// <summary>
    /// Split order to draft and rest
    /// </summary>
    public class OPESplitAction: TOAction
    {
        public OPESplitAction(IHibernateDaoSupportImpl dao, OrderNumberGenerator orderNumberGenerator, SaveAction saveAction)
        {
            _dao = dao;
            _orderNumberGenerator = orderNumberGenerator;
            _saveAction = saveAction;
        }
        
        private readonly IHibernateDaoSupportImpl _dao;
        private readonly OrderNumberGenerator _orderNumberGenerator;
        private readonly SaveAction _saveAction;

        protected override Task<IActionResult> InnerExecuteAsync(TOProcess context, CancellationToken ct = default(CancellationToken))
        {
            var dto = context.TO;
            
            var stateToKey = m_params;

            var state = _dao
                .GetActive<Dalnetix.Common.Domain.DramerexType>()
                .FirstOrDefault(t => t.Key == stateToKey && t.DramerexTypeGroup.Key == "STATEMACHINE_TRANSFERORDERS")
                ?.CreateDto();

            //this is an error in setup, should not happen
            if (state == null)
            {
                Log.Warning("Invalid FSM configuration, {StateTo} not found for split action", stateToKey);
                return Task.FromResult<IActionResult>(AbstractAction.Fail("Unable to split order"));
            }
            
            if (dto.Items.All(x => x.Amount == x.Pieces2))
            {
                // nothing to split
                return Task.FromResult<IActionResult>(AbstractAction.Done(dto));
            }
            
            var newOrder = dto.DeepClone();
            
            newOrder.State = state;
            // When the order being split is itself a split, the new order points at the same first
            // parent, so all splits share one parent id.
            newOrder.ParentOrderId = dto.ParentOrderId ?? dto.Id;
            newOrder.OrderNumber = _orderNumberGenerator.Get("", dto.InstitutionId, dto.Owner).TrimEnd('_');
            
           
            // select items with pieces3 > 0
            // because we want to copy these
            newOrder.Items = newOrder
                .Items
                .Where(x => (x.Pieces3 ?? 0) > 0)
                .ToList();

            foreach (var i in newOrder.Items)
            {
                // Each copied item keeps the difference between Pieces2 and Amount in both fields;
                // for example, Pieces2 10 and Amount 4 give Amount 6 and Pieces2 6.
                i.Amount = (i.Pieces2 ?? 0) - i.Amount;
                i.Pieces2 = (int) i.Amount;
            }
            
            _saveAction.Create(newOrder, context.Audit);
            return Task.FromResult<IActionResult>(AbstractAction.Done(dto));
        }
    }
}
