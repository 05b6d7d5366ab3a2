/*
 * Support contact data: phone numbers, emails, free text, a URL and contact hours. Each
 * SupportContactHoursDto pairs a DayOfWeek with an hours string.
 */
using System.Collections.Generic;
using System;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class SupportInformationDto
    {
        public IList<string> PhoneNumbers { get; set; }
        public IList<string> Emails { get; set; }
        public IList<SupportContactHoursDto> ContactHours { get; set; }
        public string AdditionalText { get; set; }
        public string AnyDeskURl { get; set; }
    }

    public class SupportContactHoursDto
    {
        public DayOfWeek Day { get; set; }
        public string Hours { get; set; }
    }
}
