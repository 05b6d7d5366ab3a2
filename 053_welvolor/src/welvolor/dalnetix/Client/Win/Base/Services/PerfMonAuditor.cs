using Dalnetix.Audit.Contract;
using Dalnetix.Audit.Contract.Dto;
using Dalnetix.Core;
using TelsaVio.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Values;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace welvolor.dalnetix.Client.Win.Base.Services;

/// <summary>
///     Measures UI operations on the Dalnetix WinForms client and batches the results to the
///     audit service:
///     <code>
/// var token = PerfMonAuditor.StartMeasure(PerfMonAuditor.AuditActionType.OpenDialog, key);
/// // ... operation ...
/// PerfMonAuditor.EndMeasure(token);
/// </code>
/// </summary>
public static class PerfMonAuditor
{
    public enum AuditActionType
    {
        Unknown,
        Init,
        Click,
        ToolClick,
        TabSwitch,
        Shortcut,
        Report,
        DoubleClick,
        OpenDialog,
        Close,
        BgTask,
        DragDrop,
        ExternalTask,
        Other,
        Open,
        FormDisplay
    }

    private static readonly ILogger Log = Serilog.Log.ForContext(typeof(PerfMonAuditor));

    /// <summary>
    /// Durations are sent as MinDate plus the elapsed time because the audit item has only a date
    /// field; 1.5 s becomes 1900-01-01 00:00:01.5.
    /// </summary>
    private static readonly DateTime MinDate = new(1900, 1, 1);

    // Writes are batched so the audit service is not called per measure.
    private const int MaxBatch = 50;

    private static readonly TimeSpan FlushInterval = TimeSpan.FromSeconds(5);

    private sealed class Measure
    {
        public DateTime CreatedDate;
        public string Key = "";
        public string Value = "";
    }

    private static readonly ConcurrentDictionary<Guid, Measure> InProgress = new();
    /// <summary>
    /// One reader only, the WriteLoop; any thread may write.
    /// </summary>
    private static readonly Channel<AuditValueDto> Queue = Channel.CreateUnbounded<AuditValueDto>(new UnboundedChannelOptions {SingleReader = true});
    private static readonly object WriterLock = new();
    private static readonly CancellationTokenSource FlushNow = new();

    /// <summary>
    /// Increased for every item so the keys stay in order and unique within the session.
    /// </summary>
    private static int _increment;
    private static Task _writer;
    private static Guid _userId;
    private static Guid _auditId;

    private static DateTime _startOfApplication;

    private static TimeSpan _appStartDuration;

    /// <summary>
    ///     Starts measuring one UI operation. Finish the measure by passing the returned token to
    ///     <see cref="EndMeasure" />.
    /// </summary>
    /// <param name="type">Operation type appended to the stored value.</param>
    /// <param name="key">Name of the measure.</param>
    /// <param name="deferred">Not used.</param>
    /// <param name="info"> additional info queued as a separate item right after the measure is started.</param>
    /// <returns>Token to be provided to <see cref="EndMeasure" />.</returns>
    public static Guid StartMeasure(AuditActionType type, string key, bool deferred = false, Func<string> info = null)
    {
        try
        {
            EnsureWriter();

            var measure = new Measure
            {
                Key = NextKey(),
                Value = $"{key}.{type}",
                CreatedDate = DateTime.Now
            };

            var measureToken = Guid.NewGuid();
            // Stays in the table until EndMeasure or Flush removes it.
            InProgress[measureToken] = measure;
            if (info != null)
            {
                string infoValue;
                try
                {
                    infoValue = info();
                }
                catch
                {
                    // If the info delegate throws, the info item is skipped but the measure still
                    // runs.
                    return measureToken;
                }

                Enqueue(NextKey(), infoValue, null);
            }

            return measureToken;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Failed to start measure");
            return Guid.Empty;
        }
    }

    /// <summary>
    ///     Finishes the measure started with <see cref="StartMeasure" /> and queues its result.
    /// </summary>
    /// <param name="token">Token returned by <see cref="StartMeasure" />. No-op when the measure is unknown.</param>
    /// <param name="cancelled">
    ///     Whether the operation was canceled. A canceled operation is queued without its duration.
    /// </param>
    /// <returns> returns true if measure ended </returns>
    public static bool EndMeasure(Guid token, bool cancelled = false)
    {
        // Guid.Empty comes from a failed StartMeasure; removing first also makes a second
        // EndMeasure on the same token return false.
        if (token == Guid.Empty || !InProgress.TryRemove(token, out var measure))
        {
            return false;
        }

        var key = measure.Key;
        var value = measure.Value;
        // A cancelled measure is queued with no duration.
        var duration = cancelled ? null : (DateTime?)MinDate.Add(DateTime.Now.Subtract(measure.CreatedDate));
        Enqueue(key, value, duration);
        return true;
    }

