/*
 * Bit flags for a pharmacy's state, held in a single byte.
 */
using System;

namespace Welvolor.PharmInfoSk.Model
{
    [Flags]
    public enum PharmacyFlags : byte
    {
        None = 0,
        DiscardedProfile = 0x01,
        All = 0xFF
    }
}
