using System;
using System.Threading;
using System.Threading.Tasks;
using Serilog;

namespace welvolor.dalnetix.Shared;

/// <summary>
/// Runs work off the calling thread and hands its result to a follow-up on the caller's
/// synchronization context (the UI thread, where there is one); waits for asynchronous work from
/// synchronous code; logs the failures of work nobody awaits.
/// </summary>
public static class AsyncHelper
{
    private static readonly ILogger Log = Serilog.Log.ForContext(typeof(AsyncHelper));

    /// <summary>
    /// Waits for asynchronous work. The work starts on the thread pool, so awaits inside it do not
    /// need the blocked caller's (UI) thread to resume.
    /// </summary>
    public static T RunSync<T>(Func<Task<T>> work)
    {
        return Task.Run(work).GetAwaiter().GetResult();
    }

    public static void RunSync(Func<Task> work)
    {
        Task.Run(work).GetAwaiter().GetResult();
    }

    /// <summary>
    /// Runs the work on the thread pool, then the follow-up on the caller's context. A failure of
    /// either is logged; the follow-up does not run when the work failed.
    /// </summary>
    public static Task RunAsync(Action work, Action then)
    {
        return Then(Task.Run(work), _ => then());
    }

    public static Task RunAsync<T>(Func<T> work, Action<T> then)
    {
        return Then(Task.Run(work), task => then(task.Result));
    }

    /// <summary>
    /// Like RunAsync, for work that is itself asynchronous.
    /// </summary>
    public static Task RunAsyncTask<T>(Func<Task<T>> work, Action<T> then)
    {
        return Then(Task.Run(work), task => then(task.Result));
    }

    /// <summary>
    /// Logs the failure of a task that is not awaited.
    /// </summary>
    public static void LogExceptions(Task task)
    {
        task.ContinueWith(t => Log.Error(t.Exception.GetBaseException(), "Async operation failed"),
            CancellationToken.None, TaskContinuationOptions.OnlyOnFaulted, TaskScheduler.Default);
    }

    private static Task Then<TTask>(TTask work, Action<TTask> then) where TTask : Task
    {
        TaskScheduler scheduler = SynchronizationContext.Current != null
            ? TaskScheduler.FromCurrentSynchronizationContext()
            : TaskScheduler.Default;
        return work.ContinueWith(task =>
        {
            try
            {
                if (task.IsFaulted)
                {
                    Log.Error(task.Exception.GetBaseException(), "Async operation failed");
                    return;
                }
                if (!task.IsCanceled)
                {
                    then(work);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Async operation failed");
            }
        }, CancellationToken.None, TaskContinuationOptions.None, scheduler);
    }
}
