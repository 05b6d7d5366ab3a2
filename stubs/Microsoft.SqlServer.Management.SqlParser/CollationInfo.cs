// Stand-in for SqlParser's Microsoft.SqlServer.Management.SqlParser.Metadata.CollationInfo (not
// served). It reads a SQL Server collation name the way SQL Server defines it - designator, then
// _CI/_CS, _AI/_AS, _KS, _WS, _BIN/_BIN2 - and compares strings through the culture of the
// designator with those options. Callers read the options and the CompareInfo back from the
// private fields by type, so each is held in exactly one field.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Microsoft.SqlServer.Management.SqlParser.Metadata
{
    public class CollationInfo
    {
        /// <summary>Collation designators (the part before the flags) and the culture of each.</summary>
        private static readonly Dictionary<string, string> Cultures = new(StringComparer.OrdinalIgnoreCase)
        {
            ["Latin1_General"] = "en-US", ["SQL_Latin1_General"] = "en-US",
            ["Czech"] = "cs-CZ", ["SQL_Czech"] = "cs-CZ",
            ["Slovak"] = "sk-SK", ["SQL_Slovak"] = "sk-SK",
            ["Polish"] = "pl-PL", ["SQL_Polish"] = "pl-PL",
            ["Hungarian"] = "hu-HU", ["SQL_Hungarian"] = "hu-HU",
            ["Croatian"] = "hr-HR", ["SQL_Croatian"] = "hr-HR",
            ["Slovenian"] = "sl-SI", ["SQL_Slovenian"] = "sl-SI",
            ["Romanian"] = "ro-RO", ["SQL_Romanian"] = "ro-RO",
            ["Serbian_Latin_100"] = "sr-Latn-RS", ["Serbian_Cyrillic_100"] = "sr-Cyrl-RS",
            ["Bosnian_Latin_100"] = "bs-Latn-BA",
            ["Albanian"] = "sq-AL", ["SQL_AltDiction"] = "en-US",
            ["German_PhoneBook"] = "de-DE_phoneb",
            ["Cyrillic_General"] = "ru-RU", ["Ukrainian"] = "uk-UA", ["Macedonian_FYROM_90"] = "mk-MK",
            ["Bulgarian"] = "bg-BG",
            ["Greek"] = "el-GR", ["Turkish"] = "tr-TR", ["Hebrew"] = "he-IL", ["Arabic"] = "ar-SA",
            ["Estonian"] = "et-EE", ["Latvian"] = "lv-LV", ["Lithuanian"] = "lt-LT",
            ["Finnish_Swedish"] = "fi-FI", ["Danish_Norwegian"] = "da-DK", ["Icelandic"] = "is-IS",
            ["French"] = "fr-FR", ["Modern_Spanish"] = "es-ES", ["Traditional_Spanish"] = "es-ES_tradnl",
            ["Mexican_Trad_Spanish"] = "es-MX", ["Japanese"] = "ja-JP", ["Korean_Wansung"] = "ko-KR",
            ["Chinese_PRC"] = "zh-CN", ["Chinese_Taiwan_Stroke"] = "zh-TW", ["Thai"] = "th-TH",
            ["Vietnamese"] = "vi-VN", ["Hindi"] = "hi-IN",
        };

        /// <summary>A flag, a version (90, 100, 140) or a SQL code page (CP1, CP1250) ends the designator.</summary>
        private static readonly Regex FlagPart = new(@"^(CI|CS|AI|AS|KS|WS|VSS|SC|UTF8|BIN2?|Pref|\d+|CP\d+)$", RegexOptions.IgnoreCase);

        private readonly CompareInfo _compareInfo;
        private readonly CompareOptions _compareOptions;
        private readonly StringComparer _comparer;

        private CollationInfo(CompareInfo compareInfo, CompareOptions compareOptions)
        {
            _compareInfo = compareInfo;
            _compareOptions = compareOptions;
            _comparer = compareOptions == CompareOptions.Ordinal
                ? StringComparer.Ordinal
                : compareInfo.GetStringComparer(compareOptions);
        }

        public IComparer<string> Comparer => _comparer;

        public IEqualityComparer<string> EqualityComparer => _comparer;

        /// <summary>
        /// The collation of that name, for example "Czech_CI_AS" or "SQL_Latin1_General_CP1_CI_AS".
        /// A name whose designator is not known throws.
        /// </summary>
        public static CollationInfo GetCollationInfo(string collationName)
        {
            var parts = (collationName ?? "").Split('_');
            int designatorEnd = 0;
            while (designatorEnd < parts.Length && !(designatorEnd > 0 && FlagPart.IsMatch(parts[designatorEnd])))
                designatorEnd++;
            // Some designators carry their version, e.g. Serbian_Latin_100.
            string designator = string.Join("_", parts, 0, designatorEnd);
            if (!Cultures.TryGetValue(designator, out var culture) && designatorEnd < parts.Length)
                Cultures.TryGetValue(designator + "_" + parts[designatorEnd], out culture);
            if (culture == null)
                throw new ArgumentException($"Unknown collation '{collationName}'.", nameof(collationName));

            var flags = new HashSet<string>(parts[designatorEnd..], StringComparer.OrdinalIgnoreCase);
            CompareOptions options;
            if (flags.Contains("BIN") || flags.Contains("BIN2"))
            {
                options = CompareOptions.Ordinal;
            }
            else
            {
                options = CompareOptions.None;
                if (flags.Contains("CI")) options |= CompareOptions.IgnoreCase;
                if (flags.Contains("AI")) options |= CompareOptions.IgnoreNonSpace;
                // Kana type and width are ignored unless the name asks for them (_KS, _WS).
                if (!flags.Contains("KS")) options |= CompareOptions.IgnoreKanaType;
                if (!flags.Contains("WS")) options |= CompareOptions.IgnoreWidth;
            }

            return new CollationInfo(CultureInfo.GetCultureInfo(culture).CompareInfo, options);
        }
    }
}
