/*
 * Treats an order process as new when its id is missing or equals the string form of Guid.Empty.
 */
using System;
using Welvolor.StateMachine;
using System.Threading;
using System.Threading.Tasks;

namespace Dalnetix.TOrder.Service.StateMachine
{
    /// <summary>
    /// Order is new when his id doesn't exist in db.
    /// </summary>
    public class IsNewCondition : AbstractCondition
    {
         public override System.Threading.Tasks.Task<bool> EvalAsync(IProcess context, object eventdata, System.Threading.CancellationToken ct = default(System.Threading.CancellationToken))
         {
             var process = context as TOProcess;
             var isNew = false;

             // A context that is not a TOProcess yields false. Equals is ordinal, so an empty Guid
             // written in another format, such as with braces, does not count.
             if (process != null)
             {
                 isNew = string.IsNullOrEmpty(process.Id) || process.Id.Equals(Guid.Empty.ToString());
             }
             return Task.FromResult<bool>(isNew);
        }
    }
}
