/*
 * Calendar options: non-working weekdays, whether contact hours show all days, and activity keys
 * listed for full days off.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Service.Contract.Settings
{
    public class CalendarSettings
    {
        public List<DayOfWeek> NotWorkingDays { get; set; }
        public bool ShowAllDaysInContactHours { get; set; }
        public IList<string> ActivityFullDayOff { get; set; }
    }
}
