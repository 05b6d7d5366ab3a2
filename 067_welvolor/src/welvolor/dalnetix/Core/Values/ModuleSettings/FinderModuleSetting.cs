/*
 * Reads filter configuration from the MOBILE_ET_FILTERS group for institutions, persons,
 * organization structure, UPR and CLM persons. Each area pairs a FilterType, parsed from text by
 * ParseFilterType, with a list of keys from GetKeyListValue. The two CR variants reuse the same
 * parsing under different keys and have no key list of their own. Every property is read-only.
 */
using System;
using System.Collections.Generic;

namespace welvolor.dalnetix.Core.Values.ModuleSettings
{
    public class FinderModuleSetting : ModuleSettingVO
    {
        private const string InstitutionFilterTypeKey = "INSTITUTION_FILTERTYPE";
        private const string InstitutionKey = "INSTITUTION";
        private const string PersonFilterTypeKey = "PERSON_FILTERTYPE";
        private const string PersonKey = "PERSON";
        private const string OrganizationStructureFilterTypeKey = "PERSON_ORGSTRUCT_FILTERTYPE";
        private const string OrganizationStructureKey = "PERSON_ORGSTRUCT";
        private const string UprFilterTypeKey = "UPR_FILTERTYPE";
        private const string UprKey = "UPR";
        private const string PersonFilterTypeForCRKey = "PERSON_UPR_FILTERTYPE";
        private const string InstitutionFilterTypeForCRKey = "INSTITUTION_UPR_FILTERTYPE";
        private const string CLMPersonFilterTypeKey = "PERSON_CLM_FILTERTYPE";
        private const string CLMPersonKey = "PERSON_CLM";

        /// <summary>
        /// Default is 0 and the remaining members take 1 through 8 in declaration order. Reordering
        /// or inserting members therefore changes which member a numeric stored value maps to.
        /// </summary>
        public enum FilterType
        {
            Default = 0,
            NoFilter,
            AllowedKeys,
            DeniedKeys,
            Static,
            Dynamic,
            Include,
            Both,
            ShowSelected
        }

        public override string SettingsKey
        {
            get { return "MOBILE_ET_FILTERS"; }
        }

        public FilterType InstitutionFilterType
        {
            get { return ParseFilterType(GetValue(InstitutionFilterTypeKey)); }
        }
        public FilterType InstitutionFilterTypeForCR
        {
            get { return ParseFilterType(GetValue(InstitutionFilterTypeForCRKey)); }
        }

        public IEnumerable<string> InstitutionKeys
        {
            get { return GetKeyListValue(InstitutionKey); }
        }

        public FilterType PersonFilterType
        {
            get { return ParseFilterType(GetValue(PersonFilterTypeKey)); }
        }
        public FilterType PersonFilterTypeForCR
        {
            get { return ParseFilterType(GetValue(PersonFilterTypeForCRKey)); }
        }

        public IEnumerable<string> PersonKeys
        {
            get { return GetKeyListValue(PersonKey); }
        }

        public FilterType OrganizationStructureFilterType
        {
            get { return ParseFilterType(GetValue(OrganizationStructureFilterTypeKey)); }
        }

        public IEnumerable<string> OrganizationStructureKeys
        {
            get { return GetKeyListValue(OrganizationStructureKey); }
        }

        public FilterType UprFilterType
        {
            get { return ParseFilterType(GetValue(UprFilterTypeKey)); }
        }

        public IEnumerable<string> UprKeys
        {
            get { return GetKeyListValue(UprKey); }
        }

        /// <summary>
        /// This Enum.TryParse overload is case-sensitive and accepts either a member name or a
        /// number, so "Static" and "4" both give Static. Null, empty or unknown text falls back to
        /// Default. A number outside the declared members, such as "42", still parses and yields an
        /// undefined FilterType value.
        /// </summary>
        private FilterType ParseFilterType(string filterType)
        {
            FilterType result;
            return Enum.TryParse(filterType, out result) ? result : FilterType.Default;
        }

        public FilterType CLMPersonFilterType
        {
            get { return ParseFilterType(GetValue(CLMPersonFilterTypeKey)); }
        }

        public IEnumerable<string> CLMPerson
        {
            get { return GetKeyListValue(CLMPersonKey); }
        }
    }
}
