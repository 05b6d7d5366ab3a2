/*
 * Helpers for SMS actions: pick a phone number from a form, and add a prefix to numbers written
 * with a single leading zero.
 */
using PRIVONOR.Eforms.Contract.Dto;
using System.Linq;

namespace PRIVONOR.Eforms.Statemachine
{
    public class SmsHelper
    {
        public static string FormatPhoneNumber(string to)
        {
            var toM = to;

            // Example: "0601234567" becomes "+420601234567"; "00..." values, empty values and null
            // are returned unchanged.
            if (!string.IsNullOrEmpty(to) && to[0] == '0' && to[1] != '0')
            {
                toM = "+42" + to;
            }

            return toM;
        }

        public static string GetPhoneNumber(FormDto dto, IFormValueProcessor formValueProcessor)
        {
            // The first translated TELEFON value wins; without one, the person's work phone is
            // used.
            var field = formValueProcessor.Translate(dto, "TELEFON").FirstOrDefault();

            if (field == null)
            {
                return dto.Person.Address.PhoneWork1;
            }

            return field.Value;
        }
    }
}
