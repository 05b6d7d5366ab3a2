/*
 * Links an issue to an institution; IssueDto.Clone shares this Institution reference in its
 * copies.
 */
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Issues.Contract.Dto
{
    public class IssueInstitutionLinkDto : IssueLinkDto
    {
        public IssueInstitutionLinkDto()
        {
        }

		public InstitutionDto Institution { get; set; }
    }
}
