using System.Numerics;

namespace dalnetix.Validation;

/// <summary>
/// IBAN of Czech bank accounts.
/// </summary>
public static class IBAN
{
    /// <summary>
    /// Builds "CZkk" + bank code (4 digits) + prefix (6) + number (10) from an account written as
    /// "prefix-number" or "number" and a bank code; spaces are ignored. Anything that is not digits
    /// or does not fit gives null.
    /// </summary>
    public static string ConvertCzechBankAccountToIban(string account, string bankCode)
    {
        if (string.IsNullOrWhiteSpace(account) || string.IsNullOrWhiteSpace(bankCode))
        {
            return null;
        }

        account = account.Replace(" ", "");
        bankCode = bankCode.Replace(" ", "");
        var parts = account.Split('-');
        var prefix = parts.Length == 2 ? parts[0] : "";
        var number = parts[parts.Length - 1];

        if (parts.Length > 2 || prefix.Length > 6 || number.Length == 0 || number.Length > 10 || bankCode.Length != 4
            || !(prefix + number + bankCode).All(char.IsAsciiDigit))
        {
            return null;
        }

        var bban = bankCode + prefix.PadLeft(6, '0') + number.PadLeft(10, '0');
        // ISO 13616: the country code "CZ" becomes 1235 and is moved behind the BBAN with "00"
        // in place of the check digits; the check digits are 98 minus the remainder by 97.
        var check = 98 - (int)(BigInteger.Parse(bban + "123500") % 97);
        return "CZ" + check.ToString("00") + bban;
    }
}
