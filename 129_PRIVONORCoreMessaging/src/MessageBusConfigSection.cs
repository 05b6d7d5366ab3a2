namespace PRIVONOR.Core.Messaging;

/// <summary>
/// Connection settings of the message bus (server, credentials, queue prefix), filled from the
/// "Rabbit" configuration section or given as placeholders.
/// </summary>
public class MessageBusConfigSection
{
    public string Server { get; set; }

    public string Username { get; set; }

    public string Password { get; set; }

    public string QueuePrefix { get; set; }
}
