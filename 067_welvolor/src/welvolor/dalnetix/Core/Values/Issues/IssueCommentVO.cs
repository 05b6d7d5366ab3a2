/*
 * Comment on an issue that refers to the issue and its owner by bare Guids rather than value
 * objects. It also carries text and a date, and syncs as IssueComment.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.Issues
{
    public class IssueCommentVO : BaseVO
    {
        public override string SyncName
        {
            get { return "IssueComment"; }
        }

        public Guid Issue { get; set; }

        public Guid Owner { get; set; }

        public string Text { get; set; }

        public DateTime Date { get; set; }

        public IssueCommentVO()
        {
        }

        public IssueCommentVO(Guid pId)
        {
            Id = pId;
        }
    }
}
