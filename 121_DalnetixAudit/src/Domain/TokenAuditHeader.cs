/*
 * Persistent record of a token issued to a user, with its source, recipient, text, authorisation
 * result and attempt items.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;

namespace Dalnetix.Audit.Domain
{
    public class TokenAuditHeader : BaseObject
    {
        public TokenAuditHeader()
        {
            // 182 matches the number passed to TokenAuditHeaderMapping.
            BeTypeNumber = 182;
        }

        public virtual DramerexType TokenSource { get; set; }

        public virtual string TokenId { get; set; }

        public virtual string Token { get; set; }

        public virtual DateTime TokenDate { get; set; }

        public virtual User User { get; set; }

        public virtual string Recipient { get; set; }

        public virtual string Text { get; set; }

        /// <summary>
        /// Nullable; TokenAuditService.UpdateStatus overwrites it with the validation result.
        /// </summary>
        public virtual bool? AuthStatus { get; set; }

        public virtual IList<TokenAuditItem> Items { get; set; }
    }

}
