/*
 * Contract for named work queues: enqueue messages, and consume a queue by running a handler per
 * delivery whose QueueResult decides acknowledgement, retry or dead-lettering.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIVONOR.Core.Messaging;

public interface IWorkQueue
{
    Task EnqueueAsync(string queue, BasicMessage msg, CancellationToken ct);

    Task EnqueueAsync(string queue, BasicMessage msg, WorkQueueOptions options, CancellationToken ct);

    Task ConsumeQueueAsync(string queue,
                           Func<QueueDelivery, CancellationToken, Task<QueueResult>> handler,
                           WorkQueueOptions options,
                           CancellationToken ct);
}

public enum QueueResult
{
    Ack,
    Retry,
    DeadLetter
}
