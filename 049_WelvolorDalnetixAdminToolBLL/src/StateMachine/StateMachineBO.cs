using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.Dalnetix.AdminTool.BLHelper.Interface;
using welvolor.dalnetix.Core.Objects.StateMachine;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using Welvolor.Dalnetix.AdminTool.BLL.Factories;
using Welvolor.Dalnetix.AdminTool.VO.StateMachine;
using Welvolor.Dalnetix.AdminTool.RPE;

namespace Welvolor.Dalnetix.AdminTool.BLL.StateMachine
{
    #region StateMachine

    /// <summary>
    /// Loads workflow state groups and fills one group with its states, transitions and the access
    /// rights of each.
    /// </summary>
    public class StateMachineBO : IStateMachineBO
    {
        #region Private members

        /// <summary>
        /// Private member of singleton instance
        /// </summary>
        private static StateMachineBO instance;

        protected StateMachineBO()
        {
            //Declared as protected to avoid direct instance creation from other classes
        }

        #endregion

        #region Singleton

        /// <summary>
        /// Gets the instance of the StateMachineBO
        /// </summary>
        public static StateMachineBO Instance
        {
            get
            {
                // The null check and assignment are not synchronized, so concurrent first calls
                // can each create an instance.
                if (instance == null)
                {
                    instance = new StateMachineBO();
                }
                return StateMachineBO.instance;
            }
        }

        #endregion

        #region dalnetix.AdminTool.BLHelper.Interface.IStateMachineBO Members

