/*
 * Turns a module's XML setting document into a FormConfigDto. ParseSettings starts from
 * FormConfigDto.CreateDefault and reads flat values through the ModuleSetting getters. It then
 * walks ms.Data for the nested parts: the root type-settings element gives the default UI flags
 * and default actions, and each types/type element gives a FormTemplateItemDto with its own flags,
 * actions and translations. The state-color and manager-view-filter elements give lookup lists.
 * The helpers only read the XML and share no state beyond the key constants, and a required
 * attribute or element that is missing, or a malformed value, comes out as an exception from the
 * XML or parse calls.
 */
using PRIVONOR.Eforms.Contract.Dto;
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Domain;
using Dalnetix.Contract;
using Dalnetix.Core.Dto;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System;

namespace PRIVONOR.Eforms.Settings
{
    public class EformSettingsProvider : BaseSettingsProvider<FormConfigDto>
    {
        /// <summary>
        /// The public keys name elements read either directly under the settings root or inside a
        /// type-settings element; each show-* key maps to one UiSettingsDto flag read in
        /// ParseUiSettings.
        /// </summary>
        public const string NumberingStrategyKey = "numbering-strategy";
        public const string TypeSettingsKey = "type-settings";
        public const string TypesKey = "types";
        public const string TypeKey = "type";
        public const string DefaultFirstActionKey = "default-first-action";
        public const string DefaultNewActionKey = "default-new-action";

        public const string ShowProviderKey = "show-provider";
        public const string ShowDateOfBirthKey = "show-date-of-birth";
        public const string ShowStreetKey = "show-street";
        public const string ShowCityKey = "show-city";
        public const string ShowPscKey = "show-psc";
        public const string ShowNationalityKey = "show-nationality";
        public const string ShowAccountNoKey = "show-accountno";
        public const string ShowIBANKey = "show-iban";
        public const string ShowPurposeKey = "show-purpose";
        public const string ShowScopeKey = "show-scope";
        public const string ShowDateFromKey = "show-datefrom";
        public const string ShowDateToKey = "show-dateto";
        public const string ShowBankNameKey = "show-bankname";
        public const string ShowIndustryKey = "show-industry";
        public const string ShowPositionKey = "show-position";
        public const string ShowContractNameKey = "show-contractname";
        public const string ShowContractFormKey = "show-contractform";
        public const string ShowPriceKey = "show-price";
        public const string ShowPriceWordsKey = "show-pricewords";
        public const string ShowHandoverDateKey = "show-handoverdate";
        public const string ShowSignDateKey = "show-signdate";
        public const string ShowAddressKey = "show-address";
        public const string ShowContractNumberKey = "show-contractnumber";

        /// <summary>
        /// The two key-list elements hold key children read by ParseKeysList and become empty lists
        /// when absent; the mandatory flag is a boolean that defaults to false.
        /// </summary>
        public const string ParentContractTypeKeysKey = "parent-contract-type-keys";
        public const string ParentContractAllowedStateKeysKey = "parent-contract-allowed-state-keys";
        public const string ParentContractMandatoryKey = "parent-contract-mandatory";

        public const string TranslationsKey = "translations";
        public const string TranslationKey = "translation";
        public const string StateColorsKey = "state-color";

        /// <summary>
        /// These are read as flat values in ParseSettings; the contract-state value is read as a
        /// Guid.
        /// </summary>
        public const string MigrationDfItemKey = "migration-dfitem-key";
        public const string MigrationDfValueKey = "migration-dfvalue";
        public const string MigrationContractTemplateKey = "migration-contract-template-key";
        public const string MigrationContractStateKey = "migration-contract-state";

        /// <summary>
        /// These private keys are matched the same way as the public show-* keys, and each of them
        /// defaults to false when its element is absent.
        /// </summary>
        private readonly string ShowAmountsSectionKey = "show-amounts";
        private readonly string ShowPersonalCCInAmountsSectionKey = "show-personal-cc";
        private readonly string ShowProductCCInAmountsSectionKey = "show-product-cc";
        private readonly string ShowBrandCCInAmountsSectionKey = "show-brand-cc";


