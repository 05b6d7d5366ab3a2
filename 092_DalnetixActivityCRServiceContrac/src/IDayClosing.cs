using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;

namespace Dalnetix.ActivityCR.Service.Contract
{
    /// <summary>
    /// One step run when a day is closed; its result reports success or failure for that day.
    /// </summary>
    public interface IDayClosing
    {
        OperationResultDto CloseDay(DaySummaryDto day);
    }
}
