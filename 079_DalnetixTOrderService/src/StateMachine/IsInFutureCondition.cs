using System;
using Dalnetix.StateMachine;
using System.Threading;
using System.Threading.Tasks;

namespace Dalnetix.TOrder.Service.StateMachine
{

    /// <summary>
    /// Condition is true if the supplied order date is in future compared to today's date
    /// parameter is the number of days in future which result in true value - if the parameter is missing, it defaults to 1                 
    /// </summary>
    public class IsInFutureCondition : DalnetixCondition<TOProcess>
    {
        /// <summary>
        /// True when the order day is at least the given number of days after today, e.g. with 1,
        /// an order for tomorrow qualifies but not today.
        /// </summary>
        protected override Task< bool> EvalAsync(TOProcess context, System.Threading.CancellationToken ct = default(System.Threading.CancellationToken))
        {
            int days = 1;
            if (m_params.Length != 0) { 
                int temp;
                // An unparsable first parameter keeps the default of one day.
                if (int.TryParse(m_params[0], out temp)) {
                    days = temp;
                }
            }
            return Task.FromResult<bool>(context.TO.Date.Date >= DateTime.Now.Date.AddDays(days));
        }
    }

}
