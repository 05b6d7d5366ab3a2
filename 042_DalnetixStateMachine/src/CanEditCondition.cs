/*
 * Narrows the inherited data-owner edit-right check to the roles named in EditRoleName, then
 * defers to that check. On the first evaluation, each semicolon-separated name is matched against
 * Roles.ET codes. For each match, the ids of its active role definitions are loaded. The inherited
 * role-id and role-name sets are then cut down to these, and later evaluations reuse the result.
 */
using Welvolor.StateMachine;
using Dalnetix.Core.Dao;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Security.Service.Contract.ET;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using Dalnetix.Security.Service.Contract;
using Dalnetix.EnumerationTables;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;

namespace Dalnetix.StateMachine
{
    public class CanEditCondition : DataOwnerShiftRightCondition
    {
        public virtual IDao<RoleDefinition> RoleDefinitionDao { get; set; }

        private bool _isInitialized = false;
        public string EditRoleName { get; set; }

        public override async Task<bool> EvalAsync(IProcess context, object eventdata, CancellationToken ct = default)
        {
            if (!_isInitialized)
            {
                var rolenames = EditRoleName.Split(';');
                var roleids = new List<Guid>();
                foreach (var rolename in rolenames)
                {
                    var role = Roles.ET.FirstOrDefault(x => x.Code.Equals(rolename));
                    if (role != null)
                        roleids.AddRange((await RoleDefinitionDao.FindAsync(role.Id, false, ct).ConfigureAwait(false))
                                .Roles.Where(x => x.Flag == ObjectState.Active).Select(x => x.Id));
                }

                // An empty or missing inherited id set takes the loaded ids as they are. Otherwise
                // only ids in both sets are kept, so {A,B} with loaded {B,C} leaves {B}.
                if ((m_roleids == null) || m_roleids.Count == 0)
                    m_roleids = roleids.ToArray();
                else
                {
                    m_roleids = m_roleids.Intersect(roleids).ToArray();
                }
                m_roles = m_roles.Intersect(rolenames).ToArray();

                _isInitialized = true;
            }

            return await base.EvalAsync(context, eventdata, ct).ConfigureAwait(false);
        }
    }
}
