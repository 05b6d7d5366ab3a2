using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Welvolor.StateMachine;
using Dalnetix.Security.Service.Contract;
using Spring.Util;

namespace Dalnetix.StateMachine
{
    /// <summary>
    /// True when the current user holds at least one of the role ids added through AddRoleId. Names
    /// added through AddRole take no part in the check.
    /// </summary>
    public class StateShiftRightCondition : AbstractCondition
    {
        public ISecurityService SecurityService { get; set; }

        protected IList<Guid> m_roleids = new List<Guid>();
        protected IList<string> m_roles = new List<string>();

        /// <summary>
        /// Adds a role that will be considered valid by this transition.
        /// </summary>
        /// <param name="id">The actual role</param>
        public void AddRoleId(Guid id)
        {
            // Duplicates are not filtered here, unlike AddRole; they do not change the result.
            m_roleids.Add(id);
        }

        public void AddRole(String rolename)
        {
            if (m_roles.Contains(rolename))
                return;
            m_roles.Add(rolename);
        }

        /// <summary>
        /// Returns the roles added to this transition.
        /// </summary>
        /// <returns>List of roles added to this transition</returns>
        public IList<Guid> GetRoleIds()
        {
            return m_roleids;
        }

        public override Task<bool> EvalAsync(IProcess context, object eventdata, CancellationToken ct = default)
        {
            // The roles are fetched again on every evaluation, by the current user's login.
            var accessableRoles = SecurityService.GetUserRoles(SecurityService.CurrentUser.Login);

            // A null role list counts as no right.
            if (accessableRoles == null)
            {
                return Task.FromResult(false);
            }

            return Task.FromResult(accessableRoles
                .Any(r => m_roleids.Contains(r.Id)));
        }
    }
}
