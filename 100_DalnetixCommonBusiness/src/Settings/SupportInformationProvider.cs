/*
 * Builds the support contact information from a module setting. Phone numbers, email addresses and
 * contact hours are parsed from child elements of the setting's XML, while the additional text and
 * the anydesk-url value are read as plain values. Each list parser starts from an empty list and
 * replaces it only when its group element exists, so absent groups give empty lists, not null. A
 * null XML document is handled the same way.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Business.Settings
{
    public class SupportInformationProvider: BaseSettingsProvider<SupportInformationDto>
    {

        public const string PhoneNumbersKey = "phone-numbers";
        public const string EmailAddressesKey = "email-addresses";
        public const string ContactHoursKey = "contact-hours";
        public const string AdditionalTextKey = "additional-text";
        public const string AnyDeskUrlKey = "anydesk-url";

        public override SupportInformationDto ParseSettings(ModuleSetting o)
        {
            SupportInformationDto dto = new SupportInformationDto();
            dto.PhoneNumbers = ParsePhoneNumbers(o.Data);
            dto.Emails = ParseEmails(o.Data);
            dto.ContactHours = ParseContactHours(o.Data);
            dto.AdditionalText = o.GetValue(AdditionalTextKey);
            dto.AnyDeskURl = o.GetValue(AnyDeskUrlKey);

            return dto;
        }

        private IList<string> ParsePhoneNumbers(System.Xml.Linq.XDocument ms)
        {
            IList<string> res = new List<string>();
            // A null document yields the empty list.
            var element = ms?.Root.Element(PhoneNumbersKey);
            if (element != null)
            {
                // Only item children are read, and each must carry a number attribute. The
                // attribute values are kept in document order.
                res = element.Elements("item").Select(x => x?.Attribute("number").Value).ToList();
            }

            return res;
        }
        private IList<string> ParseEmails(System.Xml.Linq.XDocument ms)
        {
            IList<string> res = new List<string>();
            var element = ms?.Root.Element(EmailAddressesKey);
            if (element != null)
            {
                // Same shape as the phone numbers, reading the email attribute of each item.
                res = element.Elements("item").Select(x => x?.Attribute("email").Value).ToList();
            }

            return res;
        }
        
        private IList<SupportContactHoursDto> ParseContactHours(System.Xml.Linq.XDocument ms)
        {
            IList<SupportContactHoursDto> res = new List<SupportContactHoursDto>();
            var element = ms?.Root.Element(ContactHoursKey);
            if (element != null)
            {
                // Only the direct child elements of contact-hours are read, so text and comment
                // nodes there are skipped; an entry missing its day or time attribute is skipped.
                foreach (var descendantNode in element.Elements())
                {
                    // Example: an entry with day="Mo" and time="8-16" becomes Monday with hours
                    // "8-16". An entry with day="Monday" or with an empty time is skipped.
                    var day = descendantNode?.Attribute("day")?.Value;
                    var time = descendantNode?.Attribute("time")?.Value;

                    System.DayOfWeek? dayOfWeek = null;
                    if (day != null)
                    {
                        dayOfWeek = ResolveDayOfWeek(day);
                    }

                    if (dayOfWeek != null && !string.IsNullOrEmpty(time))
                    {
                        SupportContactHoursDto contactHoursDto = new SupportContactHoursDto
                        {
                            Day = (System.DayOfWeek)dayOfWeek,
                            Hours =time
                        };
                        
                        res.Add(contactHoursDto);
                    }

                }
            }

            return res;
        }

        /// <summary>
        /// Only these case-sensitive two-letter abbreviations are recognized; any other text
        /// returns null, so its entry is dropped.
        /// </summary>
        private System.DayOfWeek? ResolveDayOfWeek(string day)
        {
            switch (day)
            {
                case "Mo":
                    return System.DayOfWeek.Monday;
                case "Tu":
                    return System.DayOfWeek.Tuesday;
                case "We":
                    return System.DayOfWeek.Wednesday;
                case "Th":
                    return System.DayOfWeek.Thursday;
                case "Fr":
                    return System.DayOfWeek.Friday;
                case "Sa":
                    return System.DayOfWeek.Saturday;
                case "Su":
                    return System.DayOfWeek.Sunday;
                default:
                    return null;
            }
        }
    }
}
