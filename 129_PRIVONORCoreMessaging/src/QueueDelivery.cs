/*
 * One delivery passed to a queue handler: the message, its queue, and attempt details such as
 * whether this is the last attempt.
 */
using System.Collections.Generic;

namespace PRIVONOR.Core.Messaging;

public sealed class QueueDelivery
{
    public required BasicMessage Message { get; init; }
    public required string       Queue   { get; init; }
    public          string?      MessageId { get; init; }
    public          int          Attempt   { get; init; }
    public          bool         IsLastAttempt { get; init; }
    public          bool         Redelivered   { get; init; }
}
