using System;

namespace Dalnetix.Scheduler.Service.Contract
{
    public interface ISchedulerService
    {
        /// <summary>
        /// Records that the schedule with this identifier has run, along with the given message.
        /// </summary>
        void MarkRun(Guid scheduleId, String message);
    }
}
