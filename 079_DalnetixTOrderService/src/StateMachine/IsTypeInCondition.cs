/*
 * Matches the order's template against the condition parameters, which may list template names or
 * template id strings, with Not inverting the outcome.
 */
using System;
using Dalnetix.StateMachine;
using System.Threading;
using System.Threading.Tasks;

namespace Dalnetix.TOrder.Service.StateMachine
{

    /// <summary>
    /// Condition is true if the supplied type matches any of the types mentioned in the params of the condition class
    /// </summary>
    public class IsTypeInCondition : DalnetixCondition<TOProcess>
    {
        public Boolean Not {set;get;}

        protected override Task< bool> EvalAsync(TOProcess context, System.Threading.CancellationToken ct = default(System.Threading.CancellationToken))
        {
            String id = null;
            String name = null;
            if (context == null || context.TO?.Template?.Id != null && context?.TO?.Template?.Id != Guid.Empty) { 
                id = context.TO.TemplateId.ToString();
                name = context.TO.TemplateName;
            }
            // This early false is returned before Not is applied, so with Not set an order without
            // a template still evaluates to false.
            if (String.IsNullOrEmpty(id)) { 
                return Task.FromResult<bool>(false);
            }

            // Both comparisons ignore case; for example, the parameter "Standard" matches a
            // template named "STANDARD".
            var val = m_params.Contains(name, StringComparer.InvariantCultureIgnoreCase) || m_params.Contains(id, StringComparer.InvariantCultureIgnoreCase);
            return Task.FromResult<bool>(Not ? !val : val);           
        }
    }
}
