/*
 * Converts state-machine value objects from the core layer into the admin tool's own VOs: state
 * groups, states, state shifts, and the role rights attached to states and to shifts. Each static
 * method stands alone and returns null for a null input. Each passes the source Id to the new
 * object's constructor. Referenced objects are reduced to their Ids, so the results hold Guid
 * links rather than nested objects.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO.StateMachine;
using TelsaVio.Core.Values;
namespace Welvolor.Dalnetix.AdminTool.BLL.Factories;

public class StateMachineFactory
{
    public static StateGroupVO CreateStateGroupVO(welvolor.dalnetix.Core.Values.StateMachine.MachineStateGroupVO proxyObject)
    {
        if (proxyObject == null)
        {
            return null;
        }

        StateGroupVO stateGroupVo = new StateGroupVO(proxyObject.Id)
        {
            Name = proxyObject.StateGroupName,
            Key = proxyObject.StateGroupKey
        };
        return stateGroupVo;
    }

    /// <summary>
    /// States are built from the generic TypeVO, whose TypeName, TypeKey and SortNo become the
    /// state's Name, Key and Sorder.
    /// </summary>
    public static StateVO CreateStateVO(TypeVO proxyObject)
    {
        if (proxyObject == null)
        {
            return null;
        }

        StateVO stateVo = new StateVO(proxyObject.Id)
        {
            Name = proxyObject.TypeName,
            Key = proxyObject.TypeKey,
            Sorder = proxyObject.SortNo
        };
        return stateVo;
    }

    public static StateShiftVO CreateStateShiftVO(welvolor.dalnetix.Core.Values.StateMachine.StateShiftVO proxyObject)
    {
        if (proxyObject == null)
        {
            return null;
        }

        StateShiftVO stateShiftVo = new StateShiftVO(proxyObject.Id)
        {
            Name = proxyObject.Name,
            Key = proxyObject.Key,
            IconName = proxyObject.IconName,
            ShiftActionKey = proxyObject.ShiftActionKey,
            PreConditionKey = proxyObject.PreConditionKey,
            Sorder = proxyObject.Sorder,

        };

        // state from is optional
        if (proxyObject.StateFrom != null)
        {
            // The source state is optional; when it is absent, StateFromId is Guid.Empty, so
            // callers test against Guid.Empty rather than null.
            stateShiftVo.StateFromId = proxyObject.StateFrom.Id;
        }
        else
        {
            stateShiftVo.StateFromId = Guid.Empty;
        }
        // The target state is required: StateTo is read without a null check.
        stateShiftVo.StateToId = proxyObject.StateTo.Id;

        return stateShiftVo;
    }

    public static StateRightVO CreateStateRightVO(welvolor.dalnetix.Core.Values.StateMachine.StateRightVO proxyObject)
    {
        if (proxyObject == null)
        {
            return null;
        }

        StateRightVO stateRightBevo = new StateRightVO(proxyObject.Id);

        // Role and State are each optional; a missing one leaves the matching Id at the
        // StateRightVO default.
        if (proxyObject.Role != null)
        {
            stateRightBevo.RoleId = proxyObject.Role.Id;
        }

        if (proxyObject.State != null)
        {
            stateRightBevo.StateId = proxyObject.State.Id;
        }

        return stateRightBevo;
    }

    public static StateShiftRightVO CreateStateShiftRightVO(
        welvolor.dalnetix.Core.Values.StateMachine.StateShiftRightVO proxyObject)
    {
        if (proxyObject == null) return null;

        StateShiftRightVO atStateShiftRightVO = new StateShiftRightVO(proxyObject.Id);

        // Follows the same rule as state rights: a missing Role or StateShift leaves that Id
        // unset.
        if (proxyObject.Role != null)
        {
            atStateShiftRightVO.RoleId = proxyObject.Role.Id;
        }

        if (proxyObject.StateShift != null)
        {
            atStateShiftRightVO.StateShiftId = proxyObject.StateShift.Id;
        }

        return atStateShiftRightVO;
    }
}
