using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.StateMachine
{
    /// <summary>
    /// The right of a role to act in a state of a state machine.
    /// </summary>
    public class StateRightVO : BaseVO
    {
        public RoleVO Role { get; set; }
        public MachineStateVO State { get; set; }

        public StateRightVO() : base() { }
        public StateRightVO(Guid pId) : base(pId) { }
    }
}
