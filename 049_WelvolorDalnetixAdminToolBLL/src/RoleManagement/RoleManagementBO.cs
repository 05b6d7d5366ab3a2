/*
 * Builds the admin tool's view objects for roles, groups, data owners and role membership from
 * core business objects. Each method loads core records, turns them into view objects through
 * RoleManagementFactory, attaches relation records to the parent with the matching Id, and, when
 * its flag is set, lays pending changes over the result through the ApplyChanges extensions.
 * GetRolesForList uses GetGroups to keep only group assignments whose group still exists, and
 * GetUsersInRoles combines the results of GetUsersInRole. One shared instance is reached through
 * Instance. Every method except GetGroups wraps a failure in BusinessException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.Dalnetix.AdminTool.VO.RoleManagement;
using Welvolor.Dalnetix.AdminTool.BLL.Factories;
using Welvolor.Dalnetix.AdminTool.VO.UsrManager;
using TelsaVio.Core.Objects;
using Welvolor.Dalnetix.AdminTool.RPE;

namespace Welvolor.Dalnetix.AdminTool.BLL.RoleManagement
{
    public class RoleManagementBO : BaseBO
    {
        
        /// <summary>
        /// Shared instance that Instance creates on first access; it stays null until then.
        /// </summary>
        protected static RoleManagementBO instance;

        /// <summary>
        /// The constructor is protected, so other code outside the class hierarchy gets the object
        /// only through Instance.
        /// </summary>
        protected RoleManagementBO()
        {

        }

        public static RoleManagementBO Instance
        {
            get
            {
                // The instance is created lazily on the first get, and every later get returns
                // that same object.
                if (instance == null)
                    instance = new RoleManagementBO();

                return instance;
            }
        }

        /// <summary>
        /// Returns every role with its group assignments and its detailed definition, sorted by
        /// name; pApplyRPEData chooses whether pending changes are laid over the roles.
        /// </summary>
        public List<ATRoleVO> GetRolesForList(Boolean pApplyRPEData)
        {
            try
            {
                var Roles = welvolor.dalnetix.Core.Objects.RoleBO.List();

                // A null list from the core layer is treated as no roles, so the result is an
                // empty list rather than an exception.
                if (Roles == null)
                    Roles = new List<welvolor.dalnetix.Core.Values.RoleVO>();

                var rsRoles = new List<ATRoleVO>();

                foreach (var role in Roles)
                {
                    ATRoleVO item = RoleManagementFactory.CreateATRoleVO(role);
                    rsRoles.Add(item);
                }

                var groupRelations = welvolor.dalnetix.Core.Objects.RoleBO.ListGroupRelationsAll();

                if (groupRelations != null)
                {
                    // Groups are loaded once with their pending changes applied, since GetGroups
                    // defaults its flag to true, and the same list is checked for every relation
                    // below.
                    var groups = GetGroups();

                    foreach (var grpRel in groupRelations)
                    {
                        var item = RoleManagementFactory.CreateGroupAssignmentVO(grpRel);
                        // A relation whose role Id matches no loaded role finds null here and is
                        // dropped.
                        var roleVO = rsRoles.Find(roleVO => item.Role.Id == roleVO.Id);


                        // The assignment is attached only when its group Id is among the loaded
                        // groups. For example, a relation to a group that GetGroups no longer
                        // returns is skipped, even though its role exists.
                        if (roleVO != null && groups.Any(g => g.Id == item.Group?.Id))
                        {
                            roleVO.AssignedGroups.Add(item);
                        }
                    }
                }

                if (pApplyRPEData)
                {
                    // Pending changes are applied before definitions are resolved below, so any
                    // definition they set is also replaced by its detailed version.
                    rsRoles = rsRoles.ApplyChangesToList()!;
                }

                var roleDefinitions = ATCommonBO.Instance.ListRoleDefinitionsWithDetails();

                if (rsRoles != null)
                {
                    foreach (var role in rsRoles)
                    {
                        // A role's definition is swapped for the detailed definition with the same
                        // Id. When no detailed definition matches, Find returns null and the role
                        // ends up with no definition.
                        role.Definition = role.Definition == null ? null : roleDefinitions.Find(vo => vo.Id == role.Definition.Id);
                    }
                }

                rsRoles.Sort((role1, role2) => role1.Name.CompareTo(role2.Name));

                return rsRoles;
            }
            catch (Exception err)
            {
                // Any failure is rethrown as BusinessException, keeping the message and the
                // original exception as its inner exception.
                throw new BusinessException(err.Message, err);
            }
        }

        /// <summary>
        /// Loads one role by Id with its group assignments and its detailed definition. Unlike the
        /// list method, it attaches every group relation without checking that the group exists.
        /// </summary>
        public ATRoleVO GetRoleForDetail(Guid pId, Boolean pApplyRPEData)
        {
            try
            {
                var role = new welvolor.dalnetix.Core.Objects.RoleBO() { Values = new welvolor.dalnetix.Core.Values.RoleVO(pId) };

                // Fills role.Values from the store using the Id set in the initializer above, so
                // the factory below receives the loaded values.
                role.find();
                ATRoleVO rsRole = RoleManagementFactory.CreateATRoleVO(role.Values);

                var AssignGroupToRole = role.ListGroupRelations();

                if (AssignGroupToRole != null)
                {
                    foreach (var assRole in AssignGroupToRole)
                    {
                        var item = RoleManagementFactory.CreateGroupAssignmentVO(assRole);
                        rsRole.AssignedGroups.Add(item);
                    }
                }

                if (pApplyRPEData)
                {
                    // Pending changes are applied before the definition lookup, so the detailed
                    // lookup uses the definition Id after the changes.
                    rsRole = rsRole.ApplyChangesToItem()!;
                }

                var roleDefinition = new welvolor.dalnetix.Core.Objects.RoleDefinitionBO();

                if (rsRole.Definition != null)
                {
                    roleDefinition.Values = new welvolor.dalnetix.Core.Values.RoleDefinitionVO(rsRole.Definition.Id);
                    roleDefinition.findWithDetails();

                    var roleDefValue = roleDefinition.Values;

                    // If the detailed lookup yields no values, the role keeps the definition it
                    // already had.
                    if (roleDefValue != null)
                    {
                        rsRole.Definition = RoleManagementFactory.CreateATRoleDefinitionVO(roleDefValue);
                    }
                }

                return rsRole;
            }
            catch (Exception err)
            {
                throw new BusinessException(err.Message, err);
            }
        }

        /// <summary>
        /// Converts every core group to a view object and passes applyChanges to ApplyChanges. It
        /// has no try/catch, so its exceptions reach the caller unwrapped.
        /// </summary>
        public List<ATGroupVO> GetGroups(bool applyChanges = true)
        {
            return welvolor.dalnetix.Core.Objects.GroupBO.List()
                        .Select(RoleManagementFactory.CreateATGroupVO)
                        .ApplyChanges(applyChanges)
                        .ToList();
        }

        /// <summary>
        /// Returns groups with their user and org-unit/person-type assignments, optionally with
        /// pending changes applied; onlyClientGroups narrows the result as the comment below
        /// describes.
        /// </summary>
        public List<ATGroupVO> GetGroupsForList(Boolean pApplyRPEData, Boolean onlyClientGroups)
        {
            try
            {
                var Groups = welvolor.dalnetix.Core.Objects.GroupBO.List();

                if (Groups == null)
                    Groups = new List<welvolor.dalnetix.Core.Values.GroupVO>();

                var rsGroups = new List<ATGroupVO>();

                foreach (var Group in Groups)
                {
                    ATGroupVO item = RoleManagementFactory.CreateATGroupVO(Group);
                    rsGroups.Add(item);
                }

                var groupRelations = welvolor.dalnetix.Core.Objects.GroupBO.ListUserRelationsAll();

                if (groupRelations != null)
                {
                    foreach (var grpRel in groupRelations)
                    {
                        var item = RoleManagementFactory.CreateUserAssignmentVO(grpRel);
                        // User relations for a group Id that is not in the loaded list are
                        // dropped.
                        var groupVO = rsGroups.Find(grpVO => item.Group.Id == grpVO.Id);

                        if (groupVO != null)
                        {
                            groupVO.AssignedUsers.Add(item);
                        }
                    }
                }

                var groupPersonTypeOrgUnitRelations = welvolor.dalnetix.Core.Objects.GroupBO.ListOrgUnitPersonTypeRelationsAll();

                if (groupPersonTypeOrgUnitRelations != null)
                {
                    foreach (var rel in groupPersonTypeOrgUnitRelations)
                    {
                        var item = RoleManagementFactory.CreateOUTypeAssignmentVO(rel);
                        // Org-unit/person-type relations are matched to their group by Id in the
                        // same way, and unmatched ones are dropped.
                        var groupVO = rsGroups.Find(grpVO => item.Group.Id == grpVO.Id);

                        if (groupVO != null)
                        {
                            groupVO.AssignedOUTypes.Add(item);
                        }
                    }
                }

                if (pApplyRPEData)
                {
                    rsGroups = rsGroups.ApplyChangesToList()!;
                }

                // The filter applies whether or not pending changes are applied: with
                // onlyClientGroups true, only groups with ClientCanSee remain; with false, all
                // groups remain.
                rsGroups = rsGroups.Where(x => x.ClientCanSee && onlyClientGroups || !onlyClientGroups).ToList();

                return rsGroups;

            }
            catch (Exception err)
            {
                throw new BusinessException(err.Message, err);
            }
        }

        /// <summary>
        /// Loads one group by Id with its user and org-unit/person-type assignments. Unlike
        /// GetGroupsForList, it applies no ClientCanSee filter.
        /// </summary>
        public ATGroupVO GetGroupForDetail(Guid pId, Boolean pApplyRPEData)
        {
            try
            {
                var group = new welvolor.dalnetix.Core.Objects.GroupBO();
                group.Values = new welvolor.dalnetix.Core.Values.GroupVO(pId);

                group.find();

                ATGroupVO rsGroup = RoleManagementFactory.CreateATGroupVO(group.Values);

                var AssignUserToGroup = group.ListUserRelations();

                if (AssignUserToGroup != null)
                {
                    foreach (var assUsr in AssignUserToGroup)
                    {
                        var item = RoleManagementFactory.CreateUserAssignmentVO(assUsr);
                        rsGroup.AssignedUsers.Add(item);
                    }
                }

                var AssignTypesToGroup = group.ListOrgUnitPersonTypeRelations();

                if (AssignTypesToGroup != null)
                {
                    foreach (var assType in AssignTypesToGroup)
                    {
                        var item = RoleManagementFactory.CreateOUTypeAssignmentVO(assType);
                        rsGroup.AssignedOUTypes.Add(item);
                    }
                }

                if (pApplyRPEData)
                {
                    rsGroup = rsGroup.ApplyChangesToItem()!;
                }

                return rsGroup;
            }
            catch (Exception err)
            {
                throw new BusinessException(err.Message, err);
            }
        }

        /// <summary>
        /// Finds the users who are currently in a role through its groups. It loads users, the
        /// role's group relations, all user-group relations, all org-unit/person-type group
        /// relations and all person org-unit assignments, and applies pending changes to each of
        /// them when applyRpe is true.
        /// </summary>
        public List<User2VO> GetUsersInRole(Guid RoleId, Boolean applyRpe = true)
        {
            try
            {
                var users = TelsaVio.Core.Objects.UserBO.ListForAT(true)
                    .Select(_user => UsrManagerFactory.CreateATUserVO(_user))
                    .ToList();

                if (applyRpe)
                {
                    users = users.ApplyChangesToList()!;
                }

                var role = new welvolor.dalnetix.Core.Objects.RoleBO();

                // Only the Id is set on the role; ListGroupRelations below works from that Id
                // without a find call.
                role.Values.Id = RoleId;

                List<Welvolor.Dalnetix.AdminTool.VO.RoleManagement.GroupAssignmentVO> assignedGroupsToRole =
                    (role.ListGroupRelations() ?? new List<welvolor.dalnetix.Core.Values.GroupRoleVO>())
                    .Select(_groupRole => RoleManagementFactory.CreateGroupAssignmentVO(_groupRole))
                    .ToList();

                if (applyRpe)
                {
                    assignedGroupsToRole = assignedGroupsToRole.ApplyChangesToList()!;
                    // The role's group relations and the org-unit/person-type relations also take
                    // changes from request items, while users and user-group relations take only
                    // ApplyChangesToList.
                    assignedGroupsToRole = assignedGroupsToRole.ApplyChangesFromRequestItems()!;
                }

                var userGroupVOs = welvolor.dalnetix.Core.Objects.GroupBO.ListUserRelationsAll() ?? new List<welvolor.dalnetix.Core.Values.UserGroupRelationVO>();
                var userGroup = userGroupVOs
                    .Select(_relation => Welvolor.Dalnetix.AdminTool.BLL.Factories.RoleManagementFactory.CreateUserAssignmentVO(_relation))
                    .ToList();

                if (applyRpe)
                {
                    userGroup = userGroup.ApplyChangesToList()!;
                }

                var orgUnitTypeGroupVOs = welvolor.dalnetix.Core.Objects.GroupBO.ListOrgUnitPersonTypeRelationsAll() ?? new List<welvolor.dalnetix.Core.Values.OrgUnitPersonTypeGroupRelationVO>();
                var orgUnitTypeGroup = orgUnitTypeGroupVOs.Select(_relation => Welvolor.Dalnetix.AdminTool.BLL.Factories.RoleManagementFactory.CreateOUTypeAssignmentVO(_relation))
                    .ToList();

                if (applyRpe)
                {
                    orgUnitTypeGroup = orgUnitTypeGroup.ApplyChangesToList()!;
                    orgUnitTypeGroup = orgUnitTypeGroup.ApplyChangesFromRequestItems()!;
                }

                var personWithOrgUnitDetails = TelsaVio.Core.Objects.OrgUnitBO.ListAssignments()
                    .Select(_orgUnitAssignment => Welvolor.Dalnetix.AdminTool.BLL.Factories.UsrManagerFactory.CreateBeOrgUnit(_orgUnitAssignment))
                    .ToList();

                if (applyRpe)
                {
                    personWithOrgUnitDetails = personWithOrgUnitDetails.ApplyChangesToList();
                }

                // Pairs every group-role relation with every user and keeps a user when the
                // relation belongs to RoleId and the current time falls inside its validity
                // window; a missing ValidFrom or ValidTo leaves that side open. The user must also
                // be in the relation's group, either directly or through an org-unit/person-type
                // rule where Guid.Empty matches anything. For example, a rule with an empty
                // PersonType and org unit X admits any user whose person has an assignment to X.
                return assignedGroupsToRole
                    .SelectMany(gr => users, (gr, u) => new { gr, u })
                    .Where(ugr => ugr.gr.Role != null && ugr.gr.Role.Id == RoleId &&
                        (!ugr.gr.ValidFrom.HasValue || ugr.gr.ValidFrom <= System.DateTime.Now) &&
                        (!ugr.gr.ValidTo.HasValue || ugr.gr.ValidTo >= System.DateTime.Now) &&
                        ( userGroup.Any(ug => ug.User.Id == ugr.u.Id && ug.Group.Id == ugr.gr.Group.Id) ||

                          orgUnitTypeGroup.Any(otg => otg.Group.Id == ugr.gr.Group.Id && 
                                                    (otg.PersonType.Id == System.Guid.Empty || otg.PersonType.Id == ugr.u.Person.TypeId) &&
                                                    (otg.OrgUnit.Id == System.Guid.Empty || personWithOrgUnitDetails.Any(op => op.PersonId == ugr.u.PersonId && op.OrgUnit.Id == otg.OrgUnit.Id))))
                        ) // Check group and user assignments.
                        .Select(ugr => ugr.u)
                        .Distinct().ToList();


            }
            catch (Exception err)
            {
                throw new BusinessException(err.Message, err);
            }
        }

        /// <summary>
        /// Lists role definitions that can still be assigned: a definition is offered when no role
        /// in usedDefinitions uses its Id, or when it allows multiple use.
        /// </summary>
        public List<ATRoleDefinitionVO> GetAvailableDefinitions(ATRoleDefinitionVO pDefinitionToAdd)
        {
            try
            {
                var availableDefinitions = welvolor.dalnetix.Core.Objects.RoleDefinitionBO.ListAvailable();
                var definition = new List<ATRoleDefinitionVO>();

                if (availableDefinitions != null)
                {
                    var usedDefinitions = new List<ATRoleVO>().ApplyChangesToList()!;

                    foreach (var roleDef in availableDefinitions)
                    {
                        if (!usedDefinitions.Exists(role => role.Definition?.Id == roleDef.Id) || roleDef.Multiple)
                        {
                            var item = RoleManagementFactory.CreateATRoleDefinitionVO(roleDef);
                            definition.Add(item);
                        }
                    }
                }

                // pDefinitionToAdd is appended when no listed definition has its Id, so a
                // definition that is already in use, such as a role's current one, can still
                // appear in the list.
                if (pDefinitionToAdd != null && !definition.Exists(vo => vo.Id == pDefinitionToAdd.Id))
                {
                    definition.Add(pDefinitionToAdd);
                }

                return definition;
            }
            catch (Exception err)
            {
                throw new BusinessException(err.Message, err);
            }
        }

        public List<DataOwnersVO> GetDataOwners(Boolean pApplyRPEData, Guid pRoleId)
        {
            try
            {
                // Guid.Empty is passed to ListForRole as a null role instead of a role with an
                // empty Id.
                var dataOwner = welvolor.dalnetix.Core.Objects.DataOwnersBO.ListForRole(pRoleId == Guid.Empty ? null : new welvolor.dalnetix.Core.Values.RoleVO(pRoleId));

                if (dataOwner == null)
                    dataOwner = new List<welvolor.dalnetix.Core.Values.DataOwnersVO>();

                var rsDataOwners = new List<DataOwnersVO>();

                foreach (var dataOwnerIT in dataOwner)
                {
                    DataOwnersVO item = RoleManagementFactory.CreateATDataOwnersVO(dataOwnerIT);
                    rsDataOwners.Add(item);
                }

                if (pApplyRPEData)
                {
                    rsDataOwners = rsDataOwners.ApplyChangesToList()!;
                }

                return rsDataOwners;
            }
            catch (Exception err)
            {
                throw new BusinessException(err.Message, err);
            }
        }

        /// <summary>
        /// Combines the users of several roles into one list. A null or empty list returns an empty
        /// list, and Guid.Empty entries are skipped.
        /// </summary>
        public List<User2VO> GetUsersInRoles(List<Guid> roles, bool applyRpe)
        {
            try
            {
                if (roles == null || roles.Count == 0)
                    return new List<User2VO>();

                // Each role Id calls GetUsersInRole, which reloads all users and relations for
                // that role. Duplicates are removed by user Id, and the first occurrence in role
                // order is kept.
                var users = roles
                    .Where(r => r != Guid.Empty)
                    .SelectMany(r => GetUsersInRole(r, applyRpe))
                    .Where(u => u != null)
                    .GroupBy(u => u.Id)
                    .Select(gu => gu.First())
                    .ToList();

                return users;
            }
            catch (Exception err)
            {
                throw new BusinessException(err.Message, err);
            }
        }
    }
}
