/*
 * Runs its child actions one after another in list order, awaiting each one and collecting every
 * result into a single CompositeResult.
 */
namespace Welvolor.StateMachine;

public class CompositeAction : AbstractAction
{
	public IList<IAction> Actions { get; protected set; }
	
	public bool StopOnFail { get; set; }
	
	public CompositeAction()
	{
		Actions = [];
	}
	
	public CompositeAction(IList<IAction> acts)
	{
		Actions = acts;
	}
	
	protected override async Task<IActionResult> InnerExecuteAsync(IProcess context, object? eventdata,
		CancellationToken ct = default)
	{
		CompositeResult res = new CompositeResult();
		foreach (IAction ba in Actions)
		{
			IActionResult ar = await ba.ExecuteAsync(context, eventdata, ct).ConfigureAwait(false);
			res.Add(ar);
			// When StopOnFail is set, the first Failed child ends the loop, so the actions after
			// it never run.
			if (ar.State == ResultState.Failed && StopOnFail)
			{
				break;
			}
		}
		return res;
	}
}
