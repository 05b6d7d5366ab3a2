/*
 * Declares the issue priority table as a DramerexTypeEnumerationTable of itself, with no members
 * of its own.
 */
using Dalnetix.Common.Service.Contract.ET;

namespace Dalnetix.Issues.Contract.ET
{
	public class IssuePriorities : DramerexTypeEnumerationTable<IssuePriorities>
	{
		public IssuePriorities ()
		{
		}
	}

}
