/*
 * Tests the in-process message bus: publishing tied to an ambient System.Transactions scope, and
 * request-reply calls routed by topic to the registered consumers. Recorder stores every message
 * it is given and can return a reply, which is what RemoteCallAsync hands back.
 */
using System.Transactions;
using Dalnetix.Core.Server;
using PRIVONOR.Core.Messaging;

namespace Dalnetix.Tests.Core;

public class SpringInternalMessageBusTests
{
    private sealed class Ping : BasicMessage
    {
        public override string Topic { get; set; } = "ping";
    }

    private sealed class Pong : BasicMessage
    {
        public override string Topic { get; set; } = "pong";
    }

    /// <summary>
    /// The optional reply function lets a consumer answer remote calls; without it Consume returns
    /// null.
    /// </summary>
    private sealed class Recorder(string topic, Func<BasicMessage, object> reply = null) : IMessageConsumer
    {
        public List<BasicMessage> Received { get; } = new();
        public IMessageBus Bus { get; set; }
        public string Topic { get; } = topic;

        public object Consume(BasicMessage msg)
        {
            Received.Add(msg);
            return reply?.Invoke(msg);
        }
    }

    [Fact]
    public void A_message_published_in_a_transaction_goes_out_only_when_it_commits()
    {
        var consumer = new Recorder("ping");
        var bus = new SpringInternalMessageBus { Consumers = new List<IMessageConsumer> { consumer } };

        using (new TransactionScope())
        {
            bus.PublishWhenTransactionCompletes(new Ping());
            Assert.Empty(consumer.Received);
        }
        // The scope was disposed without Complete, so the message is dropped, not delivered late.
        Assert.Empty(consumer.Received);

        using (var scope = new TransactionScope())
        {
            bus.PublishWhenTransactionCompletes(new Ping());
            Assert.Empty(consumer.Received);
            scope.Complete();
        }
        // Delivery happens once, when the completed scope is disposed.
        Assert.Single(consumer.Received);

        // Outside any transaction the message goes out at once.
        bus.PublishWhenTransactionCompletes(new Ping());
        Assert.Equal(2, consumer.Received.Count);
    }

    [Fact]
    public async Task A_remote_call_is_answered_by_the_topic_consumer_and_fails_without_one()
    {
        var bus = new SpringInternalMessageBus
        {
            Consumers = new List<IMessageConsumer> { new Recorder("ping", _ => new Pong()), new Recorder("pong", _ => "not a message") },
        };

        Assert.IsType<Pong>(await bus.RemoteCallAsync(new Ping(), CancellationToken.None));
        // The pong consumer replies with a string, which is not a message, so the call returns
        // null.
        Assert.Null(await bus.RemoteCallAsync(new Pong(), CancellationToken.None));
        // No consumer has topic "nobody", so the call throws.
        await Assert.ThrowsAsync<InvalidOperationException>(() => bus.RemoteCallAsync(new Ping { Topic = "nobody" }, CancellationToken.None));
    }
}
