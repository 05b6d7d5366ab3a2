using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.StateMachine
{
    /// <summary>
    /// Grants a role the right to run a state shift.
    /// </summary>
    public class StateShiftRightVO : BaseVO
    {
        public StateShiftVO StateShift { get; set; }
        public RoleVO Role { get; set; }

        public StateShiftRightVO() : base() { }
        public StateShiftRightVO(Guid pId) : base(pId) { }
    }
}
