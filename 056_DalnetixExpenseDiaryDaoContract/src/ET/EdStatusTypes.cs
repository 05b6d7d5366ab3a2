/*
 * Byte-backed diary status. Completed is 0 and the other members take 1 to 4 by position, so
 * reordering members renumbers them.
 */
using System.ComponentModel;

namespace Dalnetix.ExpenseDiary.Dao.Contract.ET
{
    public enum EdStatusTypes : byte
    {
        [Description("COMPLETED")]
        Completed = 0,
        [Description("REVIEWED")]
        Reviewed,
        [Description("OPEN")]
        Open,
        [Description("UNKNOWN|")]
        Undefined,
        [Description("REOPENED")]
        Reopened
    }
}
