/*
 * One entry in an issue's state history, holding the issue, state and Owner as bare Guids along
 * with a Date. It syncs as IssueStateLog.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.Issues
{
    public class IssueStateLogVO : BaseVO
    {
        public override string SyncName
        {
            get { return "IssueStateLog"; }
        }

        public Guid Issue { get; set; }

        public Guid State { get; set; }

        public Guid Owner { get; set; }

        public DateTime Date { get; set; }

        public IssueStateLogVO()
        {
        }

        public IssueStateLogVO(Guid pId)
        {
            Id = pId;
        }
    }
}
