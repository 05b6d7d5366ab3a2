/*
 * Turns the XML in a ModuleSetting into CalendarSettings: non-working weekdays and full-day-off
 * activity keys come from child elements of the document root, each holding key elements whose
 * text is read, and ShowAllDaysInContactHours comes from the setting's boolean value. The root
 * must exist, as both parsers read ms.Root directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Settings;
using System.Xml.Linq;

namespace Dalnetix.Common.Business.Settings
{
    public class CalendarSettingsProvider : BaseSettingsProvider<CalendarSettings>
    {
        public const string NotWorkingDaysInWeekKey = "not-working-days-in-week";
        public const string ActivityDaysOffKey = "activity-full-day-off";
        public const string ShowAllDaysInContactHoursKey = "show-all-days-in-contact-hours";

        public override CalendarSettings ParseSettings(ModuleSetting ms)
        {
            return new CalendarSettings()
                       {
                           NotWorkingDays = ParseNotWorkingDays(ms.Data,ms),
                           ShowAllDaysInContactHours = ms.GetBoolValue(ShowAllDaysInContactHoursKey),
                           ActivityFullDayOff = ParseDaysOffOrDefault(ms.Data,ms)
        };
        }

        /// <summary>
        /// A missing element falls back to DefaultSettings.ActivityFullDayOff, but an element
        /// present with no key children gives an empty list, not the default.
        /// </summary>
        private IList<string> ParseDaysOffOrDefault(XDocument ms,ModuleSetting tms)
        {
            IList<string> daysOff = new List<string>();
            var el = ms.Root.Element(ActivityDaysOffKey);
            if (el != null)
            {
                var dayList = el.Elements("key").ToList();

                if (el != null)
                {
                    foreach (var d in dayList)
                    {
                        daysOff.Add(d.Value);
                    }
                }
            }
            else
            {
                daysOff = DefaultSettings.ActivityFullDayOff;
            }

            return daysOff;

        }
        /// <summary>
        /// Unlike the days-off list there is no default: a missing element gives an empty list.
        /// </summary>
        private List<DayOfWeek> ParseNotWorkingDays(XDocument ms,ModuleSetting tms)
        {
            List<DayOfWeek> notworkings = new List<DayOfWeek>();
            var el = ms.Root.Element(NotWorkingDaysInWeekKey);
            var dayList = el?.Elements("key").ToList();

            if (el != null)
            {
                foreach (var d in dayList)
                {
                    // Names must match DayOfWeek names exactly, so "sunday" or "Sun" is skipped
                    // without error, and a repeated name is added twice.
                    switch (d.Value)
                    {
                        case "Sunday": notworkings.Add(DayOfWeek.Sunday); break;
                        case "Monday": notworkings.Add(DayOfWeek.Monday); break;
                        case "Tuesday": notworkings.Add(DayOfWeek.Tuesday); break;
                        case "Wednesday": notworkings.Add(DayOfWeek.Wednesday); break;
                        case "Thursday": notworkings.Add(DayOfWeek.Thursday); break;
                        case "Friday": notworkings.Add(DayOfWeek.Friday); break;
                        case "Saturday": notworkings.Add(DayOfWeek.Saturday); break;
                    }
                }
            }

            return notworkings;
        }
    }
}
