/*
 * Links a state to an optional role, expressed as a StateId and a nullable RoleId. Clone(bool)
 * copies both links and copies the Id only when asked.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

#nullable disable
namespace Welvolor.Dalnetix.AdminTool.VO.StateMachine;

[Serializable]
[SynchronizationId("Id")]
[EntityLocalizableKey("State right")]
public class StateRightVO : BEVO
{
    [Synchronization]
    public Guid StateId { get; set; }

    [Synchronization]
    public Guid? RoleId { get; set; }

    #region Constructor, Clone

    /// <summary>
    /// Assigns no Id, so the identity comes from the base class default until it is set.
    /// </summary>
    public StateRightVO() { }

    public StateRightVO(Guid pId)
    {
        Id = pId;
    }

    /// <summary>
    /// With pCloneId false, the clone's Id is left as the parameterless constructor leaves it.
    /// </summary>
    public override AtVO Clone(bool pCloneId)
    {
        StateRightVO clone = new StateRightVO();
        if (pCloneId)
        {
            clone.Id = Id;
        }

        clone.RoleId = RoleId;
        clone.StateId = StateId;

        return clone;
    }

    #endregion
}
