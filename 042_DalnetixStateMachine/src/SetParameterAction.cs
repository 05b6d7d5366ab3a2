/*
 * Evaluates its parameter string as a Spring expression against the process context, then
 * completes with the context's data.
 */
using Welvolor.StateMachine;
using Spring.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace Dalnetix.StateMachine
{
    public class SetParameterAction : DalnetixAction
    {
        private IExpression m_parsedexp = null;

        protected override Task<IActionResult> InnerExecuteAsync(IDataProcess context, CancellationToken ct = default)
        {
            // Null or empty parameters skip evaluation. The expression's value is discarded, so it
            // matters only for its side effects.
            if (!string.IsNullOrEmpty(m_params))
            {
                GetExpression().GetValue(context);
            }
            return Task.FromResult(Done(context.Data));
        }

        private IExpression GetExpression()
        {
            // Parsed on first use and reused on every later execution.
            if (m_parsedexp == null)
                m_parsedexp = Expression.Parse(m_params);
            return m_parsedexp;
        }
    }
}
