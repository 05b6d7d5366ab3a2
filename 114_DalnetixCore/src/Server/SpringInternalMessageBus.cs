using System.Transactions;
using PRIVONOR.Core.Messaging;
using Serilog;

namespace Dalnetix.Core.Server;

/// <summary>
/// The bus of a process that has no message broker (the desktop client): a message goes straight
/// to the consumers of its topic in this process, the ones configured in Spring
/// (<see cref="Consumers"/>) and the ones subscribed at run time. Nothing leaves the process.
/// </summary>
public class SpringInternalMessageBus : IMessageBus
{
    private static readonly ILogger Log = Serilog.Log.ForContext<SpringInternalMessageBus>();

    private readonly Lock _lock = new();
    private readonly List<(string Topic, IMessageConsumer Consumer)> _subscriptions = new();
    private IList<IMessageConsumer> _consumers = new List<IMessageConsumer>();

    /// <summary>
    /// The consumers set up in the configuration; each gets this bus, so it can publish in turn.
    /// </summary>
    public IList<IMessageConsumer> Consumers
    {
        get => _consumers;
        set
        {
            _consumers = value ?? new List<IMessageConsumer>();
            foreach (var consumer in _consumers)
            {
                consumer.Bus = this;
            }
        }
    }

    /// <summary>Always ready: there is no connection to open.</summary>
    public bool EnsureInitialized() => true;

    public bool IsConnected => true;

    /// <summary>
    /// Hands the message to every consumer of its topic, in turn, on the calling thread. A failing
    /// consumer is logged and the others still get the message, as they would on a broker.
    /// </summary>
    public void Publish(BasicMessage msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        foreach (var consumer in ConsumersOf(msg.Topic))
        {
            try
            {
                consumer.Consume(msg);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "{Consumer} failed on a message of {Topic}", consumer.GetType().Name, msg.Topic);
            }
        }
    }

    public Task PublishAsync(BasicMessage msg, CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();
        Publish(msg);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Inside a transaction the message waits for its end and goes out only if it committed; without
    /// one it goes out at once.
    /// </summary>
    public void PublishWhenTransactionCompletes(BasicMessage msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        var transaction = Transaction.Current;
        if (transaction == null)
        {
            Publish(msg);
            return;
        }

        transaction.TransactionCompleted += (_, e) =>
        {
            if (e.Transaction?.TransactionInformation.Status == TransactionStatus.Committed)
            {
                Publish(msg);
            }
            else
            {
                Log.Debug("Message of {Topic} dropped: its transaction did not commit", msg.Topic);
            }
        };
    }

    /// <summary>False when the consumer already listens to the topic.</summary>
    public Task<bool> SubscribeAsync(string topic, IMessageConsumer consumer, CancellationToken ct)
    {
        ArgumentNullException.ThrowIfNull(consumer);
        lock (_lock)
        {
            if (_subscriptions.Any(s => s.Topic == topic && ReferenceEquals(s.Consumer, consumer)))
            {
                return Task.FromResult(false);
            }
            _subscriptions.Add((topic, consumer));
        }
        consumer.Bus = this;
        return Task.FromResult(true);
    }

    /// <summary>False when the consumer did not listen to the topic.</summary>
    public Task<bool> UnsubscribeAsync(string topic, IMessageConsumer consumer, CancellationToken ct)
    {
        lock (_lock)
        {
            return Task.FromResult(_subscriptions.RemoveAll(s => s.Topic == topic && ReferenceEquals(s.Consumer, consumer)) > 0);
        }
    }

    /// <summary>
    /// The first consumer of the message's topic answers; its answer is the reply when it is a
    /// message, otherwise there is no reply (null). A topic nobody consumes is an error.
    /// </summary>
    public Task<BasicMessage> RemoteCallAsync(BasicMessage msg, CancellationToken ct)
    {
        ArgumentNullException.ThrowIfNull(msg);
        ct.ThrowIfCancellationRequested();
        var consumer = ConsumersOf(msg.Topic).FirstOrDefault()
                       ?? throw new InvalidOperationException($"No consumer for topic '{msg.Topic}'");
        return Task.FromResult(consumer.Consume(msg) as BasicMessage);
    }

    private List<IMessageConsumer> ConsumersOf(string topic)
    {
        lock (_lock)
        {
            return _consumers.Where(c => c != null && string.Equals(c.Topic, topic, StringComparison.Ordinal))
                .Concat(_subscriptions.Where(s => string.Equals(s.Topic, topic, StringComparison.Ordinal)).Select(s => s.Consumer))
                .Distinct()
                .ToList();
        }
    }
}
