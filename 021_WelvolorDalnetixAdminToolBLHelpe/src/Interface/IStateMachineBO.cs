/*
 * Declares one operation returning the list of StateVO items for a given state group key string.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.VO.StateMachine;

#endregion

namespace Welvolor.Dalnetix.AdminTool.BLHelper.Interface
{
    public interface IStateMachineBO
    {
        List<StateVO> ListStates(String pStateGroupKey);
    }
}
