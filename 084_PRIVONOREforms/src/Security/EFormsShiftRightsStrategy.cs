/*
 * Works out, for one watching user and one form type, which state machine states the watcher may
 * shift and which users' forms that covers, and stores the result in the evaluation context's
 * Infos. Eval first validates the context and returns cached infos when present. Otherwise it
 * probes the state machine with a temporary form in every state, owned first by the watcher and
 * then, unless the watcher is a representative, by sample subordinates and group users, to gather
 * available non-virtual actions. Transitions matching those actions give the role ids needed per
 * source state. Those roles are intersected with the watcher's roles and resolved to users. The
 * result is written to the cache under a key built from type and watcher.
 */
using Dalnetix.Security.Service.Contract;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Core.Dto;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Threading.Tasks;
using Welvolor.StateMachine;
using PRIVONOR.Eforms.Statemachine;
using PRIVONOR.Eforms.Contract.Dto;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.OrgStructure.Service.Contract;

namespace PRIVONOR.Eforms.Security
{
    /// <summary>
    /// A data owner evaluation strategy whose Name is the resource name of the e-form state shift
    /// rights context.
    /// </summary>
    public class EFormsShiftRightsStrategy : DataOwnerEvaluationStrategy
    {
        protected ISecurityService _securityService;
        protected IDataOwnerCacheDao _dataOwnerCacheDao;
        protected IDataOwnerDao _dataOwnerDao;
        protected Dalnetix.Common.Dao.Contract.IUserDao _userDao;
        protected MachineHelper _machineHelper;
        private readonly ICacheService _cacheService;
        private readonly IManageOrgStructureService _manageOrgStructureService;

        public EFormsShiftRightsStrategy(Dalnetix.Common.Dao.Contract.IUserDao userDao, MachineHelper machineHelper, ISecurityService securityService, IDataOwnerCacheDao dataOwnerCacheDao, IDataOwnerDao dataOwnerDao, ICacheService cacheService, IManageOrgStructureService manageOrgStructureService)
        {
            _userDao = userDao;
            _machineHelper = machineHelper;
            _securityService = securityService;
            _dataOwnerCacheDao = dataOwnerCacheDao;
            _dataOwnerDao = dataOwnerDao;
            Name = DataOwnersEvaluationContext.EformStateShiftRights().ResourceName;
            _cacheService = cacheService;
            _manageOrgStructureService = manageOrgStructureService;
        }

