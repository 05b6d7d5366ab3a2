/*
 * Evaluates a state-machine precondition string to true or false.
 */
namespace welvolor.dalnetix.Core.Objects.StateMachine
{
	public interface IPreconditionHandler
    {
		bool EvalCondition(string precondition);
    }
}
