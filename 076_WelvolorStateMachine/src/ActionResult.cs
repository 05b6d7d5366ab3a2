/*
 * Plain holder for an action's state flags, its messages and an optional result object.
 */
namespace Welvolor.StateMachine;

public class ActionResult : IActionResult
{
	public virtual ResultState State { get; set; }
	
	public virtual List<string>? Messages { get; set; }
	
	public virtual object? ResultObject { get; set; }
	
}