        private readonly string PersonFromDatabaseQueryKey = "person-from-database-display-name-query";
        private readonly string InstitutionFromDatabaseQueryKey = "institution-from-database-display-name-query";
        private readonly string ManagerFilterViewKey = "manager-view-filter";
        /// <summary>
        /// This name is compared case-insensitively with every descendant element under
        /// manager-view-filter, so an element called type at any depth counts as a filter.
        /// </summary>
        private readonly string ManagerFilterViewTypeKey = "type";
        private readonly string ReadSubordinatesFromDataOwnersKey = "read-subordinates-from-dataowners";
        private readonly string UseDataOwnerStrategyKey = "use-data-owner-strategy";

        /// <summary>
        /// show-supplier defaults to true when absent; default-supplier, when present, must hold a
        /// Guid string.
        /// </summary>
        private readonly string ShowSupplierKey = "show-supplier";
        private readonly string DefaultSupplierKey = "default-supplier";

        /// <summary>
        /// Defaults to true when its element is absent.
        /// </summary>
        private readonly string UserCanCreateKey = "user-can-create";

        private readonly string PrintNumberDecimalDigitsKey = "print-number-decimal-digits";
        private readonly string SignatureUPProfileIdKey = "signature-up-profile-id";

        public override FormConfigDto ParseSettings(ModuleSetting ms)
        {
            // Starting from CreateDefault means that any property this method never assigns keeps
            // the value chosen there.
            FormConfigDto settings = FormConfigDto.CreateDefault();
            settings.NumberingStrategy = ms.GetValue(NumberingStrategyKey, "DocNumberingStrategy");
            // ParseUiSettings uses its element directly, so the root is expected to contain a
            // type-settings element; ParseType reuses the same method for per-type settings.
            settings.DefaultSettings = ParseUiSettings(ms.Data.Root.Element(TypeSettingsKey), ms);
            // These overloads take the whole document and look under the root type-settings
            // element, giving null when that element or the action element is missing.
            settings.DefaultFirstAction = ParseDefaultFirstAction(ms.Data, ms);
            settings.DefaultNewAction = ParseDefaultNewAction(ms.Data, ms);
            settings.Types = ParseTypes(ms.Data, ms);
            settings.MigrationDfItemKey = ms.GetValue(MigrationDfItemKey);
            settings.MigrationDfValue = ms.GetValue(MigrationDfValueKey);
            settings.MigrationContractTemplateKey = ms.GetValue(MigrationContractTemplateKey);
            settings.MigrationContractStateId = ms.GetGuidValue(MigrationContractStateKey);
            // Every descendant element of state-color, at any depth and in document order, becomes
            // one pair. Its key attribute must be a Guid string, and a missing value attribute
            // gives a null colour; for example, an s element with key {guid} and value #f00 gives
            // ({guid}, "#f00").
            var xmlElement = ms.Data.Root.Element(StateColorsKey);
            if (xmlElement == null)
            {
                settings.StateColorDictionary = new List<KeyValuePair<Guid, string>>();
            }
            else
            {
                settings.StateColorDictionary = xmlElement.DescendantNodes()
                .Where(n => n is XElement)
                .Cast<XElement>()
                .Select(keyEl => new KeyValuePair<Guid, string>(
                    new Guid(keyEl.Attribute("key").Value),
                    keyEl.Attribute("value") == null ? null : keyEl.Attribute("value").Value))
                .ToList();
            }
            settings.PersonFromDatabaseQuery = ms.GetValue(PersonFromDatabaseQueryKey);
            settings.InstitutionFromDatabaseQuery = ms.GetValue(InstitutionFromDatabaseQueryKey);

            settings.ManagerFilters = ParseManagerFilters(ms.Data, ms);
            settings.ReadSubordinatesFromDataOwners = ms.GetBoolValue(ReadSubordinatesFromDataOwnersKey);
            settings.UseDataOwnerStrategy = ms.GetBoolValue(UseDataOwnerStrategyKey,false);
            // A result of -1 is mapped to null; any other integer, including 0, is stored as it
            // is.
            int printNumberDecimalDigits = ms.GetIntValue(PrintNumberDecimalDigitsKey);
            settings.PrintNumberDecimalDigits = printNumberDecimalDigits != -1 ? printNumberDecimalDigits : null;
            settings.SignatureUPProfileId = ms.GetGuidValue(SignatureUPProfileIdKey);

            return settings;
        }

