/*
 * Base for links attached to an issue, each pointing back to its issue.
 */
using Dalnetix.Core.Dto;

namespace Dalnetix.Issues.Contract.Dto
{
    public class IssueLinkDto :ObjectWithIdDto
    {

		public IssueLinkDto()
		{
		}

		public IssueDto Issue { get; set; }
    }
}
