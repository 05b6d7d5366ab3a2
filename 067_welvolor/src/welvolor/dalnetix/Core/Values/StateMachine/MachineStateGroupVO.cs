using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.StateMachine
{
    /// <summary>
    /// A named group of machine states (one state machine), found by its key.
    /// </summary>
    public class MachineStateGroupVO : BaseVO
    {
        public string StateGroupKey { get; set; }
        public string StateGroupName { get; set; }

        public MachineStateGroupVO() : base() { }
        public MachineStateGroupVO(Guid pId) : base(pId) { }
    }
}
