/*
 * Turns a calendar entry into a holiday DTO, carrying its caption over as the name and its date
 * unchanged.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.ActivityCR.Service.Dto.Helper
{
    public static class CalendarExt
    {
        public static HolidayDto CreateHolidayDto(this Calendar obj)
        {
            return new HolidayDto
            {
                Name = obj.Caption,
                Date = obj.Date,
            };
        }
    }
}
