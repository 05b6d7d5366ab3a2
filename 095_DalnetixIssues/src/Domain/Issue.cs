/*
 * Persisted issue entity. It holds the reporter and assignee, and its state, type, priority and
 * channel as DramerexType references. It also holds dates, a critical flag, reference numbers, and
 * child comments, links and state-log entries. SwitchStateAction fills it from an IssueDto and
 * saves it, and IssueExt maps it back to a DTO. Its members are virtual, as NHibernate proxies
 * need for lazy loading.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;

namespace Dalnetix.Issues.Domain
{
    public class Issue : Core.Domain.BaseObject, IChangeLogObject
    {
        public Issue()
        {
            // The parameterless constructor tags the object with type number 850; comments, links
            // and state logs use 851, 852 and 855.
            BeTypeNumber = 850;
        }

        /// <summary>
        /// Builds an id-only reference to an issue that is already stored, as SwitchStateAction
        /// does for links and state logs. It does not set BeTypeNumber.
        /// </summary>
        public Issue(Guid id)
        {
            Id = id;
        }

        public virtual User ReportedBy { get; set; }

        public virtual User AssignedTo { get; set; }

        /// <summary>
        /// Current state of issue
        /// </summary>
        public virtual DramerexType State { get; set; }

        /// <summary>
        /// Primary type
        /// </summary>
        public virtual DramerexType Type { get; set; }

        public virtual DramerexType Priority { get; set; }   

        /// <summary>
        /// Informace o kanálu, kterým bylo podání doručeno.
        /// </summary>
        public virtual DramerexType Channel { get; set; }   

        /// <summary>
        /// Description of issue.
        /// </summary>
        public virtual string Description { get; set; }

        public virtual DateTime Created { get; set; }

        public virtual DateTime Resolved { get; set; }

        public virtual DateTime DueDate { get; set; }

        public virtual bool IsCritical { get; set; }

        public virtual string InvoiceNumber { get; set; }

        public virtual string DepositNumber { get; set; }

        public virtual string IssueNumber { get; set; }

        public virtual string ExternalLink { get; set; }

        //
        // collections
        //

        public virtual IList<IssueComment> Comments { get; set; }

        public virtual IList<IssueLink> Links { get; set; }

        public virtual IList<IssueStateLog> StateLogs { get; set; }

        /// <summary>
        /// Change-log hooks: change logs come back as an empty list, while insert and delete logs
        /// are null.
        /// </summary>
        public virtual List<ChangeLogElement> GetChangeLogs()
            => new List<ChangeLogElement>();

        public virtual List<ChangeLogElement> GetInsertLogs()
            => null;

        public virtual List<ChangeLogElement> GetDeleteLogs()
           => null;
    }
}
