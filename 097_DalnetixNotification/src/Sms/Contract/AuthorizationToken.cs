/*
 * Carries a generated code with its issue time, recipient and attempt count, plus the audit ids
 * that link it to its stored record.
 */
using Dalnetix.Audit.Contract;
using System;

namespace Dalnetix.Notification.Sms.Contract
{
    public class AuthorizationToken
    {
        public DateTime IssueDate { get; set; }
        public string Id { get; set; }
        public string To { get; set; }
        public string Token { get; set; }
        public int? Attempts { get; set; }
        [NoAudit]
        public Guid AuditId { get; set; }
        [NoAudit]
        public Guid AuditItemId { get; set; }
        [NoAudit]
        public string Source { get; set; }
    }
}
