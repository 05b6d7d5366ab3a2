/*
 * Action that does nothing and returns an OK result with no result object.
 */
namespace Welvolor.StateMachine;

public class DefaultAction : AbstractAction
{
	protected override Task<IActionResult> InnerExecuteAsync(IProcess context, object? eventdata, 
		CancellationToken ct = default(CancellationToken))
	{
		return Task.FromResult(Done(null!));
	}
}
