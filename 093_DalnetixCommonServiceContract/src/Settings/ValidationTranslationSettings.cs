/*
 * Looks up translated validation texts by language and then key. The one-argument form falls back
 * to English when the current UI language has no entry.
 */
using System.Collections.Generic;

namespace Dalnetix.Common.Service.Contract.Settings
{
    public class ValidationTranslationSettings
    {
        private readonly Dictionary<string, Dictionary<string, string>> translations;

        public ValidationTranslationSettings(Dictionary<string, Dictionary<string, string>> translations)
        {
            this.translations = translations;
        }

        public string GetString(string key, string lang)
        {
            if (key == null)
            {
                return null;
            }
            // Null results stand for a missing key, language or entry. A null lang throws here,
            // because Dictionary rejects null keys.
            if (!translations.ContainsKey(lang))
            {
                return null;
            }
            if (!translations[lang].ContainsKey(key))
            {
                return null;
            }

            return translations[lang][key];
        }

        public string GetString(string key)
        {
            // Example: a Czech UI culture gives "cs". If that lookup yields null, the "en" table
            // is tried, and null is returned if both miss.
            var lang = System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
            return GetString(key, lang) ?? GetString(key, "en");
        }
    }
}
