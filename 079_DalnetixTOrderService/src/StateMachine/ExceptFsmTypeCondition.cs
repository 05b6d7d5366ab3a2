using System;
using Dalnetix.StateMachine;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;

namespace Dalnetix.TOrder.Service.StateMachine
{

    /// <summary>
    /// Condition for action. If contains any params, condition is true only for the types included in params.
    /// If params is empty, the condition is true everywhere
    /// </summary>
    public class ExceptFsmTypeCondition : DalnetixCondition<TOProcess>
    {
        /// <summary>
        /// Despite its name this is an inclusion test: true only for listed type keys, or for every
        /// order when no params are given.
        /// </summary>
        protected override Task< bool> EvalAsync(TOProcess context, System.Threading.CancellationToken ct = default(System.Threading.CancellationToken))
        {
            if (!this.m_params.Any()) { 
                // no params, condition is true everywhere
                return Task.FromResult<bool>(true);
            }
            // An order without a type matches only if the params contain null.
            return Task.FromResult<bool>(m_params.Contains(context.TO?.FSMType?.Key));
        }
    }
}
