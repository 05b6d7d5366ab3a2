/*
 * Settable flag saying whether rights are being evaluated for the process right now.
 */
namespace Dalnetix.StateMachine;

public interface IRightsEvalutingProcess
{
    bool CurrentlyEvaluatingRights { get; set; }
}
