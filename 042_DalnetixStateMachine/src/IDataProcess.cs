/*
 * A state machine process that also exposes an untyped data object.
 */
using Welvolor.StateMachine;

namespace Dalnetix.StateMachine
{
    public interface IDataProcess : IProcess
    {
        object Data { get; }
    }
}
