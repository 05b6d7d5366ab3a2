/*
 * Contract for the outcome of an action: state flags, messages and a result object.
 */
namespace Welvolor.StateMachine;

public interface IActionResult
{
	ResultState State { get; set; }
	
	object? ResultObject { get; set; }
	
	List<string>? Messages { get; set; }
}
