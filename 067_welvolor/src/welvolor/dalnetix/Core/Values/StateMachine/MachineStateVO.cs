using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.StateMachine
{
    /// <summary>
    /// Type list entry for a state of a state machine.
    /// </summary>
    public class MachineStateVO : TypeVO
    {
        public MachineStateVO() : base() { }
        public MachineStateVO(Guid pId) : base(pId) { }

        public override TypeGroup Group
        {
            get { return TypeVO.TypeGroup.StateMachineStates; }
        }
    }
}
