/*
 * Buffers typed messages in a queue and hands them in batches to a subclass on one long-running
 * background loop. Consume enqueues under a lock and signals an auto-reset event; the loop wakes,
 * drains the whole queue and calls DoWork, until it is stopped by the application exit token.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIVONOR.Configuration;
using PRIVONOR.Core.Messaging;
using Serilog;

namespace PRIVONOR.Core.Messaging;

public abstract class BaseMessageLoopConsumer<T> : BaseMessageConsumer<T> where T : BasicMessage, new()
{
    private static readonly ILogger Log = Serilog.Log.ForContext<BaseMessageLoopConsumer<T>>();

    public readonly Task Task;
    private          bool _shouldTerminate;

    private bool ShouldTerminate
    {
        get => _shouldTerminate || AppConfiguration.ApplicationExitingTokenSource.Token.IsCancellationRequested;
        set => _shouldTerminate = value;
    }

    /// <summary>
    /// Auto-reset: several signals before the loop waits collapse into one wake-up, which is enough
    /// because each wake drains the whole queue.
    /// </summary>
    private readonly AutoResetEvent _doWork = new(false);

    protected readonly Queue<T> Messages = new();

    protected BaseMessageLoopConsumer()
    {
        Task = Task.Factory.StartNew(Loop, AppConfiguration.ApplicationExitingTokenSource.Token,
            TaskCreationOptions.LongRunning,
            TaskScheduler.Default);
        // Stop signals the event so a loop blocked in WaitOne wakes, sees the cancelled token and
        // exits.
        AppConfiguration.ApplicationExitingTokenSource.Token.Register(Stop);
    }

    public void RunOnDemand()
    {
        Log.Debug("Running loop on demand");
        _doWork.Set();
    }

    private void Stop()
    {
        _doWork.Set();
    }

    public override object Consume(T msg)
    {
        Log.Debug("Consuming a message");
        lock (Messages)
            Messages.Enqueue(msg);
        _doWork.Set();
        return true;
    }

    private void Loop()
    {
        while (!ShouldTerminate)
        {
            Log.Debug("Waiting for message");
            _doWork.WaitOne();
            Log.Debug("Message received");
            if (ShouldTerminate)
                break;
            // A failing batch is logged and the loop continues; the messages it dequeued are not
            // put back.
            try
            {
                DoWork(AppConfiguration.ApplicationExitingTokenSource.Token);
            }
            catch (Exception e)
            {
                Log.Error(e, e.Message);
            }
        }

        Log.Information("Ending loop consumer {Type}", GetType().Name);
    }

    protected IEnumerable<T> DequeueAll()
    {
        while (true)
        {
            T msg;
            // Locking per item rather than across the yield lets Consume enqueue while draining,
            // and items added that way are drained too.
            lock (Messages)
            {
                if (Messages.Count == 0)
                    break;
                msg = Messages.Dequeue();
            }
            yield return msg;
        }
    }

    protected virtual void DoWork(CancellationToken cancellationToken)
    {
        var list = DequeueAll().ToList();
        Log.Debug("Processing {Count} messages", list.Count);
        DoWork(list, cancellationToken);
    }

    protected virtual void DoWork(List<T> messages, CancellationToken cancellationToken)
    {
    }
}