        /// <summary>
        /// Builds one ManagerFilterDto for each element named type (in any letter case) found
        /// anywhere below manager-view-filter; without that element the list is empty.
        /// </summary>
        private List<ManagerFilterDto> ParseManagerFilters(XDocument ms, ModuleSetting tms)
        {
            var configuration = new List<ManagerFilterDto>();
            var filtersEl = ms.Root.Element(ManagerFilterViewKey);
            if (filtersEl != null)
            {
                foreach (var n in filtersEl.DescendantNodes())
                {
                    var xmlEl = n as XElement;
                    if (xmlEl != null && xmlEl.Name.ToString().Equals(ManagerFilterViewTypeKey, StringComparison.InvariantCultureIgnoreCase))
                    {


                        var configEl = new ManagerFilterDto();
                        Guid id;
                        // The id attribute must exist, but a value that is not a Guid leaves
                        // TypeId at its default instead of throwing.
                        if (Guid.TryParse(xmlEl.Attribute("id").Value.ToString(), out id))
                        {
                            configEl.TypeId = id;
                        }
                        configEl.StateIds = new List<Guid>();
                        // Every descendant element of this type whose text parses as a Guid is
                        // added to StateIds in document order; other elements are skipped.
                        foreach (var child in xmlEl.DescendantNodes())
                        {
                            var state = child as XElement;
                            Guid sId;
                            if (state != null && Guid.TryParse(state.Value, out sId))
                            {
                                configEl.StateIds.Add(sId);
                            }
                        }

                        configuration.Add(configEl);
                    }
                }
            }
            return configuration;
        }

        /// <summary>
        /// Only direct type children of the root types element are read, in document order; when
        /// there is no types element the list is empty.
        /// </summary>
        private List<FormTemplateItemDto> ParseTypes(XDocument ms, ModuleSetting tms)
        {
            var typesEl = ms.Root.Element(TypesKey);
            if (typesEl != null)
            {
                return typesEl.Elements(TypeKey).ToList().Select(x => ParseType(x, tms)).ToList();
            }
            return new List<FormTemplateItemDto>();
        }

        /// <summary>
        /// Requires the id, name, key, category-key and category attributes: the string cast gives
        /// null for a missing id, which new Guid rejects, and the others are read through Value.
        /// The type's own type-settings child supplies its UI flags and its default actions.
        /// </summary>
        private FormTemplateItemDto ParseType(XElement el, ModuleSetting tms)
        {
            var settingsEl = el.Element(TypeSettingsKey);

            var type = new FormTemplateItemDto();
            type.UiSettings = ParseUiSettings(settingsEl, tms);
            // The actions are assigned after ParseUiSettings because that method does not fill
            // them; here they come from this type's settings, not from the root.
            type.UiSettings.DefaultNewAction = ParseDefaultNewAction(settingsEl, tms);
            type.UiSettings.DefaultFirstAction = ParseDefaultFirstAction(settingsEl, tms);
            type.Id = new Guid((string)el.Attribute("id"));
            type.Name = el.Attribute("name").Value;
            type.Key = el.Attribute("key").Value;
            type.CategoryKey = el.Attribute("category-key").Value;
            type.Category = el.Attribute("category").Value;
            type.Translations = ParseTranslationsDictionary(el, tms);

            return type;
        }

        /// <summary>
        /// Each translation child of the translations element becomes a (name, item) tuple in
        /// document order; duplicates are kept, and no translations element gives an empty list.
        /// </summary>
        private List<Tuple<string, string>> ParseTranslationsDictionary(XElement ms, ModuleSetting tms)
        {
            var translationsEl = ms.Element(TranslationsKey);
            if (translationsEl != null)
            {
                return translationsEl.Elements(TranslationKey).ToList().Select(x => ParseTranslation(x, tms)).ToList();
            }
            return new List<Tuple<string, string>>();
        }

        private Tuple<string, string> ParseTranslation(XElement el, ModuleSetting tms)
        {
            var lang = el.Attribute("name").Value;
            var item = el.Attribute("item").Value;
            return new Tuple<string, string>(lang, item);
        }

