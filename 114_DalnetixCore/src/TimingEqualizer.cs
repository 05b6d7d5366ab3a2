using System.Diagnostics;

namespace Dalnetix.Core;

/// <summary>
/// Pads calls to <c>action</c> that fail or throw up to at least <c>minMs</c>
/// milliseconds. Mitigates server-side timing side channels (e.g. password
/// enumeration via response-time) on failure paths.
///
/// isFailure decides whether a result is padded; successful results are
/// returned without delay.
/// </summary>
public static class TimingEqualizer
{
    /// <summary>
    /// Default minimum duration of 200 ms.
    /// </summary>
    private const int DefaultMinMilliseconds = 200;

    /// <summary>
    /// Pads only failures and exceptions to at least minMs; success returns at once. The action
    /// itself runs synchronously.
    /// </summary>
    public static async Task<T> RunAsync<T>(Func<T> action, Func<T, bool> isFailure,
        int minMs = DefaultMinMilliseconds)
    {
        var sw = Stopwatch.StartNew();
        T result;
        try
        {
            result = action();
        }
        catch
        {
            await DelayRemainderAsync(sw, minMs).ConfigureAwait(false);
            throw;
        }

        if (isFailure(result))
        {
            await DelayRemainderAsync(sw, minMs).ConfigureAwait(false);
        }

        return result;
    }

    public static T Run<T>(Func<T> action, Func<T, bool> isFailure,
        int minMs = DefaultMinMilliseconds)
    {
        var sw = Stopwatch.StartNew();
        T result;
        try
        {
            result = action();
        }
        catch
        {
            DelayRemainder(sw, minMs);
            throw;
        }

        if (isFailure(result))
        {
            DelayRemainder(sw, minMs);
        }

        return result;
    }

    private static Task DelayRemainderAsync(Stopwatch sw, int minMs)
    {
        // Cast truncates; after more than minMs has passed the remainder is negative and no delay
        // happens.
        var remaining = minMs - (int)sw.ElapsedMilliseconds;
        return remaining > 0 ? Task.Delay(remaining) : Task.CompletedTask;
    }

    private static void DelayRemainder(Stopwatch sw, int minMs)
    {
        var remaining = minMs - (int)sw.ElapsedMilliseconds;
        if (remaining > 0) Thread.Sleep(remaining);
    }
}
