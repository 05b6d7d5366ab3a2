/*
 * Does the same one-time narrowing as the edit condition, but on top of the role-instance check.
 * That check authorizes by role id rather than by role name, so the narrowed id set decides the
 * result. EditRoleName holds semicolon-separated codes, and codes not found in Roles.ET add no
 * ids.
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
    public class CanEditWithRoleInstanceCondition : DataOwnerRoleInstanceShiftRightCondition
    {
        private bool _isInitialized = false;
        public string EditRoleName { get; set; }

        public virtual IDao<RoleDefinition> RoleDefinitionDao { get; set; }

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

                if ((m_roleids == null) || m_roleids.Count == 0)
                    m_roleids = roleids.ToArray();
                else
                {
                    m_roleids = m_roleids.Intersect(roleids).ToArray();
                }
                // Role names are narrowed too, keeping only inherited names that also appear in
                // EditRoleName.
                m_roles = m_roles.Intersect(rolenames).ToArray();

                // This is set only after both sets are narrowed, so if a lookup throws, the next
                // evaluation starts over.
                _isInitialized = true;
            }


            return await base.EvalAsync(context, eventdata, ct).ConfigureAwait(false);
        }
    }
}
