using System;
using System.Collections.Generic;

namespace PRIVONOR.Core.Messaging;

public enum WorkQueueType
{
    Quorum,
    Classic
}

public sealed record WorkQueueOptions
{
    public static WorkQueueOptions Default { get; } = new();

    /// <summary>
    /// Prefetch and Concurrency must fit a ushort, so both are limited to 0 through 65535.
    /// </summary>
    public ushort            Prefetch        { get; init; } = 4;
    public ushort            Concurrency     { get; init; } = 4;

    // Delay BEFORE attempt N+1, in order: attempt 2->10s, 3->1m, 4->10m, 5->1h.
    // Empty => no retry: first failure -> immediate DeadLetter.
    public IReadOnlyList<TimeSpan> RetryDelays       { get; init; } =
        [TimeSpan.FromSeconds(10), TimeSpan.FromMinutes(1), TimeSpan.FromMinutes(10), TimeSpan.FromHours(1)];

    public WorkQueueType             QueueType       { get; init; } = WorkQueueType.Quorum;
    /// <summary>
    /// The default of 10 stays above MaxAttempts, which is 5 with the default delays.
    /// </summary>
    public int                       DeliveryLimit   { get; init; } = 10;   // quorum safety net, above max attempts
    public TimeSpan?                 MessageTtl      { get; init; } = null;
    public TimeSpan                  ConfirmTimeout  { get; init; } = TimeSpan.FromSeconds(10);
    public IReadOnlyDictionary<string, object>? QueueArguments { get; init; } = null;

    // Default classifier: PermanentMessageException -> DeadLetter, everything else -> Retry.
    public Func<Exception, QueueResult>? ClassifyException { get; init; } = null;

    /// <summary>
    /// With four default delays this gives 5 attempts; with an empty list it gives 1.
    /// </summary>
    public int MaxAttempts => RetryDelays.Count + 1;

    /// <summary>
    /// When a custom classifier is set its answer is used as is; otherwise only
    /// PermanentMessageException dead-letters.
    /// </summary>
    public QueueResult Classify(Exception ex) =>
        ClassifyException?.Invoke(ex) ??
        (ex is PermanentMessageException ? QueueResult.DeadLetter : QueueResult.Retry);
}
