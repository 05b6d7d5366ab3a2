/*
 * Maps a calendar entry to a HolidayVO, renaming Caption to Name and filling defaults for nullable
 * fields that are unset.
 */
using Welvolor.Dalnetix.AdminTool.VO;
using TelsaVio.Core.Values;
using System;
using Welvolor.Dalnetix.AdminTool.VO.Holidays;

namespace Welvolor.Dalnetix.AdminTool.BLL.Factories
{
    public class HolidayFactory
    {
        public static Welvolor.Dalnetix.AdminTool.VO.Holidays.HolidayVO CreateHolidayVO(CalendarVO holiday)
        {
            if (holiday == null)
                return null;

            HolidayVO vo = new HolidayVO(holiday.Id);
            vo.Name = holiday.Caption;
            // A null Date becomes DateTime.MaxValue, a null IsHoliday becomes true and a null
            // IsVacation becomes false.
            vo.Date = holiday.Date ?? DateTime.MaxValue;
            vo.IsHoliday = holiday.IsHoliday ?? true;
            vo.IsVacation = holiday.IsVacation ?? false;

            return vo;

        }
    }
}
