/*
 * Maps issue entities to their DTOs. The issue mapping copies scalar fields and converts the
 * referenced users and types. The comment mapping keeps only ids and the owner's name. The link
 * mapping picks a DTO subtype by which target is filled.
 */
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Issues.Contract.Dto;
using Dalnetix.Issues.Domain;
using Dalnetix.Security.Service.Contract.DTO;

namespace Dalnetix.Issues.Dto.Helper
{
    internal static class IssueExt
    {
        public static IssueDto CreateDto(this Issue obj)
        {
            var t = new IssueDto();
            t.Id = obj.Id;
            t.AssignedTo = obj.AssignedTo.CreateDto();
            t.ReportedBy = obj.ReportedBy.CreateDto();
            t.Type = obj.Type.CreateDto();
            t.State = obj.State.CreateDto();
            // Priority and Channel go through the null-conditional operator, so a missing one
            // becomes a null DTO member; the other references are mapped unconditionally.
            t.Priority = obj.Priority?.CreateDto();
            t.Channel = obj.Channel?.CreateDto();
            t.Description = obj.Description;
            t.DueDate = obj.DueDate;
            t.Created = obj.Created;
            t.Resolved = obj.Resolved;
            t.IsCritical = obj.IsCritical;
            t.InvoiceNumber = obj.InvoiceNumber;
            t.DepositNumber = obj.DepositNumber;
            t.IssueNumber = obj.IssueNumber;
            t.ExternalLink = obj.ExternalLink;
            return t;
        }

        public static IssueCommentDto CreateDto(this IssueComment obj)
        {
            var t = new IssueCommentDto();
            t.Id = obj.Id;
            // The comment DTO gets id-only issue and owner objects plus the owner's name, so
            // obj.Owner must be loaded to read Name.
            t.Issue = new IssueDto() { Id = obj.Issue.Id };
            t.Text = obj.Text;
            t.Date = obj.Date;
            t.Owner = new UserDto() { Id = obj.Owner.Id };
            t.OwnerName = obj.Owner.Name;
            return t;
        }

        public static IssueLinkDto CreateDto(this IssueLink obj)
        {
            // Institution takes precedence over TOrderId. A link with neither set maps to null,
            // and callers receive that null as a list element.
            if (obj.Institution != null)
            {
                var t = new IssueInstitutionLinkDto {Id = obj.Id, Institution = obj.Institution.CreateDto()};
                return t;
            }
            else if (obj.TOrderId != null )
            {
                var t = new IssueTOrderLinkDto { Id = obj.Id, TOrderId = obj.TOrderId.Value };
                return t;
            }

            return null;
        }
    }
}
