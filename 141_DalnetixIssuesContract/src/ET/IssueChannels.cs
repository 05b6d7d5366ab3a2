/*
 * Declares the issue channel table as a DramerexTypeEnumerationTable of itself, with no members of
 * its own.
 */
using Dalnetix.Common.Service.Contract.ET;

namespace Dalnetix.Issues.Contract.ET
{
	public class IssueChannels : DramerexTypeEnumerationTable<IssueChannels>
	{
		public IssueChannels ()
		{
		}
	}
}
