namespace Dalnetix.Core.Server;

/// <summary>
/// Waits for asynchronous work from synchronous server code (services, persisters, message
/// consumers whose interfaces are synchronous).
/// </summary>
public static class AsyncHelpers
{
    /// <summary>
    /// Starts the work on the thread pool, so its awaits do not need the blocked caller's
    /// synchronization context to resume, and returns its result; a failure is rethrown as is.
    /// </summary>
    public static T RunSync<T>(Func<Task<T>> work)
    {
        return Task.Run(work).GetAwaiter().GetResult();
    }
}
