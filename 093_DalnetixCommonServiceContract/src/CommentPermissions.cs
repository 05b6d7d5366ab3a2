/*
 * Combinable comment rights; each is a distinct bit, so Read | Comment equals 3.
 */
using System;

namespace Dalnetix.Common.Service.Contract
{
    [Flags]
    public enum CommentPermissions
    {
        None = 0,
        Read = 1,
        Comment = 2,
        Resolve = 4,
        EditOwn = 8,
        DeleteOwn = 16,
        DeleteAny = 32,
        Dispose = 64,
        EditAny = 128
    }
}
