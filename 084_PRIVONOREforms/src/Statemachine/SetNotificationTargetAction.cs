/*
 * Works out which users to notify about a form in its current state and hands them to the process.
 * A user qualifies by belonging to a role that has an active state right at this state for the
 * "All.Contracts.NotifyMe" role definition. The user must also be authorized for that right
 * against the form's owner.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.EnumerationTables;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.Security.Service.Contract.ET;
using Dalnetix.StateMachine;
using Dalnetix.StateMachine.Dao.Contract;
using Welvolor.StateMachine;

namespace PRIVONOR.Eforms.Statemachine
{
    public class SetNotificationTargetAction : DalnetixAction<FormProcess>
    {
        public ISecurityService SecurityService { get; set; }

        /// <summary>
        /// This property and UserDao must be assigned before execution; the constructor sets only
        /// SecurityService.
        /// </summary>
        public IStateRightDao StateRightDao { get; set; }

        public IUserDao UserDao { get; set; }

        public SetNotificationTargetAction(ISecurityService securityService)
        {
            SecurityService = securityService;
        }
        #region Overrides

        protected override Task<IActionResult> InnerExecuteAsync(FormProcess context, CancellationToken ct = default(CancellationToken))
        {
            var currentForm = context.Form;

            var recipientContext = context as IUserFormProcess;
            // A context that does not implement IUserFormProcess fails, and no targets are set.
            if (recipientContext == null)
                return Task.FromResult(AbstractAction.Fail(currentForm));

            var targets = EvalRights(context.FormState.Id, currentForm.OwnerId);
            recipientContext.SetTargets(targets);
            
            return Task.FromResult(AbstractAction.Done(currentForm));
        }

        /// <summary>
        /// Example: two qualifying roles that share a user yield that user once, and only if the
        /// owner-scoped check passes for them.
        /// </summary>
        private List<UserDto> EvalRights(System.Guid formStateId, System.Guid dtoOwnerId)
        {
            var notifyMeRoleDefId = Roles.ET
                .Where(x => x.Code == "All.Contracts.NotifyMe")
                .Select(x => x.Id)
                .FirstOrDefault();

            var roleIds = StateRightDao.GetActive()
                .Where(x => x.Role.RoleDefinition.Id == notifyMeRoleDefId
                    && x.State.Id == formStateId)
                .ToList()
                .Select(x => x.Role.Id)
                .Distinct()
                .ToList();

            // No matching role gives an empty list, which is still passed to SetTargets.
            if (roleIds.Count == 0)
                return new List<UserDto>();

            var userIdSet = new List<System.Guid>();
            foreach (var roleId in roleIds)
            {
                var users = UserDao.GetUsersForRole(roleId);
                userIdSet.AddRange(users.Select(x => x.Id));
            }
            userIdSet = userIdSet.Distinct().ToList();

            var roleUsers = new List<UserDto>();
            foreach (var userId in userIdSet)
            {
                // Each candidate is checked in their own authorization context, not in the current
                // user's.
                var userCtx = AuthorizationContext.CreateWithUser(userId);
                if (SecurityService.IsAuthorized("All.Contracts.NotifyMe", dtoOwnerId, userCtx))
                    roleUsers.Add(SecurityService.GetUser(userId));
            }

            return roleUsers;
        }

        #endregion Overrides
    }

}
