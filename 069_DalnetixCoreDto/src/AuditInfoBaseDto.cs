/*
 * Base record holding the date of an audited event, virtual so subclasses can override it.
 */
using System;

namespace Dalnetix.Core.Dto
{
    public class AuditInfoBaseDto
    {
        public virtual DateTime Date { get; set; }
    }
}
