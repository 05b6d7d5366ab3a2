/*
 * Requires implementers to expose a read-only Guid named AuditId.
 */
using System;

namespace Dalnetix.Notification.Sms.Contract
{
    public interface IAuditable
    {
        Guid AuditId { get; }
    }
}