        private UiSettingsDto ParseUiSettings(XElement el, ModuleSetting tms)
        {

            // A present flag element is parsed with bool.Parse on its first node, so
            // <show-city>true</show-city> gives true; its text must be true or false in any letter
            // case, or a FormatException is thrown. When absent, address, provider, sign date,
            // supplier and user-can-create default to true and all other flags to false.
            // DefaultSupplier is null without its element and otherwise must be a Guid string.
            var sl = new UiSettingsDto
            {
                ShowAddress = el.Element(ShowAddressKey) == null || bool.Parse(el.Element(ShowAddressKey).FirstNode.ToString()),
                ShowProvider = el.Element(ShowProviderKey) == null || bool.Parse(el.Element(ShowProviderKey).FirstNode.ToString()),
                ShowSignDate = el.Element(ShowSignDateKey) == null || bool.Parse(el.Element(ShowSignDateKey).FirstNode.ToString()),
                ShowContractNumber = el.Element(ShowContractNumberKey) != null && bool.Parse(el.Element(ShowContractNumberKey).FirstNode.ToString()),

                // Parent contract settings
                ParentContractTypeKeys = el.Element(ParentContractTypeKeysKey) == null
                    ? new List<string>()
                    : ParseKeysList(el.Element(ParentContractTypeKeysKey)),
                ParentContractAllowedStateKeys = el.Element(ParentContractAllowedStateKeysKey) == null
                    ? new List<string>()
                    : ParseKeysList(el.Element(ParentContractAllowedStateKeysKey)),
                ParentContractMandatory = el.Element(ParentContractMandatoryKey) != null && bool.Parse(el.Element(ParentContractMandatoryKey).FirstNode.ToString()),
                ShowCity = el.Element(ShowCityKey) != null && bool.Parse(el.Element(ShowCityKey).FirstNode.ToString()),
                ShowIndustry = el.Element(ShowIndustryKey) != null && bool.Parse(el.Element(ShowIndustryKey).FirstNode.ToString()),
                ShowNationality = el.Element(ShowNationalityKey) != null && bool.Parse(el.Element(ShowNationalityKey).FirstNode.ToString()),
                ShowPosition = el.Element(ShowPositionKey) != null && bool.Parse(el.Element(ShowPositionKey).FirstNode.ToString()),
                ShowPrice = el.Element(ShowPriceKey) != null && bool.Parse(el.Element(ShowPriceKey).FirstNode.ToString()),
                ShowPsc = el.Element(ShowPscKey) != null && bool.Parse(el.Element(ShowPscKey).FirstNode.ToString()),
                ShowPurpose = el.Element(ShowPurposeKey) != null && bool.Parse(el.Element(ShowPurposeKey).FirstNode.ToString()),
                ShowScope = el.Element(ShowScopeKey) != null && bool.Parse(el.Element(ShowScopeKey).FirstNode.ToString()),
                ShowStreet = el.Element(ShowStreetKey) != null && bool.Parse(el.Element(ShowStreetKey).FirstNode.ToString()),
                ShowAccountNo = el.Element(ShowAccountNoKey) != null && bool.Parse(el.Element(ShowAccountNoKey).FirstNode.ToString()),
                ShowBankName = el.Element(ShowBankNameKey) != null && bool.Parse(el.Element(ShowBankNameKey).FirstNode.ToString()),
                ShowContractForm = el.Element(ShowContractFormKey) != null && bool.Parse(el.Element(ShowContractFormKey).FirstNode.ToString()),
                ShowContractName = el.Element(ShowContractNameKey) != null && bool.Parse(el.Element(ShowContractNameKey).FirstNode.ToString()),
                ShowDateFrom = el.Element(ShowDateFromKey) != null && bool.Parse(el.Element(ShowDateFromKey).FirstNode.ToString()),
                ShowDateTo = el.Element(ShowDateToKey) != null && bool.Parse(el.Element(ShowDateToKey).FirstNode.ToString()),
                ShowHandoverDate = el.Element(ShowHandoverDateKey) != null && bool.Parse(el.Element(ShowHandoverDateKey).FirstNode.ToString()),
                ShowPriceWords = el.Element(ShowPriceWordsKey) != null && bool.Parse(el.Element(ShowPriceWordsKey).FirstNode.ToString()),
                ShowDateOfBirth = el.Element(ShowDateOfBirthKey) != null && bool.Parse(el.Element(ShowDateOfBirthKey).FirstNode.ToString()),
                ShowIBAN = el.Element(ShowIBANKey) != null && bool.Parse(el.Element(ShowIBANKey).FirstNode.ToString()),
                ShowAmountsSection = el.Element(ShowAmountsSectionKey) != null && bool.Parse(el.Element(ShowAmountsSectionKey).FirstNode.ToString()),
                ShowPersonalCCInAmountsSection = el.Element(ShowPersonalCCInAmountsSectionKey) != null && bool.Parse(el.Element(ShowPersonalCCInAmountsSectionKey).FirstNode.ToString()),
                ShowProductCCInAmountsSection = el.Element(ShowProductCCInAmountsSectionKey) != null && bool.Parse(el.Element(ShowProductCCInAmountsSectionKey).FirstNode.ToString()),
                ShowBrandCCInAmountsSection = el.Element(ShowBrandCCInAmountsSectionKey) != null && bool.Parse(el.Element(ShowBrandCCInAmountsSectionKey).FirstNode.ToString()),
                ShowSupplier = el.Element(ShowSupplierKey) == null || bool.Parse(el.Element(ShowSupplierKey).FirstNode.ToString()),
                DefaultSupplier = el.Element(DefaultSupplierKey) != null ? Guid.Parse(el.Element(DefaultSupplierKey).FirstNode.ToString()) : null,
                UserCanCreate = el.Element(UserCanCreateKey) == null || bool.Parse(el.Element(UserCanCreateKey).FirstNode.ToString())
            };
            return sl;
        }

