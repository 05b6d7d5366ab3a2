/*
 * Adds a data-owner test to the inherited state-shift right check. If that check fails, the result
 * is false. Otherwise, a process with a data owner needs some role name in m_roles authorized for
 * it, and any other process passes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Welvolor.StateMachine;

namespace Dalnetix.StateMachine
{
    public class DataOwnerShiftRightCondition : StateShiftRightCondition
    {
        public override async Task<bool> EvalAsync(IProcess context, object eventdata, CancellationToken ct = default)
        {
            if (!await base.EvalAsync(context, eventdata, ct).ConfigureAwait(false))
                return false;

            if (context is IDataOwnerProcess owner)
            {
                bool r = false;
                foreach (string rolename in m_roles)
                {
                    r |= SecurityService.IsAuthorized(rolename, owner.DataOwner, context);
                    if (r)
                        break;
                }
                return r;
            }
            return true;
        }
    }
}
