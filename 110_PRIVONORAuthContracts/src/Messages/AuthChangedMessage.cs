/*
 * Message about authorization changes for a tenant, listing the affected subjects and tenant
 * users. Topic always returns TopicName, and its setter discards any assigned value.
 */
using PRIVONOR.Core.Messaging;

namespace PRIVONOR.Auth.Contracts.Messages;

public sealed class AuthChangedMessage : BasicMessage
{
    public const string TopicName = "auth.changed";
    public override string Topic { get => TopicName; set { } }

    public string Tenant { get; set; } = "";
    public List<Guid> Subs { get; set; } = [];
    public List<Guid> TenantUserIds { get; set; } = [];
    public string? Environment { get; set; }

    /// <summary>
    /// Builds a queue name from the lowercased code; for example, ABC gives auth.changes.abc.
    /// </summary>
    public static string CrmQueue(string enrollmentCode)
        => $"auth.changes.{enrollmentCode.ToLowerInvariant()}";
}
