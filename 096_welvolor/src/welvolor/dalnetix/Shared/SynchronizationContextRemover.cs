using System;
using System.Runtime.CompilerServices;
using System.Threading;

namespace welvolor.dalnetix.Shared;

/// <summary>
/// A helper that clears the current <see cref="SynchronizationContext"/> for the awaiting method.
/// </summary>
public struct SynchronizationContextRemover : INotifyCompletion
{
    /// <summary>
    /// Checks whether no <see cref="SynchronizationContext"/> is set.
    /// </summary>
    public bool IsCompleted => SynchronizationContext.Current == null;

    /// <inheritdoc cref="INotifyCompletion.OnCompleted"/>
    public void OnCompleted(Action continuation)
    {
        // Captured so the caller's context is put back after the continuation runs, even when the
        // continuation throws.
        var prevContext = SynchronizationContext.Current;
        try
        {
            // Clearing the context here makes awaits inside the continuation resume on the thread
            // pool instead of posting back to the UI thread.
            SynchronizationContext.SetSynchronizationContext(null);
            continuation();
        }
        finally
        {
            SynchronizationContext.SetSynchronizationContext(prevContext);
        }
    }

    /// <summary>
    /// Gets the awaiter used for awaiting the type.
    /// </summary>
    public SynchronizationContextRemover GetAwaiter()
    {
        // The struct is its own awaiter, so awaiting it needs no allocation.
        return this;
    }

    /// <summary>
    /// Ends the await; there is no result.
    /// </summary>
    public void GetResult()
    {
    }
}
