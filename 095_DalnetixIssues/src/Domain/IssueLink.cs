/*
 * Persisted link from an issue either to an institution or to a TOrderId value. IssueExt turns it
 * into one of two DTO subtypes depending on which of these is filled.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;

namespace Dalnetix.Issues.Domain
{
    public class IssueLink : Core.Domain.BaseObject, IChangeLogObject
    {
        public IssueLink()
        {
            BeTypeNumber = 852;
        }

        public IssueLink(Guid id)
        {
            Id = id;
        }

        public virtual Issue Issue { get; set; }
        public virtual Institution Institution { get; set; }
        /// <summary>
        /// When both Institution and TOrderId are set, IssueExt maps the link as an institution
        /// link.
        /// </summary>
        public virtual Guid? TOrderId { get; set; }

        public virtual List<ChangeLogElement> GetChangeLogs()
            => new List<ChangeLogElement>();

        public virtual List<ChangeLogElement> GetInsertLogs()
            => null;

        public virtual List<ChangeLogElement> GetDeleteLogs()
           => null;
    }
}