        /// <summary>
        /// Either throws on an invalid context or returns true. The actual result is delivered
        /// through ctx.Infos.
        /// </summary>
        public override async Task<bool> Eval(DataOwnersEvaluationContext ctx)
        {
            // Validation requires a non-null context, a non-empty ResourceName, and both Watcher
            // and Type to have values.
            if (!Validate(ctx))
            {
                throw new ArgumentException("Invalid data owners evaluation context");
            }
            // On a cache hit, ctx.Infos has already been filled with clones, and the whole state
            // machine walk is skipped.
            if (CheckCache(ctx))
            {
                return true;
            }
            var watcher = ctx.Watcher.Value;

            var states = _machineHelper.GetAvailableStates();
            // A single probe form is reused for every call. StateId is overwritten per state and
            // OwnerId per subordinate, and TypeId is read again when building infos.
            FormDto form = new FormDto
            {
                Id = Guid.NewGuid(),
                TypeId = ctx.Type.Value,
                OwnerId = watcher
            };

            //GetAvailableActionsAsync for all states. used as input for single role groups
            var allactions = new List<ActionDto>();

            foreach (var state in states)
            {
                // A state whose Id fails to parse or whose action lookup throws is silently
                // skipped, so it adds no actions and the loop continues.
                try
                {
                    form.StateId = Guid.Parse(state.Id);
                    var actions = (await _machineHelper.GetAvailableActionsAsync(form, true, true)
                        .ConfigureAwait(false)).Where(x => x.IsVirtual==false).ToList();
                    // ToList materialises the filter before AddRange, because the filter
                    // enumerates allactions and would otherwise see the list change during
                    // enumeration.
                    allactions.AddRange(actions.Where(x =>
                        allactions.All(y => y.Id != x.Id)).ToList());
                }
                catch
                { 
                }
            }
            // Representatives are evaluated only with their own ownership, without subordinates or
            // group users.
            if(!_manageOrgStructureService.IsRepresentative(watcher))
            {
                // Subordinates are grouped by org unit and only the first user of each unit is
                // kept. For example, unit A with u1 and u2 plus unit B with u3 gives [u1, u3].
                var watcherSubordinatesId = _manageOrgStructureService
                    .GetSubordinates(watcher, true, true).GroupBy(x => x.OrgUnitId).Select(x => x.First().UserId)
                    .Distinct().ToList();
                var allRolesInFsm = FindAllRolesUsedInFSM();
                // For each group data owner of a role that appears in any transition condition, at
                // most one member of that group, looked up by group name, is added as a further
                // sample owner.
                foreach (var groupDataOwner in
                         _dataOwnerDao.SearchBy(allRolesInFsm).Where(x => x.Group != null).ToList())
                {
                    foreach (var user in Dalnetix.Security.Service.Contract.ET.GroupUsers.ET[groupDataOwner.Group.Name].Take(1))
                    {
                        if (!watcherSubordinatesId.Contains(user.Id))
                        {
                            watcherSubordinatesId.Add(user.Id);
                        }
                    }
                }

                #region Subodrinates optimalizationo

                if (watcherSubordinatesId.Any())
                {
                    foreach (var watcherSubordinateId in watcherSubordinatesId)
                    {
                        // Each sample owner is probed in every state, so 3 owners and 5 states
                        // cost 15 action lookups on top of the watcher's own 5.
                        form.OwnerId = watcherSubordinateId;
                        foreach (var state in states)
                        {
                            try
                            {
                                form.StateId = Guid.Parse(state.Id);
                                var actions = (await _machineHelper.GetAvailableActionsAsync(form, true, true)
                                    .ConfigureAwait(false)).Where(x => x.IsVirtual==false).ToList();
                                allactions.AddRange(actions.Where(x =>
                                    allactions.All(y => y.Id != x.Id)).ToList());
                            }
                            catch
                            {
                            }
                        }
                    }
                }

                #endregion
            }

            //connect transitions to allactions to get only enabled transitions
            var transitions = _machineHelper.GetAllTransition();
            var stateRoles = new List<StateRoles>();
            // A transition counts only if its Id matches a collected action Id.
            foreach (var transition in transitions.Where(x => allactions.Any(y => y.Id == x.Id)))
            {
                // Role ids are merged per source state, without duplicates, across all enabled
                // transitions leaving that state.
                var stateRole = stateRoles.FirstOrDefault(x => x.StateId == transition.From.Id);
                if (stateRole != null)
                {
                    var roles = GetAllRoleIds(transition.Condition);
                    stateRole.RoleIds.AddRange(roles.Where(x => !stateRole.RoleIds.Contains(x)));
                }
                else
                {
                    stateRoles.Add(new StateRoles(GetAllRoleIds(transition.Condition), transition.From.Id));
                }
            }

            foreach (var stateRole in stateRoles)
            {
                var watchingUser = _userDao.Find(watcher);
                // The watcher's roles are looked up by login, and only those also required by this
                // state's transitions are kept.
                var rolesUser = Dalnetix.Security.Service.Contract.ET.UserRoles.ET[watchingUser.Login];
                var rolesThatWatchUserHave = rolesUser.Where(x => stateRole.RoleIds.Contains(x.Id)).ToList();
                if (rolesThatWatchUserHave.Any())
                {
                    var result = _userDao.GetUsersForRoleFromDataOwners(rolesThatWatchUserHave, watcher);
                    // When no roles match or no users are returned, Users stays the empty list set
                    // by the StateRoles constructor.
                    if (result != null && result.Any())
                    {
                        stateRole.Users = result.Select(x => x.Id).ToList();
                    }
                }
            }

            // States with no resolved users are dropped.
            stateRoles = stateRoles.Where(x => (x.Users?.Count ?? 0) > 0).ToList();
            var infos = new List<DataOwnerInfo>();
            // ctx.Infos is assigned the list before it is filled, so the loop below populates the
            // context's list directly.
            ctx.Infos = infos;
            foreach (var role in stateRoles)
            {
                // States whose Id contains "START" produce no info. All other state ids are parsed
                // as Guids.
                if (!role.StateId.Contains("START"))
                {
                    var item = DataOwnerInfo.Watching(watcher)
                        .WithRoles(role.RoleIds)
                        .WithState(Guid.Parse(role.StateId))
                        .WithUsers(role.Users)
                        .WithType(form.TypeId);
                    infos.Add(item);
                }
            }

            // The whole context is cached. Its return value is ignored, and later hits clone its
            // Infos rather than sharing them.
            WriteThroughtCache(ctx);
            return true;
        }

