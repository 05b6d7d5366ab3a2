/*
 * Contract for a publish/subscribe bus: publishing messages, registering and removing consumers
 * per topic string, and request/reply calls that return a BasicMessage.
 */
using System.Threading;
using System.Threading.Tasks;

namespace PRIVONOR.Core.Messaging;

public interface IMessageBus
{
    public bool EnsureInitialized();

    Task PublishAsync(BasicMessage msg, CancellationToken ct);
    public void Publish(BasicMessage msg);
    public void PublishWhenTransactionCompletes(BasicMessage msg);

    Task<bool>         SubscribeAsync(string topic, IMessageConsumer consumer, CancellationToken ct);
    Task<bool>         UnsubscribeAsync(string topic, IMessageConsumer consumer, CancellationToken ct);
    Task<BasicMessage> RemoteCallAsync(BasicMessage msg, CancellationToken ct);

    public bool IsConnected { get; }
}
