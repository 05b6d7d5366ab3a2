/*
 * Trial request message whose hash comes from the constructor; the topic stays fixed.
 */
using PRIVONOR.Core.Messaging;

namespace PRIVONOR.Auth.Contracts.Messages;

public sealed class TrialRequestMessage(string hash) : BasicMessage
{
    public override string Topic { get => "trial.requested"; set { } }
    public string? Hash { get; set; } = hash;
}
