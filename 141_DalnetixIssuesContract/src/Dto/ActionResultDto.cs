/*
 * Carries the outcome of an action on an issue: an id, a validity flag, the affected issue and any
 * error messages.
 */
using Dalnetix.Core.Dto;
using System.Collections.Generic;

namespace Dalnetix.Issues.Contract.Dto
{
    public class ActionResultDto : ObjectWithIdDto
    {
        public bool IsValid { get; set; }
        public virtual IssueDto Issue { get; set; }
        public virtual IList<string> ErrorMessages { get; set; }
		
    }
}
