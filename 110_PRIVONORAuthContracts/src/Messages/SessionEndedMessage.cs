/*
 * Message for an ended session, identifying the tenant, session id and subject. The Topic setter
 * discards assigned values, so the topic stays fixed.
 */
using PRIVONOR.Core.Messaging;

namespace PRIVONOR.Auth.Contracts.Messages;

public sealed class SessionEndedMessage : BasicMessage
{
    public const string TopicName = "auth.session.ended";
    public override string Topic { get => TopicName; set { } }

    public string Tenant { get; set; } = "";
    public string Sid { get; set; } = "";
    /// <summary>
    /// Environment is carried both as free text and as an optional typed value, and either may be
    /// null.
    /// </summary>
    public string? Environment { get; set; }
    public EnvironmentType? EnvironmentType { get; set; }
    public Guid Sub { get; set; }
    public string? Reason { get; set; }
}
