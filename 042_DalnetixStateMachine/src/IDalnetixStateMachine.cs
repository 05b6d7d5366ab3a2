/*
 * Extends the state machine with an asynchronous lookup of the valid transition for a model,
 * process, data and action id.
 */
using Welvolor.StateMachine;

using System.Threading;
using System.Threading.Tasks;

namespace Dalnetix.StateMachine
{
    public interface IDalnetixStateMachine : IStateMachine
    {
        Task<ITransition> GetValidTransition(IStateModel stateModel, IProcess process, object data, string actionId, CancellationToken ct = default);
    }
}
