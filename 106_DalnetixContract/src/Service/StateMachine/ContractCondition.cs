/*
 * Base type for conditions over a ContractProcess, adding nothing to DalnetixCondition.
 */
using Dalnetix.StateMachine;

namespace Dalnetix.Contract.Service.StateMachine
{
    public abstract class ContractCondition : DalnetixCondition<ContractProcess>
    {
    }
}
