/*
 * Turns a module setting into SearchSettings. A reflection pass fills every writable bool, string,
 * Guid and Guid? property from the value under its hyphenated key, and the list settings are then
 * read from their own elements. An absent value or element falls back to the matching value of
 * DefaultSettings when that is a SearchSettings; otherwise it gets an empty list or null.
 * Malformed stored values make the parse calls throw.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.TerritoryManagement.Contract.Settings;

namespace Dalnetix.TerritoryManagement.Settings
{
    /// <summary>
    /// Reads the search settings (SearchSettings) from the module setting. Each simple property is
    /// stored under its name in lower case with hyphens (SearchByLastVisit as "search-by-last-visit");
    /// a value that is not stored keeps the one of DefaultSettings. The last-visit levels are lists of
    /// elements with category, from, to, last-visit-group and customer-type attributes.
    /// </summary>
    public class SearchSettingsProvider : BaseSearchSettingsProvider
    {
        private const string LastVisitLevelsKey = "last-visit-levels";
        private const string AdvancedLastVisitLevelsKey = "advanced-last-visit-levels";
        private const string InstitutionColorsKey = "institution-colors";
        private const string PersonDisabledByDefaultKey = "person-disabled-by-default";
        private const string InstitutionDisabledByDefaultKey = "institution-disabled-by-default";
        private const string AddToMTAllowedActivityTypesKey = "add-to-mt-allowed-activity-types";

        public override BasicSearchSettings ParseSettings(ModuleSetting ms)
        {
            // Null when DefaultSettings is not a SearchSettings; missing simple values then keep
            // their type defaults in the new object.
            var defaults = DefaultSettings as SearchSettings;
            var settings = new SearchSettings();

            foreach (var property in typeof(SearchSettings).GetProperties().Where(p => p.CanWrite))
            {
                var type = property.PropertyType;
                // Lists and other types are skipped here and read explicitly after the loop.
                if (type != typeof(bool) && type != typeof(string) && type != typeof(Guid) && type != typeof(Guid?))
                {
                    continue;
                }
                var value = ms.GetValue(KeyOf(property.Name));
                if (value == null)
                {
                    if (defaults != null)
                    {
                        property.SetValue(settings, property.GetValue(defaults));
                    }
                    continue;
                }
                // bool.Parse accepts only true or false, in any letter case, and Guid.Parse throws
                // on a malformed id; a parsed Guid also fits a Guid? property.
                property.SetValue(settings, type == typeof(bool) ? bool.Parse(value)
                    : type == typeof(string) ? value
                    : Guid.Parse(value));
            }

            // The stored list wins, then the defaults' list, then an empty list, so these two
            // lists are never null.
            settings.LastVisitLevels = ReadLevels(ms, LastVisitLevelsKey) ?? defaults?.LastVisitLevels ?? new List<LastVisitLevel>();
            settings.AdvancedLastVisitLevels = ReadLevels(ms, AdvancedLastVisitLevelsKey) ?? defaults?.AdvancedLastVisitLevels ?? new List<LastVisitLevel>();
            // Unlike the levels, colours have no empty-list fallback and stay null when neither
            // the setting nor the defaults hold them.
            settings.InstitutionColors = ms.Data.Root.Element(InstitutionColorsKey) == null
                ? defaults?.InstitutionColors
                : ms.GetListOfDictionary(InstitutionColorsKey).Select(d => new InstitutionColor
                {
                    InstitutionType = d.GetValueOrDefault("institution-type"),
                    Color = d.GetValueOrDefault("color")
                }).ToList();
            settings.PersonDisabledByDefault = ReadFlags(ms, PersonDisabledByDefaultKey) ?? defaults?.PersonDisabledByDefault;
            settings.InstitutionDisabledByDefault = ReadFlags(ms, InstitutionDisabledByDefaultKey) ?? defaults?.InstitutionDisabledByDefault;
            settings.AddToMTAllowedActivityTypes = ms.Data.Root.Element(AddToMTAllowedActivityTypesKey) == null
                ? defaults?.AddToMTAllowedActivityTypes ?? new List<string>()
                : ms.GetItemListAttrValue(AddToMTAllowedActivityTypesKey).ToList();
            return settings;
        }

        /// <summary>
        /// Inserts a hyphen before a capital that follows a lower-case letter or digit, and before
        /// the last capital of an acronym when lower case follows; AddToMTAllowedActivityTypes
        /// gives add-to-mt-allowed-activity-types.
        /// </summary>
        private static string KeyOf(string propertyName) =>
            Regex.Replace(propertyName, "(?<=[a-z0-9])([A-Z])|(?<=[A-Z])([A-Z][a-z])", "-$1$2").ToLowerInvariant();

        private static List<LastVisitLevel> ReadLevels(ModuleSetting ms, string key)
        {
            // Returns null rather than an empty list when the element is absent, so the caller can
            // fall back to the defaults.
            if (ms.Data.Root.Element(key) == null)
            {
                return null;
            }
            // category is required, and a missing one throws; from and to are optional, and both
            // are parsed with the invariant culture.
            return ms.GetListOfDictionary(key).Select(d => new LastVisitLevel
            {
                Category = byte.Parse(d["category"], CultureInfo.InvariantCulture),
                From = d.TryGetValue("from", out var from) ? int.Parse(from, CultureInfo.InvariantCulture) : null,
                To = d.TryGetValue("to", out var to) ? int.Parse(to, CultureInfo.InvariantCulture) : null,
                LastVisitGroup = d.GetValueOrDefault("last-visit-group"),
                CustomerType = d.GetValueOrDefault("customer-type")
            }).ToList();
        }

        /// <summary>
        /// Org unit id (an empty Guid for everyone) with its flag.
        /// </summary>
        private static List<KeyValuePair<Guid, bool>> ReadFlags(ModuleSetting ms, string key)
        {
            if (ms.Data.Root.Element(key) == null)
            {
                return null;
            }
            // A pair with no value counts as false; a key that is not a Guid throws.
            return ms.GetKeyValuePairValue(key)
                .Select(kv => new KeyValuePair<Guid, bool>(Guid.Parse(kv.Key), kv.Value != null && bool.Parse(kv.Value)))
                .ToList();
        }
    }
}
