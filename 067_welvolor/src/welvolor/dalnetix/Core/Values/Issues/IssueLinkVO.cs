/*
 * Links an issue to an institution, a TOrderId, both or neither; the nullable ids show which
 * targets are set. The properties are virtual, so subclasses can override them.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.Issues
{
    public class IssueLinkVO : BaseVO
    {
        public override string SyncName
        {
            get { return "IssueLink"; }
        }

        public virtual Guid Issue { get; set; }

        public virtual Guid? Institution { get; set; }

        public virtual Guid? TOrderId { get; set; }

        public IssueLinkVO()
        {
        }

        public IssueLinkVO(Guid pId)
        {
            Id = pId;
        }
    }
}
