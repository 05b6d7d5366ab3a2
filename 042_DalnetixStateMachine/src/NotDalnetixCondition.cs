/*
 * Evaluates another DalnetixCondition and returns the negated result.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Dalnetix.StateMachine
{
    /// <summary>
    /// NOT operátor megvalósítása az Dalnetix framework-ben.
    /// </summary>
    public class NotDalnetixCondition : DalnetixCondition
    {
        public DalnetixCondition BaseCondition { get; set; }

        protected override async Task<bool> EvalAsync(IDataProcess context, CancellationToken ct = default)
        {
            // Copies this node's parameters onto the wrapped condition before evaluating it.
            // BaseCondition must be set.
            BaseCondition.m_params = m_params;
            bool result = await BaseCondition.EvalAsync(context, null, ct).ConfigureAwait(false);
            return !result; // Negálja az eredményt
        }
    }
}
