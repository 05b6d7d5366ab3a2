/*
 * Declares ScheduleDto on ObjectWithIdDto with an empty public parameterless constructor.
 */
using Dalnetix.Core.Dto;

namespace Dalnetix.Scheduler.Service.Contract.Dto
{
    public class ScheduleDto : ObjectWithIdDto
    {
        public ScheduleDto()
        {
        }
    }
}
