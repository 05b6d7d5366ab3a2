/*
 * States of a whole diary as byte values, each with a Description text. The explicit numbers fix
 * each member's value regardless of declaration order.
 */
using System.ComponentModel;

namespace Dalnetix.ExpenseDiary.Service.Contract.ET
{
    public enum DiaryStatus : byte
    {
        [Description("COMPLETED")]
        Completed = 0,
        [Description("REVIEWED")]
        Reviewed = 1,
        [Description("OPEN")]
        Open = 2,
        [Description("")]
        Undefined = 3,
        [Description("REOPENED")]
        Reopened = 4,
        [Description("REJECTED")]
        Rejected = 5,
        [Description("CLOSED")]
        Closed = 6,
    }
}
