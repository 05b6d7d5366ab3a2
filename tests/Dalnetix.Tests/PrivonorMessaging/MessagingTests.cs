/*
 * Tests that a loop consumer takes a message from the bus and hands it to DoWork, and how
 * work-queue options classify failures and count attempts.
 */
using PRIVONOR.Core.Messaging;

namespace Dalnetix.Tests.PrivonorMessaging;

public class MessagingTests
{
    public class PingMessage : BasicMessage { public override string Topic { get; set; } = "ping"; }

    class PingLoop : BaseMessageLoopConsumer<PingMessage>
    {
        /// <summary>
        /// RunContinuationsAsynchronously keeps the awaiting test from continuing inline on the
        /// thread that runs DoWork.
        /// </summary>
        public readonly TaskCompletionSource<List<string>> Handled = new(TaskCreationOptions.RunContinuationsAsynchronously);
        protected override void DoWork(List<PingMessage> messages, CancellationToken ct) =>
            Handled.TrySetResult(messages.Select(m => m.Id).ToList());
    }

    [Fact]
    public async Task Loop_consumer_handles_a_message_handed_over_by_the_bus()
    {
        IMessageConsumer consumer = new PingLoop();

        Assert.Equal("ping", consumer.Topic);
        // Consume only hands the message over and returns true; handling happens later on the
        // loop, hence the wait on Handled with a ten-second limit.
        Assert.Equal(true, consumer.Consume(new PingMessage { Id = "m1" }));

        var handled = await ((PingLoop)consumer).Handled.Task.WaitAsync(TimeSpan.FromSeconds(10));
        Assert.Equal(["m1"], handled);
    }

    [Fact]
    public void WorkQueueOptions_classify_and_count_attempts()
    {
        var defaults = WorkQueueOptions.Default;
        Assert.Equal(5, defaults.MaxAttempts);
        Assert.Equal(QueueResult.DeadLetter, defaults.Classify(new PermanentMessageException("bad")));
        Assert.Equal(QueueResult.Retry, defaults.Classify(new TimeoutException()));

        // With no retry delays only one attempt remains, and the custom classifier replaces the
        // default mapping of exceptions.
        var custom = defaults with { RetryDelays = [], ClassifyException = _ => QueueResult.Ack };
        Assert.Equal(1, custom.MaxAttempts);
        Assert.Equal(QueueResult.Ack, custom.Classify(new PermanentMessageException("bad")));
    }
}
