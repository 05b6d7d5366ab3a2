/*
 * Persistent audit event header, tying a user and several lookup types to a date and a list of
 * key/value items.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;

namespace Dalnetix.Audit.Domain
{
    public class AuditHeader : BaseObject
    {
        public AuditHeader()
        {
            // 180 matches the number passed to AuditHeaderMapping.
            BeTypeNumber = 180;
        }

        public virtual User User { get; set; }

        public virtual DramerexType Application { get; set; }

        public virtual DramerexType Section { get; set; }

        public virtual DramerexType Action { get; set; }

        public virtual DramerexType AppInstance { get; set; }

        public virtual DramerexType Status { get; set; }

        /// <summary>
        /// Search's date range filters on this value. SaveBatch stamps Changedate instead.
        /// </summary>
        public virtual DateTime Date { get; set; }

        public virtual IList<AuditItem> Items { get; set; }
    }
}
