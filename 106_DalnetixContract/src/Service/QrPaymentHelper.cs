/*
 * Builds a Short Payment Descriptor string ("SPD*1.0") for a QR payment. It carries the account,
 * amount and currency, an optional message stripped of diacritics and cut to 60 characters, and an
 * optional variable symbol.
 */
using System.Globalization;
using Dalnetix.Core;

namespace Dalnetix.Contract.Service
{
    public static class QrPaymentHelper
    {
        public static string GenerateQrMessage(string iban,
            decimal amount,
            string currency,
            string? message = null,
            string? vs = null)
        {
            // The "0.##" format keeps at most two decimals and drops trailing zeros, so 10.00
            // becomes "10" and 1234.50 becomes "1234.5".
            var amountStr = amount.ToString("0.##", CultureInfo.InvariantCulture);
            var data = $"SPD*1.0*ACC:{iban}*AM:{amountStr}*CC:{currency}";

            if (!string.IsNullOrWhiteSpace(message))
            {
                message = StringHelper.RemoveDiacritics(message);
                // The 60-character cut is applied after diacritics are removed.
                if (message.Length > 60)
                    message = message.Substring(0, 60);
                data += $"*MSG:{message}";
            }

            if (!string.IsNullOrWhiteSpace(vs))
                data += $"*X-VS:{vs}";

            return data;
        }
    }
}
