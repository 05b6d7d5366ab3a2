/*
 * Supplier capability bits that can be combined in one byte; All sets every bit, including the
 * unnamed ones.
 */
using System;

namespace Welvolor.PharmInfoSk.Model
{
    [Flags]
    public enum SupplierFlags : byte
    {
        None = 0,
        OnlineOrderingTemporarilyDown = 1,
        OnlineOrderingSupport = 2,
        EmailOrdering = 4,
        RabatItems = 8,
        All = 0xFF
    }
}
