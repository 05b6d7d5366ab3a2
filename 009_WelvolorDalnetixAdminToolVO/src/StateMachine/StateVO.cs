/*
 * Describes one workflow state in a group, with a name, a key, a sort order, an initial-state flag
 * and a lazily created list of role rights. Clone(bool) copies the scalar fields and clones every
 * right with the same flag into a fresh list, so the copy shares no child objects with the source.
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
[EntityLocalizableKey("State")]
public class StateVO : BEVO
{
    [Synchronization]
    public Guid StateGroupId { get; set; }

    [Synchronization]
    public string Name { get; set; }

    [Synchronization]
    public string Key { get; set; }

    [Synchronization]
    public int Sorder { get; set; }

    /// <summary>
    /// Backing field for Rights; it stays null until first read or set.
    /// </summary>
    private List<StateRightVO> rights;

    [ChildSynchronization]
    public List<StateRightVO> Rights
    {
        get
        {
            // Reading after a null assignment yields a new empty list, so callers never see null.
            if (rights == null)
            {
                rights = new List<StateRightVO>();
            }

            return rights;
        }
        set => rights = value;
    }

    /// <summary>
    /// Carries no [Synchronization] tag, though Clone copies it.
    /// </summary>
    public bool IsInitial { get; set; }

    #region Constructor, Clone

    /// <summary>
    /// Assigns no Id, so the identity is the base class default until it is set.
    /// </summary>
    public StateVO() { }

    public StateVO(Guid pId)
    {
        Id = pId;
    }

    /// <summary>
    /// With pCloneId false, neither the state nor its cloned rights receive the source Ids.
    /// </summary>
    public override AtVO Clone(bool pCloneId)
    {
        StateVO clone = new StateVO();
        if (pCloneId)
        {
            clone.Id = Id;
        }

        clone.Name = Name;
        clone.Key = Key;
        clone.Sorder = Sorder;
        clone.StateGroupId = StateGroupId;
        clone.IsInitial = IsInitial;

        // A new list keeps the clone's rights apart from the source's; reading Rights on the
        // source may create an empty list there.
        clone.Rights = new List<StateRightVO>();
        foreach (StateRightVO item in Rights)
        {
            clone.Rights.Add((StateRightVO)item.Clone(pCloneId));
        }

        return clone;
    }

    #endregion
}
