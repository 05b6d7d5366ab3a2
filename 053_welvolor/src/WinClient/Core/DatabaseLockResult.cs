namespace WinClient.Core;

/// <summary>
/// How <see cref="SingleInstanceChecker.AcquireForDatabase"/> ended.
/// </summary>
public enum DatabaseLockResult
{
    /// <summary>This process now holds the database.</summary>
    Acquired,

    /// <summary>
    /// Another instance of the client in this session has the database open; it was asked to bring
    /// its main window to the front.
    /// </summary>
    AlreadyOpen,

    /// <summary>
    /// The database is held by a process that cannot be reached from here (another session or user).
    /// </summary>
    DatabaseInUse,
}
