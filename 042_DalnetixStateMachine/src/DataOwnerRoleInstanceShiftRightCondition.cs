/*
 * Adds a per-owner check by role id to the inherited state-shift right check. When the process
 * exposes a data owner, SecurityService must authorize at least one role id for that owner.
 */
using Welvolor.StateMachine;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Dalnetix.StateMachine
{
    public class DataOwnerRoleInstanceShiftRightCondition : StateShiftRightCondition
    {
        public override async Task<bool> EvalAsync(IProcess context, object eventdata, CancellationToken ct = default)
        {
            if (!await base.EvalAsync(context, eventdata,ct).ConfigureAwait(false))
                return false;

            if (context is IDataOwnerProcess owner)
            {
                bool r = false;
                // Stops at the first authorized id; with no ids the result is false.
                foreach (var roleid in m_roleids)
                {
                    r |= SecurityService.IsAuthorized(roleid, owner.DataOwner, context);
                    if (r)
                        break;
                }
                return r;
            }
            return true;
        }
    }
}
