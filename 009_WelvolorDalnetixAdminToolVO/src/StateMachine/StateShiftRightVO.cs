/*
 * Links a state shift to an optional role. Clone(bool) builds a new instance and copies the Id
 * only when asked. Parameterless Clone, which meets System.ICloneable, makes a memberwise copy
 * that always keeps the Id and all inherited fields. StateShiftVO uses the second form when it
 * copies its Rights.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Newtonsoft.Json;
using ICloneable = System.ICloneable;

#nullable disable
namespace Welvolor.Dalnetix.AdminTool.VO.StateMachine;

[Serializable]
[SynchronizationId("Id")]
[EntityLocalizableKey("State shift right")]
public class StateShiftRightVO : BEVO, ICloneable
{
    public StateShiftRightVO() { }

    public StateShiftRightVO(Guid id)
    {
        Id = id;
    }

    [Synchronization]
    public Guid StateShiftId { get; set; }

    [Synchronization]
    public Guid? RoleId { get; set; }

    #region Clone

    /// <summary>
    /// Copies only RoleId and StateShiftId, plus the Id when pCloneId is true.
    /// </summary>
    public override AtVO Clone(bool pCloneId)
    {
        StateShiftRightVO clone = new StateShiftRightVO();
        if (pCloneId)
        {
            clone.Id = Id;
        }

        clone.RoleId = RoleId;
        clone.StateShiftId = StateShiftId;

        return clone;
    }

    /// <summary>
    /// Since every declared property is a Guid, the shallow copy shares nothing mutable with the
    /// source.
    /// </summary>
    public object Clone()
    {
        return MemberwiseClone() as StateShiftRightVO;
    }

    #endregion
}