        /// <summary>
        /// Returns null when the root has no type-settings element; otherwise delegates to the
        /// element overload, giving the root-level default first action.
        /// </summary>
        private ActionDto ParseDefaultFirstAction(XDocument ms, ModuleSetting tms)
        {
            ActionDto action = null;
            var el = ms.Root.Element(TypeSettingsKey);
            if (el != null)
            {
                action = ParseDefaultFirstAction(el, tms);
            }
            return action;
        }

        /// <summary>
        /// el is reassigned to the default-first-action child; when it exists, its id and desc
        /// children are both required. For example, id a1 and desc Start give Id "a1" and
        /// Description "Start".
        /// </summary>
        private ActionDto ParseDefaultFirstAction(XElement el, ModuleSetting tms)
        {
            ActionDto action = null;
            el = el.Element(DefaultFirstActionKey);
            if (el != null)
            {
                action = new ActionDto();
                action.Id = el.Element("id").Value;
                action.Description = el.Element("desc").Value;
            }
            return action;
        }

        /// <summary>
        /// Same lookup as the first-action pair, but for default-new-action; returns null when
        /// either element is missing.
        /// </summary>
        private ActionDto ParseDefaultNewAction(XDocument ms, ModuleSetting tms)
        {
            ActionDto action = null;
            var el = ms.Root.Element(TypeSettingsKey);
            if (el != null)
            {
                action = ParseDefaultNewAction(el, tms);
            }
            return action;
        }

        /// <summary>
        /// Mirrors the first-action overload on the default-new-action child, with the same
        /// required id and desc children.
        /// </summary>
        private ActionDto ParseDefaultNewAction(XElement el, ModuleSetting tms)
        {
            ActionDto action = null;
            el = el.Element(DefaultNewActionKey);
            if (el != null)
            {
                action = new ActionDto();
                action.Id = el.Element("id").Value;
                action.Description = el.Element("desc").Value;
            }
            return action;
        }

        /// <summary>
        /// Gives the first node of each direct key child as a string, in document order; for
        /// example, key elements A and B give ["A", "B"]. A key element with no content has no
        /// first node, so it must hold text.
        /// </summary>
        private List<string> ParseKeysList(XElement element)
        {
            return element.Elements("key").ToList().Select(x => x.FirstNode.ToString()).ToList();
        }
    }
}
