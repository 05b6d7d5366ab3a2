/*
 * Builds an ordered weekly grid of contact-hour slots for display. Starting at the calendar's
 * first working day, it walks five days, or seven when the settings ask for all days, and emits
 * two slots per day (order 1 and 2). Each slot is the matching input entry or, if none exists, a
 * new empty entry, and each gets its localized day name. CalendarService must be set before
 * FormatContactHours is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Security.Service.Contract;
using Spring.Transaction.Interceptor;
using WebClient.Mobile.Common;
using WebClient.Mobile.Models;

namespace WebClient.Mobile.Helper
{
    public class ContactHourHelper
    {


        public Dalnetix.ActivityCR.Service.Contract.ICalendarService CalendarService { get; set; }

        /// <summary>Formats the contact hours and fills in the missing hours</summary>
        /// <param name="ch">The ch.</param>
        /// <returns></returns>
        public IList<Dalnetix.Common.Service.Contract.Dto.ContactHoursDto> FormatContactHours(IList<Dalnetix.Common.Service.Contract.Dto.ContactHoursDto> ch)
        {
            // A null first working day falls back to Monday.
            var first = CalendarService.FirstWorkingDay() ?? DayOfWeek.Monday;
            var showAllDays = CalendarService.Settings.ShowAllDaysInContactHours;
            IList<Dalnetix.Common.Service.Contract.Dto.ContactHoursDto> result =
                new List<Dalnetix.Common.Service.Contract.Dto.ContactHoursDto>();
            var from = (int)first;
            // Example: first = Monday (1) and showAllDays false gives from 1 and to 6, so i runs
            // 1..5, Monday to Friday; first = Saturday (6) with all days gives i 6..12.
            var to = ((int)first) + (showAllDays ? 7 : 5);
            for (int i = from; i < to; i++)
            {
                // Wraps past Saturday to Sunday (0), keeping DayOfWeek numbering; in the Saturday
                // example fDay runs 6, 0, 1, ... 5.
                var fDay = i % 7;
                // Only orders 1 and 2 are emitted, so input entries with other orders, or for days
                // outside the range, are left out of the result.
                for (int j = 1; j < 3; j++)
                {
                    // If the input holds duplicates for a day and order, only the first is used.
                    Dalnetix.Common.Service.Contract.Dto.ContactHoursDto chItem = ch.FirstOrDefault(x => x.Day == fDay && x.Order == j);
                    if (chItem == null)
                    {
                        chItem = new Dalnetix.Common.Service.Contract.Dto.ContactHoursDto();
                        chItem.Day = fDay;
                        chItem.Order = j;
                        chItem.DateName = GetDayName(chItem.Day);
                        result.Add(chItem);
                    }
                    else
                    {
                        // The input entry itself is modified and returned, not a copy.
                        chItem.DateName = GetDayName(chItem.Day);
                        result.Add(chItem);
                    }
                }
            }
            return result;
        }

        /// <summary>Gets the name of the day.</summary>
        /// <param name="d">The d.</param>
        /// <returns></returns>
        private static string GetDayName(int d)
        {
            // Follows DayOfWeek numbering (0 = Sunday); any other value yields the fixed English
            // text.
            switch (d)
            {
                case 0:
                    return Texts.pgpd_sunday;
                case 1:
                    return Texts.pgpd_monday;
                case 2:
                    return Texts.pgpd_tuesday;
                case 3:
                    return Texts.pgpd_wednesday;
                case 4:
                    return Texts.pgpd_thursday;
                case 5:
                    return Texts.pgpd_friday;
                case 6:
                    return Texts.pgpd_saturday;
                default:
                    return "Unknown Day";
            }
        }


    }
}
