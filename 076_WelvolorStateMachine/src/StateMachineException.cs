/*
 * Base exception for the engine, with a PropagateException flag that only the two-argument
 * constructor sets.
 */
namespace Welvolor.StateMachine;

public class StateMachineException : Exception
{
	public bool PropagateException { get; set; }

	public StateMachineException() : base()
	{
	}
	
	public StateMachineException(string msg) : base(msg)
	{
	}

	public StateMachineException(string msg, bool propagate) : this(msg)
	{
		PropagateException = propagate;
	}
}
