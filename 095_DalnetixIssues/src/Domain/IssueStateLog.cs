/*
 * Records one state an issue was in, who set it and when. SwitchStateAction writes one of these on
 * every save; unlike the other issue entities, it has no change-log hooks.
 */
using System;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;

namespace Dalnetix.Issues.Domain
{
    public class IssueStateLog : Core.Domain.BaseObject
    {
        public IssueStateLog()
        {
            BeTypeNumber = 855;
        }

        public IssueStateLog(Guid id)
        {
            Id = id;
        }

        public virtual Issue Issue { get; set; }

        public virtual DramerexType State { get; set; }

        public virtual DateTime Date { get; set; }

        /// <summary>
        /// who switched the state
        /// </summary>
        public virtual User Owner { get; set; }
    }
}
