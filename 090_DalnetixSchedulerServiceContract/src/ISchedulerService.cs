using System;
using System.Collections.Generic;
using Dalnetix.Scheduler.Service.Contract.Dto;

namespace Dalnetix.Scheduler.Service.Contract
{
    public interface ISchedulerService
    {
        /// <summary>
        /// Records that the schedule with this identifier has run, along with the given message.
        /// </summary>
        void MarkRun(Guid scheduleId, String message);

        /// <summary>
        /// The schedules of the named scheduler that are due to run now.
        /// </summary>
        IEnumerable<ScheduleDto> GetReady(string schedulerName);
    }
}
