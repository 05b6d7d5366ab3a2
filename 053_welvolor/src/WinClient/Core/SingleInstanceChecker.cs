using System;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Dalnetix.Client.Win.Environments;
using Serilog;

namespace WinClient.Core;

/// <summary>
/// One client process per database: the process that opens a database holds a machine-wide named
/// handle for it while it runs. A second start for the same database asks the holder, through a
/// session-wide signal, to bring its main window to the front instead of opening the database again.
/// </summary>
public static class SingleInstanceChecker
{
    private static readonly ILogger Log = Serilog.Log.ForContext(typeof(SingleInstanceChecker));

    /// <summary>
    /// Whether the server names this machine (".", "(local)", "localhost", the machine name, with
    /// or without an instance), so the databases on it are the ones the picker manages.
    /// </summary>
    public static bool IsLocalServer(string server)
    {
        return string.IsNullOrWhiteSpace(server) || new LocalSqlServer(server).IsLocal;
    }

    /// <summary>
    /// Whether some client process (this one included) holds the database.
    /// </summary>
    public static bool IsDatabaseOpen(string server, string dbName)
    {
        if (EventWaitHandle.TryOpenExisting(LockName(server, dbName), out EventWaitHandle held))
        {
            held.Dispose();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Takes the database for this process. Returns the handle that holds it until disposed, or
    /// null when another process has it: then <paramref name="result"/> tells whether that process
    /// was asked to show itself (<see cref="DatabaseLockResult.AlreadyOpen"/>) or could not be
    /// reached (<see cref="DatabaseLockResult.DatabaseInUse"/>). While the handle is held, a later
    /// start for the same database calls <paramref name="activateRequested"/> (on a pool thread).
    /// </summary>
    public static IDisposable AcquireForDatabase(string server, string dbName, Action activateRequested, out DatabaseLockResult result)
    {
        var lockHandle = new EventWaitHandle(false, EventResetMode.ManualReset, LockName(server, dbName), out bool createdNew);
        if (!createdNew)
        {
            lockHandle.Dispose();
            result = SignalHolder(server, dbName) ? DatabaseLockResult.AlreadyOpen : DatabaseLockResult.DatabaseInUse;
            Log.Information("Database {Server}/{Database} is held by another process ({Result})", server, dbName, result);
            return null;
        }

        var activation = new EventWaitHandle(false, EventResetMode.AutoReset, ActivationName(server, dbName));
        RegisteredWaitHandle wait = ThreadPool.RegisterWaitForSingleObject(
            activation,
            (_, _) => activateRequested?.Invoke(),
            null,
            Timeout.Infinite,
            false);
        result = DatabaseLockResult.Acquired;
        return new DatabaseSlot(lockHandle, activation, wait);
    }

    private static bool SignalHolder(string server, string dbName)
    {
        if (!EventWaitHandle.TryOpenExisting(ActivationName(server, dbName), out EventWaitHandle activation))
        {
            return false;
        }
        using (activation)
        {
            return activation.Set();
        }
    }

    /// <summary>
    /// Kernel object names allow no backslash, and server names carry one; the key is hashed,
    /// case-insensitively, so ".\DALNETIX" and ".\dalnetix" name the same database.
    /// </summary>
    private static string Key(string server, string dbName)
    {
        string key = ((server ?? "").Trim() + "|" + (dbName ?? "").Trim()).ToUpperInvariant();
        return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(key)));
    }

    // Machine-wide, so a database opened in another session counts as held too.
    private static string LockName(string server, string dbName) => @"Global\dalnetix.db." + Key(server, dbName);

    // Session-wide: only a holder in this session can be brought to the front.
    private static string ActivationName(string server, string dbName) => @"Local\dalnetix.db.activate." + Key(server, dbName);

    private sealed class DatabaseSlot : IDisposable
    {
        private EventWaitHandle _lock;
        private readonly EventWaitHandle _activation;
        private readonly RegisteredWaitHandle _wait;

        public DatabaseSlot(EventWaitHandle lockHandle, EventWaitHandle activation, RegisteredWaitHandle wait)
        {
            _lock = lockHandle;
            _activation = activation;
            _wait = wait;
        }

        public void Dispose()
        {
            if (_lock == null)
            {
                return;
            }
            // The activation signal goes first, so no start is told the database is open after the
            // lock is gone.
            _wait.Unregister(null);
            _activation.Dispose();
            _lock.Dispose();
            _lock = null;
        }
    }
}
