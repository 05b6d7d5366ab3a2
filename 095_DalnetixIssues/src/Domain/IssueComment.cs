/*
 * Persisted comment on an issue, holding its author, text and date. SwitchStateAction matches
 * comments by id to create or update them. It reports no change-log entries.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;

namespace Dalnetix.Issues.Domain
{
    public class IssueComment : Core.Domain.BaseObject, IChangeLogObject
    {
        public IssueComment()
        {
            BeTypeNumber = 851;
        }

        /// <summary>
        /// Builds an id-only reference; BeTypeNumber is not set on this path.
        /// </summary>
        public IssueComment(Guid id)
        {
            Id = id;
        }

        public virtual Issue Issue { get; set; }

        public virtual User Owner { get; set; }
        public virtual string Text { get; set; }
        public virtual DateTime Date { get; set; }

        public virtual List<ChangeLogElement> GetChangeLogs()
            => new List<ChangeLogElement>();

        public virtual List<ChangeLogElement> GetInsertLogs()
            => null;

        public virtual List<ChangeLogElement> GetDeleteLogs()
           => null;
    }
}