        private bool WriteThroughtCache(DataOwnersEvaluationContext ctx)
        {
            var key = GetCacheKey(ctx);
            _cacheService.Add(ctx, key);
            return true;
        }

        private bool Validate(DataOwnersEvaluationContext ctx)
        {
            if (ctx == null || String.IsNullOrEmpty(ctx.ResourceName) || !(ctx.Watcher.HasValue && ctx.Type.HasValue))
            {
                return false;
            }

            return true;
        }

        private bool CheckCache(DataOwnersEvaluationContext ctx)
        {
            var key = GetCacheKey(ctx);
            var result = _cacheService.Get<DataOwnersEvaluationContext>(key);
            if (result != null)
            {
                ctx.Infos = result.Infos.Select(x => x.Clone()).ToList();
                return true;
            }

            return false;
        }

        private string GetCacheKey(DataOwnersEvaluationContext ctx)
        {
            // ResourceName is not part of the key, so only type and watcher distinguish cache
            // entries.
            var id = ctx.Type.Value.ToString() + ctx.Watcher.Value.ToString();
            return "DO_" + id;
        }

        /// <summary>
        /// Flattens a condition tree into distinct role ids.
        /// </summary>
        private static List<Guid> GetAllRoleIds(ICondition condition)
        {
            var roleIds = new HashSet<Guid>();
            CollectRoleIds(condition, roleIds);
            return roleIds.ToList();
        }

        /// <summary>
        /// StateShiftRightCondition nodes contribute their role ids, CompositeCondition nodes
        /// recurse into their children, and null or other condition types contribute nothing. For
        /// example, a composite of (A, B) and a composite of (B, C) yields {A, B, C}.
        /// </summary>
        private static void CollectRoleIds(ICondition condition, HashSet<Guid> roleIds)
        {
            if (condition == null) return;

            if (condition is Dalnetix.StateMachine.StateShiftRightCondition stateRightCondition)
            {
                foreach (var roleId in stateRightCondition.GetRoleIds())
                {
                    roleIds.Add(roleId);
                }
            }
            else if (condition is CompositeCondition compositeCondition)
            {
                foreach (var subCondition in compositeCondition.Conditions)
                {
                    CollectRoleIds(subCondition, roleIds);
                }
            }
        }

        /// <summary>
        /// Returns the distinct role ids required by any transition in the machine, enabled or not.
        /// Eval uses them to choose which group data owners to sample.
        /// </summary>
        public List<Guid> FindAllRolesUsedInFSM() 
        {
            var roleIds = new HashSet<Guid>();
            var transitions = _machineHelper.GetAllTransition();
            foreach (var transition in transitions)
            {
                var conditionRoles = GetAllRoleIds(transition.Condition);
                foreach(var role in conditionRoles)
                {
                    if (!roleIds.Contains(role))
                    {
                        roleIds.Add(role);
                    }
                }
            }

            var allRoleIds = roleIds.ToList();

            return allRoleIds;
        }
        /// <summary>
        /// Per source state, the accumulated role ids and the users resolved from them. StateId
        /// holds the state Id as a string.
        /// </summary>
        private class StateRoles
        {
            public StateRoles(List<Guid> roles, string state)
            {
                RoleIds = roles;
                StateId = state;
                Users = new List<Guid>();
            }
            public List<Guid> RoleIds { get; set; }
            public string StateId { get; set; }

            public List<Guid> Users { get; set; }
        }
    }
}
