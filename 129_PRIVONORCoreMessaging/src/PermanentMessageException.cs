using System;

namespace PRIVONOR.Core.Messaging;

/// <summary>
///     Thrown by a queue handler to request immediate dead-lettering, skipping retries.
/// </summary>
public class PermanentMessageException : Exception
{
    public PermanentMessageException(string message) : base(message)
    {
    }

    public PermanentMessageException(string message, Exception inner) : base(message, inner)
    {
    }
}
