/*
 * One recorded attempt against a token audit header.
 */
using Dalnetix.Core.Domain;
using System;

namespace Dalnetix.Audit.Domain
{
    public class TokenAuditItem : BaseObject
    {
        public TokenAuditItem()
        {
            BeTypeNumber = 183;
        }

        public virtual TokenAuditHeader TokenAudit { get; set; }

        public virtual string UserData { get; set; }

        public virtual DateTime Date { get; set; }

        /// <summary>
        /// UpdateStatus fills this with the messages joined by commas, or null when there are none.
        /// </summary>
        public virtual string ErrorMessage { get; set; }
    }
}
