/*
 * Byte flags for sync task kinds; values combine with bitwise OR, and All sets every bit of the
 * byte.
 */
using System;

namespace dalnetix.Client.Presentation.Synchronization.Tasks;

[Flags]
public enum TaskType : byte
{
    None = 0,

    VersionCheck = 2,

    DataSync = 4,

    Maintainance = 8,

    DataCheck = 16,

    Cleanup = 32,

    All = 255
}
