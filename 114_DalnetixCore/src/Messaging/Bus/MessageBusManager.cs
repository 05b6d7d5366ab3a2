using Dalnetix.Core;
using PRIVONOR.Core.Messaging;

namespace PRIVONOR.Messaging.Bus;

/// <summary>
/// Gives the buses defined in the bus resolver's configuration: the default one is the object named
/// "MessageBus", others are looked up by their object name.
/// </summary>
public class MessageBusManager : IMessageBusManager
{
    public const string DefaultBusName = "MessageBus";

    /// <summary>The resolver whose configuration defines the buses.</summary>
    public IResolver Resolver { get; set; }

    public IMessageBus Bus => GetBus(DefaultBusName);

    public IMessageBus GetBus(string name)
    {
        if (Resolver == null)
        {
            throw new InvalidOperationException("MessageBusManager has no Resolver");
        }
        var bus = Resolver.Resolve<IMessageBus>(name);
        bus.EnsureInitialized();
        return bus;
    }
}
