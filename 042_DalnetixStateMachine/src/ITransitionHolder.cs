using Welvolor.StateMachine;

namespace Dalnetix.StateMachine
{
    /// <summary>
    /// Process that remembers which transition it is currently executing.
    /// </summary>
    public interface ITransitionHolder
    {
        /// <summary>
        /// Current executed transition which should be used if icons will be added to list of transitions.
        /// </summary>
        ITransition CurrentTransition { get; set; }
    }
}
