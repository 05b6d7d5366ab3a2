/*
 * Byte enum of time ranges for an activity, each member tagged with a one-letter Description code.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    [SuppressMessage("Style", "IDE1006:Nevezési stílussértés", Justification = "<Pending>")]
    public enum ActivityTimeRange : byte
    {
        /// <summary>
        /// No member has an explicit value, so Custom is 0 and the default, then Morning is 1,
        /// Afternoon 2 and Day 3.
        /// </summary>
        [Description("C")]
        Custom,
        [Description("M")]
        Morning,
        [Description("A")]
        Afternoon,
        [Description("D")]
        Day
    }
}
