/*
 * Copies an issue comment's fields from its dto at construction.
 */
using System;
using Dalnetix.Issues.Contract.Dto;
using dalnetix.Client.Presentation.Shared;

namespace Dalnetix.Client.Win.Issues.ViewModels
{
    public class IssueCommentViewModel : BaseViewModel
    {
        public IssueCommentViewModel(IssueCommentDto dto)
        {       
            // OwnerId stays Guid.Empty when the dto has no Owner, while OwnerName is copied either
            // way.
            if (dto.Owner != null)
                OwnerId = dto.Owner.Id;
            OwnerName = dto.OwnerName;
            IssueId = dto.Issue.Id;
            Date = dto.Date;
            Text = dto.Text;
            CommentId = dto.Id;
        }

        public Guid CommentId { get; set; }
        public Guid OwnerId { get; set; }
        public string OwnerName { get; set; }
        public Guid IssueId { get; set; }
        public DateTime Date { get; set; }
        public string Text { get; set; }
    }
}
