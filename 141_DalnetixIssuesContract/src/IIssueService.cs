/*
 * Declares the issue service contract: a search returning a DataSet, loading an issue's detail,
 * saving comments, listing and performing actions, reading module settings, and printing and Excel
 * export as raw bytes.
 */
using System;
using System.Collections.Generic;

using Dalnetix.Issues.Contract.Dto;
using Dalnetix.Core.Dto;
using System.Threading.Tasks;
using System.Threading;

namespace Dalnetix.Issues.Contract
{
	public interface IIssueService
	{
		System.Data.DataSet Search(IssueSearchDto search);

		Task<IssueDto> GetDetail(Guid issueId, Guid? desiredStateId, bool clone = false, CancellationToken ct = default(CancellationToken));

		IssueCommentDto SaveComment(IssueCommentDto newComment);

		Task<IList<ActionDto>> GetAvailableActions(IssueDto dto, CancellationToken ct);
		/// <summary>
		/// Actions are chosen by a string id and applied to a whole IssueDto, and the result wraps
		/// the resulting issue.
		/// </summary>
		Task<ActionResultDto<IssueDto>> PerformAction(string actionId, IssueDto issue, CancellationToken ct);

		IssueModuleSettingDto GetModuleSetting();

		byte[] Print(Guid issueId, bool asPdf);

		byte[] ExportToExcelTemplate(List<Guid> issues, Guid templateId);
	}

 
}
