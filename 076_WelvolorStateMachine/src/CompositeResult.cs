/*
 * Gathers the results of child actions. Add merges each child's state by bitwise OR, and Results
 * flattens nested composites into one list.
 */
namespace Welvolor.StateMachine;

public class CompositeResult : ActionResult
{
	public override object? ResultObject
	{
		get
		{
			return _results;
		}
		set
		{
			throw new NotSupportedException();
		}
	}
	
	public IList<IActionResult> Results
	{
		get
		{
			List<IActionResult> all = [];
			foreach (IActionResult ar in _results)
			{
				// Recurses so that nested composites give up their leaves: [A, Composite[B, C]]
				// yields [A, B, C].
				if (ar is CompositeResult cr)
				{
					all.AddRange(cr.Results);
				}
				else
				{
					all.Add(ar);
				}
			}
			return all;
		}
	}
	
	public void Add(IActionResult ar)
	{
		// Because Failed is 255, one failed child sets every bit and the state stays Failed from
		// then on; for example, OK | StateChanged gives 1.
		State |= ar.State;
		_results.Add(ar);
	}
	
	public IEnumerable<string> FlatternMessages()
	{
		foreach (IActionResult ar in Results)
		{
			if (ar.Messages == null)
			{
				continue;
			}
			foreach (string s in ar.Messages)
			{
				yield return s;
			}
		}
		yield break;
	}

	private readonly List<IActionResult> _results = [];
}