    /// <summary>
    ///     Call this when application first line of static main() is executed
    /// </summary>
    public static void StartMeasureAppStart()
    {
        _startOfApplication = DateTime.Now;
    }

    /// <summary>
    ///     Stores the time passed since <see cref="StartMeasureAppStart" />; it is queued when the
    ///     first measure is started.
    /// </summary>
    public static void EndMeasureAppStart()
    {
        _appStartDuration = (DateTime.Now.Subtract(_startOfApplication));
    }

    private static string NextKey() => Interlocked.Increment(ref _increment).ToString();

    /// <summary>
    ///     Queues a measure for the audit service.
    /// </summary>
    /// <param name="key">Key of the measure.</param>
    /// <param name="value">The operation.</param>
    /// <param name="dateValue">Duration, added to <see cref="MinDate" />.</param>
    private static void Enqueue(string key, string value, DateTime? dateValue)
    {
        // On an unbounded channel TryWrite fails only after the writer is completed by Flush, and
        // then the item is lost.
        Queue.Writer.TryWrite(new AuditValueDto
        {
            Key = key,
            Value = value,
            DateValue = dateValue
        });
    }

    private static void EnsureWriter()
    {
        // Double-checked start so the lock is taken only until the writer exists.
        if (Volatile.Read(ref _writer) != null)
        {
            return;
        }

        lock (WriterLock)
        {
            if (_writer != null)
            {
                return;
            }

            // Read here because a user must be logged on by the time the first measure starts.
            _userId = AppSession.Instance.DataOwnerUser.Values.Id;
            if (_appStartDuration != TimeSpan.Zero)
            {
                // The start-up time is queued only when EndMeasureAppStart has run before the
                // first measure.
                Enqueue(NextKey(), $"BeforeLogon.{AuditActionType.Init}", MinDate.Add(_appStartDuration));
            }

            // Gives the writer up to two seconds at exit to store what is still queued.
            Application.ApplicationExit += static (_, _) => Flush(TimeSpan.FromSeconds(2));
            Volatile.Write(ref _writer, Task.Run(WriteLoop));
        }
    }

    /// <summary>
    ///     Once measures arrive, waits <see cref="FlushInterval" /> (unless flushing) and then writes the
    ///     queued measures in batches of up to <see cref="MaxBatch" /> per call to the audit service.
    /// </summary>
    private static async Task WriteLoop()
    {
        var reader = Queue.Reader;
        var batch = new List<AuditValueDto>(MaxBatch);
        while (await reader.WaitToReadAsync().ConfigureAwait(false))
        {
            if (!FlushNow.IsCancellationRequested)
            {
                try
                {
                    // Waits so more items can gather into one call; Flush cancels this wait.
                    await Task.Delay(FlushInterval, FlushNow.Token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                }
            }

            while (reader.TryRead(out var next))
            {
                batch.Add(next);
                // A full batch is sent at once, and Write clears it so the next items start a new
                // batch.
                if (batch.Count == MaxBatch)
                {
                    Write(batch);
                }
            }

            // Sends the rest of the batch; Write does nothing on an empty list.
            Write(batch);
        }
    }

    private static void Write(List<AuditValueDto> batch)
    {
        if (batch.Count is 0)
        {
            return;
        }

        try
        {
            var service = ServiceLocator.Locator.Get<IAuditService>("AuditService");
            // The first successful write opens the audit session with its batch, and later writes
            // append to it.
            if (_auditId == Guid.Empty)
            {
                _auditId = service.StartSession(ApplicationType.dalnetixClient.ToString(),
                    ApplicationInstanceType.ClientWin.ToString(), SectionType.Activity.ToString(),
                    ActionType.Change.ToString(), Dalnetix.Audit.Contract.ET.AuditStatusTypes.Start, _userId, batch);
            }
            else
            {
                service.AppendItems(_auditId, batch);
            }
        }
        catch (Exception ex)
        {
            // If storing fails the batch is still cleared, so those measures are dropped.
            Log.Error(ex, "Failed to store {Count} measures", batch.Count);
        }

        batch.Clear();
    }

    /// <summary>
    ///     Queues the unfinished measures without duration, completes the queue and waits up to
    ///     <paramref name="timeout" /> for the writer to store them.
    /// </summary>
    private static void Flush(TimeSpan timeout)
    {
        try
        {
            // Measures still open at exit are queued with no duration, the same as a cancelled
            // one.
            foreach (var token in InProgress.Keys)
            {
                if (InProgress.TryRemove(token, out var measure))
                {
                    Enqueue(measure.Key, measure.Value, null);
                }
            }

            Queue.Writer.TryComplete();
            // Completing the queue before cancelling lets the loop drain without delay and then
            // end.
            FlushNow.Cancel();
            _writer?.Wait(timeout);
        }
        catch (Exception ex)
        {
            Log.Warning(ex, "Failed to flush the measures");
        }
    }
}
