/*
 * Common base binding cycle-plan actions to CyclePlanProcess and adding an IsSetType flag.
 */
using Dalnetix.StateMachine;


namespace Dalnetix.CyclePlan.StateMachine
{
    public abstract class CyclePlanAction: DalnetixAction<CyclePlanProcess>
    {
        public bool IsSetType { get; set; }
    }
}
