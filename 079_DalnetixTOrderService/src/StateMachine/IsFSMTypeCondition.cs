/*
 * True when the order's FSM type key is one of the condition parameters, ignoring case.
 */
using System;
using Dalnetix.StateMachine;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.TOrder.Service.Contract;

namespace Dalnetix.TOrder.Service.StateMachine
{
    public class IsFSMTypeCondition : DalnetixCondition<TOProcess>
    {
        public IManageOrderService OrderService {get;set;}

        protected override Task< bool> EvalAsync(TOProcess context, System.Threading.CancellationToken ct = default(System.Threading.CancellationToken))
        {
            string fsmType = null;
            // The key is taken from the loaded template; only when it is absent and a non-empty
            // template id exists is the template fetched through the order service.
            if (context?.TO?.Template?.FSMTypeKey != null)
            {
                fsmType = context.TO.Template.FSMTypeKey;
            }
            else if (context?.TO?.TemplateId != null && context?.TO?.TemplateId != Guid.Empty) {
                fsmType = OrderService.GetTemplate(context.TO.TemplateId)?.FSMTypeKey;
            }

            // When no key can be resolved the result is false, whatever the parameters contain.
            if (string.IsNullOrEmpty(fsmType)) { 
                return Task.FromResult<bool>(false);
            }

            return Task.FromResult<bool>(m_params.Contains(fsmType, StringComparer.InvariantCultureIgnoreCase));
        }
    }
}
