/*
 * Looks up translated strings in the table's Data by matching each row's Language against the
 * two-letter code of a culture and its Key. Rows are identified by the two joined, and unmatched
 * lookups in GetResource fall back to English, then a default or the key.
 */
using Dalnetix.EnumerationTables;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace Dalnetix.Resources.ET
{
    public class Translations : AbstractEnumerationTable<Translations, TranslationDto>
    {
        protected override string GetLookupId(TranslationDto member)
        {
            return GetMemberKey(member);
        }

        protected override string GetMemberKey(TranslationDto member)
        {
            // Plain concatenation with no separator, so Language "en" with Key "Xa" and Language
            // "enX" with Key "a" give the same id.
            return member.Language + member.Key;
        }

        public override TranslationDto Lookup(TranslationDto member)
        {
            return Data.FirstOrDefault(t => GetLookupId(t) == GetLookupId(member));
        }

        public override TranslationDto FindByKey(string key)
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // Only the two-letter code is compared, so cs-CZ and cs-SK find the same rows; null
            // when nothing matches.
            var result = Data.FirstOrDefault(t => (t.Language == culture.TwoLetterISOLanguageName
                                                   && t.Key == key));
            return result;
        }

        /// <param name="culture">if null then current thread's culture is used.</param>
        public string GetResource(string key, string defaultValue = null, CultureInfo culture = null)
        {
            if (culture == null)
            {
                culture = Thread.CurrentThread.CurrentCulture;
            }
            var result = Data.FirstOrDefault(t => (t.Language == culture.TwoLetterISOLanguageName
                                                       && t.Key == key));
            // English is tried only when no default was passed, so a caller's default wins over
            // English text.
            if (result == null && defaultValue == null)
            {
                result = Data.FirstOrDefault(t => (t.Language == "en"
                                                && t.Key == key));
            }

            if (result == null)
            {
                // With no match and no default, e.g. key "Save", the key "Save" itself is
                // returned.
                return (defaultValue ?? key);
            }
            return result.Value;
        }

        public static string GetLocalizedCountryName(string CountryIdNo1, string DefaultCountryName)
        {
            // Key "CZ" looks up "RegionInfo_CZ"; a default is always passed here, so English is
            // never tried.
            return ET.GetResource("RegionInfo_" + CountryIdNo1, DefaultCountryName);
        }
    }
}
