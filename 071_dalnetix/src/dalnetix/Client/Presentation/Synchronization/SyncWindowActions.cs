/*
 * Byte-backed window actions in which None is explicitly zero and the later members count upward
 * from one.
 */
namespace dalnetix.Client.Presentation.Synchronization;

public enum SyncWindowActions : byte
{
    None = 0,

    IsClosing,

    RunFullSync,

    UpdateOnly,

    SyncOnExit,

    Maintenance,

    IsStarting
}