        /// <summary>
        /// Gets a list of StateGroupVOs
        /// </summary>
        /// <param name="pAddEmptyItem">Whether to add an empty StateGroupVO into the returned list</param>
        /// <returns>StateGroupVO list</returns>
        public List<StateGroupVO> ListStateGroups(bool pAddEmptyItem)
        {
            try
            {
                List<StateGroupVO> stateGroups = new List<StateGroupVO>();

                foreach (welvolor.dalnetix.Core.Values.StateMachine.MachineStateGroupVO cstGroup in MachineStateGroupBO.List())
                {
                    StateGroupVO stateGroup = StateMachineFactory.CreateStateGroupVO(cstGroup);
                    // The section key is looked up from the group key, not from the group id.
                    stateGroup.SectionKey = MachineStateGroupBO.mapStateGroupToSection(stateGroup.Key).ToString();
                    stateGroups.Add(stateGroup);
                }

                if (pAddEmptyItem)
                {
                    // The empty choice has Guid.Empty as its id and is inserted at index 0 so it
                    // comes first.
                    StateGroupVO emptyStateGroup = new StateGroupVO(Guid.Empty);
                    emptyStateGroup.Name = string.Empty;
                    stateGroups.Insert(0, emptyStateGroup);
                }

                return stateGroups;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Fills a specific StateGroupVO with its states and state shifts
        /// </summary>
        /// <param name="pStateGroup">State group to get the states and shifts for</param>
        /// <param name="pAddEmptyItem">Whether or not to add an empty StateVO to the states</param>
        /// <returns>The filled StateGroupVO</returns>
        public StateGroupVO GetStateGroupData(StateGroupVO pStateGroup, bool pAddEmptyItem)
        {
            try
            {
                List<StateShiftVO> stateShifts = new List<StateShiftVO> { };
                // Shifts are collected before rights are read, because each right is attached by
                // looking up its shift id in this list.
                foreach (welvolor.dalnetix.Core.Values.StateMachine.StateShiftVO cst in StateShiftBO.ListForStateGroup(pStateGroup.Id))
                {
                    StateShiftVO shift = StateMachineFactory.CreateStateShiftVO(cst);
                    stateShifts.Add(shift);
                }

                // -------------- Get rights for state shifts -------------- //
                foreach (welvolor.dalnetix.Core.Values.StateMachine.StateShiftRightVO cstRight in StateShiftRightBO.ListForStateGroup(pStateGroup.Id))
                {
                    StateShiftRightVO right = StateMachineFactory.CreateStateShiftRightVO(cstRight);
                    StateShiftVO stateShift = stateShifts.Find(delegate (StateShiftVO stateShiftVo)
                    {
                        return stateShiftVo.Id == right.StateShiftId;
                    });
                    // A right whose shift id matches no loaded shift is dropped without error.
                    if (stateShift != null)
                    {
                        stateShift.Rights.Add(right);
                    }
                }
                // -------------- Get rights for state shifts -------------- //

                List<StateVO> states = new List<StateVO>();

                // States are read by group key while shifts and rights are read by group id, so
                // both must point to the same group.
                foreach (TypeVO cType in TelsaVio.Core.Objects.TypeBO.List(pStateGroup.Key))
                {
                    StateVO state = StateMachineFactory.CreateStateVO(cType);
                    // Sets the group id on each state, since it is not taken from the type.
                    state.StateGroupId = pStateGroup.Id;
                    states.Add(state);
                }

                foreach (welvolor.dalnetix.Core.Values.StateMachine.StateRightVO cstRight in StateRightBO.ListForStateGroup(pStateGroup.Id))
                {
                    StateRightVO right = StateMachineFactory.CreateStateRightVO(cstRight);

                    StateVO state = states.Find(delegate (StateVO stateVo)
                    {
                        return stateVo.Id == right.StateId;
                    });

                    // A right whose state id matches no loaded state is dropped without error.
                    if (state != null)
                    {
                        state.Rights.Add(right);
                    }

                }

                // Sort the states by their sort order
                states.Sort(delegate (StateVO st1, StateVO st2)
                {
                    // The sort runs before the empty state is added, so the empty state stays last
                    // even though its Sorder of -1 is lowest.
                    return st1.Sorder.CompareTo(st2.Sorder);
                });


                // DE: Wenn ein leerer Zustand hinzugefügt werden muss	LV: Ja jāpievieno tukšs stāvoklis
                if (pAddEmptyItem)
                {
                    // The empty choice uses Guid.Empty as its id, the same value used for a
                    // shift's StateFromId to mark a starting transition.
                    StateVO emptyState = new StateVO(Guid.Empty);
                    emptyState.Sorder = -1;
                    emptyState.Name = String.Empty;
                    emptyState.Key = String.Empty;
                    states.Add(emptyState);
                }

                // DE: Foreach-Schleife für das Setup isInitial	LV: Foreach cilpa iestatīšanai isInitial
                foreach (var shift in stateShifts.FindAll(delegate (StateShiftVO shift)
                {
                    // A shift leaving from Guid.Empty starts the workflow, so its target state is
                    // marked initial. A null StateFromId is skipped.
                    return shift.StateFromId != null && shift.StateFromId.Value == Guid.Empty;

                }))
                {
                    // StateToId.Value throws if a starting shift has no target, and the error is
                    // rethrown as a BusinessException.
                    foreach (var state in states.Where(st => st.Id == shift.StateToId.Value))
                    {
                        state.IsInitial = true;
                    }
                }


                pStateGroup.States = states;
                pStateGroup.StateShifts = stateShifts;

                // The result of ApplyChangesToItem replaces the filled group, so callers get that
                // result, not necessarily the object they passed in.
                pStateGroup = RequestObjectContainer.ApplyChangesToItem(pStateGroup);

                return pStateGroup;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Gets a list of StateVOs for a specific state group key
        /// </summary>
        /// <param name="pStateGroupKey">State group key to get the states for</param>
        /// <returns>StateVO list</returns>
        public List<StateVO> ListStates(string pStateGroupKey)
        {
            try
            {
                // Loads every group and then picks one by key; this uses the same group list as
                // ListStateGroups.
                List<StateGroupVO> lstStateGroups = this.ListStateGroups(false);
                if (lstStateGroups.Exists(delegate (StateGroupVO vo) { return vo.Key == pStateGroupKey; }))
                {
                    // If several groups share the key, only the first match is used.
                    StateGroupVO stateGroup = lstStateGroups.Find(delegate (StateGroupVO vo) { return vo.Key == pStateGroupKey; });
                    // No empty state is added, so the list holds only real states sorted by
                    // Sorder.
                    return GetStateGroupData(stateGroup, false).States;
                }
                else
                {
                    // An unknown key gives an empty list, not null or an exception.
                    return new List<StateVO>();
                }
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        #endregion
    }
    #endregion
}
