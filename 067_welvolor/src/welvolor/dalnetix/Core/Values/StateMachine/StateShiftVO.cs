using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.StateMachine
{
    /// <summary>
    /// A transition of a state machine from one state to another, shown under its name and icon in
    /// the section it belongs to, with the keys of the action it runs and of its precondition.
    /// </summary>
    public class StateShiftVO : BaseVO
    {
        public MachineStateVO StateFrom { get; set; }
        public MachineStateVO StateTo { get; set; }
        public string Name { get; set; }
        public string Key { get; set; }
        public string IconName { get; set; }
        public int Sorder { get; set; }
        public string ShiftActionKey { get; set; }
        public string PreConditionKey { get; set; }
        public SectionType SectionType { get; set; }

        public StateShiftVO() : base() { }
        public StateShiftVO(Guid pId) : base(pId) { }
    }
}
