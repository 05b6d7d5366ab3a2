using System.Globalization;
using System.Text;

namespace Welvolor.Dalnetix.AdminTool.Common.Utils
{
    /// <summary>
    /// String conversions for names used as file names.
    /// </summary>
    public static class StringConverterHelper
    {
        /// <summary>
        /// Drops the accents of accented letters ("Škoda" gives "Skoda"); other characters are kept.
        /// Null gives null.
        /// </summary>
        public static string IgnoreCultureCharacters(string text)
        {
            if (text == null)
                return null;
            var sb = new StringBuilder(text.Length);
            foreach (char c in text.Normalize(NormalizationForm.FormD))
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                    sb.Append(c);
            }
            return sb.ToString().Normalize(NormalizationForm.FormC);
        }
    }
}
