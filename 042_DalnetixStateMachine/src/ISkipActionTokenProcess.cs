/*
 * Settable flag asking the process to skip its next action.
 */
namespace Dalnetix.StateMachine
{
    public interface ISkipActionTokenProcess
    {
        bool SkipNextAction { get; set; }
    }
}
