/*
 * Issue record whose reporter, assignee, state, type, priority and channel are stored as bare
 * Guids, along with text fields, dates and a critical flag. It syncs as Issue.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.Issues
{
    public class IssueVO : BaseVO
    {
        public override string SyncName
        {
            get { return "Issue"; }
        }

        public Guid ReportedBy { get; set; }

        public Guid AssignedTo { get; set; }

        public Guid State { get; set; }

        public Guid Type { get; set; }

        public Guid Priority { get; set; }

        public Guid Channel { get; set; }

        public string Description { get; set; }

        public DateTime Created { get; set; }

        /// <summary>
        /// DateTime is not nullable, so when never assigned this holds default(DateTime), which is
        /// DateTime.MinValue; the same applies to Created and DueDate.
        /// </summary>
        public DateTime Resolved { get; set; }

        public DateTime DueDate { get; set; }

        public bool IsCritical { get; set; }

        public string InvoiceNumber { get; set; }

        public string DepositNumber { get; set; }

        public string IssueNumber { get; set; }

        public string ExternalLink { get; set; }

        public IssueVO()
        {
        }

        public IssueVO(Guid pId)
        {
            Id = pId;
        }
    }
}
