/*
 * Activity status codes with explicit int values from 0 to 4, each tagged with an upper-case
 * Description text; None is 0 and so is the default.
 */
using System.ComponentModel;

namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    public enum ActivityRepStatus : int
    {
        [Description("NONE")]
        None = 0,

        [Description("COMPLETED")]
        Completed = 1,

        [Description("NOTCOMPLETED")]
        NotCompleted = 2,

        [Description("NOTREQUIRED")]
        NotRequired = 3,

        [Description("REQUIRED")]
        Required = 4,
    }
}
