using System.ComponentModel;

namespace Dalnetix.ExpenseDiary.Service.Contract.ET
{
    /// <summary>
    /// Byte values 0 to 6; Hold is 6, placed after Unknown, so the values are not in workflow
    /// order.
    /// </summary>
    public enum EntryState : byte
    {
        [Description("OK")]
        Ok = 0,
        [Description("MODIFIED")]
        Modified = 1,
        [Description("MOVED")]
        Moved = 2,
        [Description("DELETED")]
        Deleted = 3,
        [Description("ADDED")]
        Added = 4,
        [Description("")]
        Unknown = 5,
        [Description("HOLD")]
        Hold = 6,
        Accepted = 7,
        Archived = 8,
        Exporter = 9,
        New = 10,
        Rejected = 11,
        Reopened = 12
    }
}
