/*
 * Holds one comment on an issue: its author both as a user object and as a plain name, the issue
 * it belongs to, its time and its text.
 */
using Dalnetix.Core.Dto;
using Dalnetix.Security.Service.Contract.DTO;
using System;

namespace Dalnetix.Issues.Contract.Dto
{
	public class IssueCommentDto : ObjectWithIdDto
	{
		public IssueCommentDto()
		{
		}

		public UserDto Owner { get; set; }

		public IssueDto Issue { get; set; }

		public DateTime Date { get; set; }

		public string Text { get; set; }

		public string OwnerName {get;set;}
	}
}
