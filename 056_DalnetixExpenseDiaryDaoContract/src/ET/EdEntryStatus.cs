/*
 * Entry state enum with explicit values 0 to 6, each tagged with a Description code. Converting a
 * member to int yields these numbers, not the code strings.
 */
using System.ComponentModel;

namespace Dalnetix.ExpenseDiary.Dao.Contract.ET
{
    public enum EdEntryStatus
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
        Hold = 6
        
    }
}
