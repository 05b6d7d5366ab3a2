/*
 * Stored as a byte; Manual is 0, so new items default to Manual.
 */
namespace Dalnetix.DirectSales.Contract.Dto
{
    public enum EntryTypes
        : byte
    {
        Manual = 0,
        Scanned = 1,
        Duplicated = 2
    }
}
