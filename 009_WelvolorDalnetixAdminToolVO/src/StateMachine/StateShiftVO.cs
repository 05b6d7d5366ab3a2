/*
 * Describes a transition between two states with display data, a sort order, action and
 * precondition keys, and a lazily created list of role rights. Two copy routes exist. Clone(bool)
 * rebuilds the shift field by field and clones each right with the same flag. Parameterless Clone
 * keeps every Id, copying the shift memberwise and then each right memberwise into a new list.
 * Both routes give the copy its own Rights list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Newtonsoft.Json;
using ICloneable = System.ICloneable;

#nullable disable
namespace Welvolor.Dalnetix.AdminTool.VO.StateMachine;

[Serializable]
[SynchronizationId("Id")]
[RequestNameProperty("Name")]
[EntityLocalizableKey("State shift")]
public class StateShiftVO : BEVO, ICloneable
{
    public StateShiftVO() { }

    public StateShiftVO(Guid pId)
    {
        Id = pId;
    }

    [Synchronization]
    public Guid? StateFromId { get; set; }

    [Synchronization]
    public Guid? StateToId { get; set; }

    [Synchronization]
    public string Name { get; set; }

    [Synchronization]
    public string Key { get; set; }

    [Synchronization]
    public string IconName { get; set; }

    /// <summary>
    /// Plain integer with default zero; Clone copies it.
    /// </summary>
    [Synchronization]
    public int Sorder { get; set; }

    [Synchronization]
    public string ShiftActionKey { get; set; }

    [Synchronization]
    public string PreConditionKey { get; set; }

    /// <summary>
    /// Backing field for Rights; it stays null until first read or set.
    /// </summary>
    private List<StateShiftRightVO> rights;

    [ChildSynchronization]
    public List<StateShiftRightVO> Rights
    {
        get
        {
            // A null assigned through the setter is replaced by an empty list on the next read, so
            // Rights is never null for callers.
            if (rights == null)
            {
                rights = new List<StateShiftRightVO>();
            }

            return rights;
        }
        set => rights = value;
    }

    #region Clone

    /// <summary>
    /// Rights is rebuilt as a new list of cloned rights, so the source and the clone never share
    /// right objects.
    /// </summary>
    public override AtVO Clone(bool pCloneId)
    {
        StateShiftVO clone = new StateShiftVO();
        if (pCloneId)
        {
            clone.Id = Id;
        }

        clone.Name = Name;
        clone.Key = Key;
        clone.IconName = IconName;
        clone.ShiftActionKey = ShiftActionKey;
        clone.PreConditionKey = PreConditionKey;
        clone.Sorder = Sorder;
        clone.StateFromId = StateFromId;
        clone.StateToId = StateToId;

        clone.Rights = new List<StateShiftRightVO>();
        foreach (StateShiftRightVO item in Rights)
        {
            // The same pCloneId flag is passed on, so the shift and its rights either all keep or
            // all drop their Ids.
            clone.Rights.Add((StateShiftRightVO)item.Clone(pCloneId));
        }

        return clone;
    }

    public object Clone()
    {
        // MemberwiseClone copies the reference to the rights list as well, so the next line must
        // replace it to keep the lists separate.
        StateShiftVO clone = MemberwiseClone() as StateShiftVO;
        // Each right is copied with its own memberwise Clone, so Ids are kept and the new list
        // holds distinct objects; on an empty Rights the result is an empty list.
        clone.Rights = Rights.Select(right => right.Clone() as StateShiftRightVO).ToList();

        return clone;
    }

    #endregion
}
