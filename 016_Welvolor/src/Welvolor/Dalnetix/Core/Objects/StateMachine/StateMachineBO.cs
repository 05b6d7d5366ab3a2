/*
 * Holds one user's state rights and state shifts and answers two questions: which roles may act in
 * a given state, and which transitions are offered from it. The constructors fill both
 * dictionaries once, through StateRightBO and StateShiftBO. After that, every lookup scans these
 * in-memory dictionaries and filters by section and state, and the owner-aware overloads also
 * filter through RoleBO's data-owner checks. ExecuteStateShift hands a chosen shift to one of four
 * executer properties according to the shift's section, so the caller must assign those properties
 * before running a shift.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values.StateMachine;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Core.Objects.StateMachine
{
    /// <summary>
    /// StateMachineBO, der Kapselt alle Werte die für die Bearbeitung notwendig sind
    /// </summary>
    public class StateMachineBO : IBusinessObject
    {
        /// <summary>
        /// Liste there(DRIN) der Rechte
        /// </summary>
        public Dictionary<MachineStateVO, List<RoleVO>> StateRights { get; set; }

        /// <summary>
        /// Liste han(WEG) Übergänge
        /// </summary>
        public Dictionary<RoleVO, List<StateShiftVO>> StateShifts { get; set; }

        /// <summary>
        /// Datenbesitzer
        /// </summary>
        public UserBO DataOwnerUser { get; set; }

        /// <summary>
        /// Standore Konstruktor
        /// </summary>
        /// <param name="user"></param>
        public StateMachineBO(UserBO user)
        {
            DataOwnerUser = user;
            // Rights are loaded for the fixed type group name "STATEMACHINE_CONTRACTS", while
            // shifts are loaded without any type group.
            InitializeDictionaries(user, "STATEMACHINE_CONTRACTS");
        }

        /// <summary>
        /// Konstruktor mit dramerexTpgroupName
        /// </summary>
        /// <param name="user"></param>
        /// <param name="dramerexTypeGroupName"></param>
        public StateMachineBO(UserBO user, string dramerexTypeGroupName)
        {
            // Only the dictionaries are loaded here, using the caller's type group; DataOwnerUser
            // is not assigned by this constructor.
            InitializeDictionaries(user, dramerexTypeGroupName);
        }

        /// <summary>
        /// InitializeDictionaries
        /// </summary>
        /// <param name="user"></param>
        /// <param name="dramerexTypeGroupName"></param>
        private void InitializeDictionaries(UserBO user, string dramerexTypeGroupName)
        {
            // Both loaders call user.ReloadRoles() first when user.Roles is null or empty, so the
            // roles are loaded by the time either data object is queried.
            StateRights = StateRightBO.GetStateRightsInDictionary(user, dramerexTypeGroupName);
            StateShifts = StateShiftBO.GetStateShiftsInDictionary(user);
        }

        /// <summary>
        /// GetRightsForSectionAndState
        /// </summary>
        /// <param name="section"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public List<RoleVO> GetRightsForSectionAndState(SectionType section, TypeVO state)
        {
            // Scans every entry instead of indexing the dictionary, because keys are matched by
            // Id, and state must not be null. If several keys share the Id, roles from each of
            // them are added, and duplicates are kept.
            List<RoleVO> rights = new List<RoleVO>();

            foreach (KeyValuePair<MachineStateVO, List<RoleVO>> kvp in StateRights)
            {
                if (kvp.Key.Id.Equals(state.Id))
                {
                    foreach (RoleVO role in kvp.Value)
                    {
                        if (role.Definition.SectionType == section)
                        {
                            rights.Add(role);
                        }
                    }
                }
            }
            return rights;
        }

        /// <summary>
        /// GetShiftsForSectionAndState
        /// </summary>
        /// <param name="section"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public List<StateShiftVO> GetShiftsForSectionAndState(SectionType section, TypeVO state)
        {
            // A null state selects shifts whose StateFrom is null, and a non-null state selects
            // shifts whose StateFrom has the same Id. For example, given A (StateFrom null) and B
            // (StateFrom X), state null yields only A and state X yields only B.
            List<StateShiftVO> shifts = new List<StateShiftVO>();

            foreach (KeyValuePair<RoleVO, List<StateShiftVO>> kvp in StateShifts)
            {
                if (kvp.Key.Definition.SectionType == section)
                {
                    foreach (StateShiftVO shift in kvp.Value)
                    {
                        if (shift.StateFrom != null && state != null)
                        {
                            if (shift.StateFrom.Id.Equals(state.Id))
                            {
                                shifts.Add(shift);
                            }
                        }
                        else if (shift.StateFrom == null && state == null)
                        {
                            shifts.Add(shift);
                        }
                    }
                }
            }
            // Distinct collapses shifts that were reached through several matching roles, insofar
            // as StateShiftVO equality treats them as equal; Sorder then fixes the order of the
            // result.
            return shifts.Distinct().OrderBy(p => p.Sorder).ToList();
        }

        public List<StateShiftVO> GetShiftsForRoleDefinitionAndState(ApplicationType application, ActionType action, SectionType section, TypeVO state)
        {
            // Uses the same state rule as GetShiftsForSectionAndState, but the role definition
            // must also match application and action, and the result is neither deduplicated nor
            // sorted.
            List<StateShiftVO> shifts = new List<StateShiftVO>();
            foreach (KeyValuePair<RoleVO, List<StateShiftVO>> kvp in StateShifts)
            {
                if (kvp.Key.Definition.SectionType == section && kvp.Key.Definition.ApplicationType == application && kvp.Key.Definition.ActionType == action)
                {
                    foreach (StateShiftVO shift in kvp.Value)
                    {
                        if (shift.StateFrom != null && state != null)
                        {
                            if (shift.StateFrom.Id.Equals(state.Id))
                            {
                                shifts.Add(shift);
                            }
                        }
                        else if (shift.StateFrom == null && state == null)
                        {
                            shifts.Add(shift);
                        }
                    }
                }
            }
            return shifts;
        }

        public List<StateShiftVO> GetShiftsForRoleDefinition(ApplicationType application, ActionType action, SectionType section)
        {
            // Ignores state entirely and returns every shift of every role whose definition
            // matches section, application and action, in dictionary order with repeats included.
            List<StateShiftVO> shifts = new List<StateShiftVO>();
            foreach (KeyValuePair<RoleVO, List<StateShiftVO>> kvp in StateShifts)
            {
                if (kvp.Key.Definition.SectionType == section && kvp.Key.Definition.ApplicationType == application && kvp.Key.Definition.ActionType == action)
                {
                    foreach (StateShiftVO shift in kvp.Value)
                    {
                        shifts.Add(shift);
                    }
                }
            }
            return shifts;
        }

        /// <summary>
        /// GetRightsForSectionAndState
        /// </summary>
        /// <param name="section"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public List<RoleVO> GetRightsForSectionAndState(SectionType section, TypeVO state, UserVO pOwner, UserVO pWatcher)
        {
            // Adds an ownership test to the plain section and state filter. For CONT_ASSIGN the
            // whole role is checked through the four-argument RoleBO overload with no referenced
            // user; for other sections only the role definition is checked.
            List<RoleVO> rights = new List<RoleVO>();
            foreach (KeyValuePair<MachineStateVO, List<RoleVO>> kvp in StateRights)
            {
                if (kvp.Key.Id.Equals(state.Id))
                {
                    foreach (RoleVO role in kvp.Value)
                    {
                        if (role.Definition.SectionType == section)
                        {
                            //ORDER - Emailfreigabe
                            if (section == SectionType.CONT_ASSIGN && RoleBO.IsUserADataOwnerForRole(role, pOwner, pWatcher, null))
                            {
                                rights.Add(role);
                            }
                            else if (section != SectionType.CONT_ASSIGN && RoleBO.IsUserADataOwnerForRole(role.Definition, pOwner, pWatcher))
                            {
                                rights.Add(role);
                            }
                        }
                    }
                }
            }
            return rights;
        }

        /// <summary>
        /// GetRightsForSectionAndState
        /// </summary>
        /// <param name="section"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public List<RoleVO> GetRightsForSectionAndState(SectionType section, TypeVO state, UserVO pOwner, UserVO pWatcher, UserVO pReferencedUser)
        {
            // Filters exactly as the overload that takes only owner and watcher, so the same
            // inputs produce the same roles.
            List<RoleVO> rights = new List<RoleVO>();
            foreach (KeyValuePair<MachineStateVO, List<RoleVO>> kvp in StateRights)
            {
                if (kvp.Key.Id.Equals(state.Id))
                {
                    foreach (RoleVO role in kvp.Value)
                    {
                        if (role.Definition.SectionType == section)
                        {
                            //ORDER - Emailfreigabe
                            if (section == SectionType.CONT_ASSIGN && RoleBO.IsUserADataOwnerForRole(role, pOwner, pWatcher, null))
                            {
                                rights.Add(role);
                            }
                            else if (section != SectionType.CONT_ASSIGN && RoleBO.IsUserADataOwnerForRole(role.Definition, pOwner, pWatcher))
                            {
                                rights.Add(role);
                            }
                        }
                    }
                }
            }
            return rights;
        }

        public bool HasRightForSectionActionState(SectionType section, ActionType action, TypeVO state, UserVO pOwner, UserVO pWatcher)
        {
            // Any stops at the first entry whose Id matches and that holds a role with this
            // section and action and a passing ownership test. Unlike the list lookups, this one
            // always uses the role-level RoleBO check, whatever the section. The result is false
            // when no such role exists, including when StateRights is empty.
            bool ok = StateRights.Any(p =>
                p.Key.Id.Equals(state.Id) &&
                p.Value.Any(q =>
                    q.Definition.SectionType == section &&
                    q.Definition.ActionType == action &&
                    RoleBO.IsUserADataOwnerForRole(q, pOwner, pWatcher, null)));
            return ok;
        }

        public List<StateShiftVO> GetShiftsForSectionAndState(SectionType section, TypeVO state, UserVO pOwner, UserVO pWatcher, UserVO pReferenced = null, IPreconditionHandler pPreconditionHandler = null)
        {
            // Flattens the dictionary into role/shift pairs so each shift is judged together with
            // the role it came from. Because the conditions are chained with &&, the ownership
            // check runs only for matching sections, and EvalCondition runs only for shifts that
            // already passed section, ownership and state; a null handler lets every shift
            // through. The state test uses StateFrom.Equals(state) rather than the Id comparison
            // used by the other shift lookups. Sorting by Sorder happens before Distinct removes
            // repeats of a shift reached through different roles.
            return StateShifts
                .SelectMany(
                    item => item.Value,
                    (item, shift) => new { item, shift }
                    )
                .Where(a =>
                        (a.item.Key.Definition.SectionType == section &&
                        ((section == SectionType.CONT_ASSIGN && RoleBO.IsUserADataOwnerForRole(a.item.Key, pOwner, pWatcher, pReferenced))
                        || (section != SectionType.CONT_ASSIGN && RoleBO.IsUserADataOwnerForRole(a.item.Key.Definition, pOwner, pWatcher, pReferenced))))
                        && ((state != null && a.shift.StateFrom != null && a.shift.StateFrom.Equals(state)) || (state == null && a.shift.StateFrom == null))
                        && (pPreconditionHandler == null || pPreconditionHandler.EvalCondition(a.shift.PreConditionKey)))
                .OrderBy(a => a.shift.Sorder)
                .Select(a => a.shift)
                .Distinct()
                .ToList();

        }

        /// <summary>
        /// ExecuteStateShift
        /// </summary>
        /// <param name="bo"></param>
        /// <param name="shift"></param>
        /// <returns></returns>
        public Welvolor.StateMachine.IActionResult ExecuteStateShift(object bo, StateShiftVO shift)
        {
            // A null shift returns null without dispatching to any executer.
            if (shift == null)
            {
                return null;
            }

            //30080 Order Ausstieg durch Prev State
            if (shift.SectionType == SectionType.ORDER)
            {
                // Dispatch follows the shift's own SectionType. Each branch needs its executer
                // property to be set, and any section other than these four falls through to a
                // null result.
                return TransferOrderActionExecuter.Execute(shift, bo);
            }

            if (shift.SectionType == SectionType.Activity)
            {
                return ActivityActionExecuter.Execute(shift, bo);
            }

            if (shift.SectionType == SectionType.GrossToNet)
            {
                return this.GrossToNetActionExecuter.Execute(shift, bo);
            }

            if (shift.SectionType == SectionType.TropExpense)
            {
                return this.IssueActionExecuter.Execute(shift, bo);
            }

            return null;
        }


        /// <summary>
        /// No constructor assigns the four executers, so callers must inject them before calling
        /// ExecuteStateShift.
        /// </summary>
        public IStateMachineAction TransferOrderActionExecuter { get; set; }

        public IStateMachineAction ActivityActionExecuter { get; set; }

        public IStateMachineAction GrossToNetActionExecuter { get; set; }

        public IStateMachineAction IssueActionExecuter { get; set; }

        /// <summary>
        /// Satisfies IBusinessObject; no single value object stands behind this aggregate.
        /// </summary>
        public IValueObject ValuesVO
        {
            get { return null; }
        }

    }
}
