/*
 * Describes a group of workflow states together with the shifts between them. Both child lists are
 * created lazily, so reading States or StateShifts never returns null. Clone(bool) copies the
 * group's own fields and then clones each child through its own Clone(bool), passing the same flag
 * down. The result is a fully separate tree whose Ids are either all kept or all newly assigned by
 * the children's constructors.
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

#nullable disable
namespace Welvolor.Dalnetix.AdminTool.VO.StateMachine;

[Serializable]
[SynchronizationId("Id")]
[RequestNameProperty("Name")]
[EntityLocalizableKey("States")]
public class StateGroupVO : BEVO
{
    [Synchronization]
    public string Name { get; set; }

    [Synchronization]
    public string Key { get; set; }

    [Synchronization]
    public string SectionKey { get; set; }

    /// <summary>
    /// Backing field for States; it stays null until the getter first reads it or a setter assigns
    /// it.
    /// </summary>
    private List<StateVO> states;

    [ChildSynchronization]
    public List<StateVO> States
    {
        get
        {
            // Even after the setter assigns null, the next read replaces it with an empty list, so
            // callers can always iterate or add.
            if (states == null)
            {
                states = new List<StateVO>();
            }

            return states;
        }
        set => states = value;
    }

    /// <summary>
    /// Backing field for StateShifts, filled lazily in the same way as states.
    /// </summary>
    private List<StateShiftVO> stateShifts;

    [ChildSynchronization]
    public List<StateShiftVO> StateShifts
    {
        get
        {
            if (stateShifts == null)
            {
                stateShifts = new List<StateShiftVO>();
            }

            return stateShifts;
        }
        set => stateShifts = value;
    }

    #region Constructor, Clone

    /// <summary>
    /// Unlike the SalesData objects, this constructor assigns no Id, so the Id stays at whatever
    /// the base class provides.
    /// </summary>
    public StateGroupVO() { }

    public StateGroupVO(Guid pId)
    {
        Id = pId;
    }

    /// <summary>
    /// Each list gets a new instance, so adding to or removing from the clone's children does not
    /// touch the source. Reading States and StateShifts on the source may create empty lists on it
    /// as a side effect.
    /// </summary>
    public override AtVO Clone(bool pCloneId)
    {
        StateGroupVO clone = new StateGroupVO();
        if (pCloneId)
        {
            clone.Id = Id;
        }

        clone.Name = Name;
        clone.Key = Key;
        clone.SectionKey = SectionKey;
        clone.States = new List<StateVO>();
        clone.StateShifts = new List<StateShiftVO>();

        foreach (StateVO item in States)
        {
            // Passes pCloneId down, so with false the children keep only the Ids that their own
            // constructors give them.
            clone.States.Add((StateVO)item.Clone(pCloneId));
        }

        foreach (StateShiftVO item in StateShifts)
        {
            clone.StateShifts.Add((StateShiftVO)item.Clone(pCloneId));
        }

        return clone;
    }

    #endregion
}
