/*
 * Turns one module setting, whose data is an XML document, into a single ContractModuleSettingDto.
 * SettingsKey returns a fixed key string. ParseSettings fills the DTO in one pass: plain flags,
 * strings, key lists and dictionaries come from the ModuleSetting getter methods, and a few
 * structured sections are read straight from the XML root, where each element becomes one record.
 * Missing attributes in those sections fall back to open-ended defaults. Text that cannot be
 * parsed as a date, number, GUID or boolean is not caught, so the parse exception ends the call
 * without a result.
 */
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Domain;
using Dalnetix.Contract.Service.Contract.Dto;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Dalnetix.Contract.Service.Dto.Helper
{
    /// <summary>
    /// Specializes the generic BaseSettingsProvider for the contract module, so its only work is
    /// naming the settings key and mapping the setting data onto ContractModuleSettingDto.
    /// </summary>
    public class ContractSettingsProvider : BaseSettingsProvider<ContractModuleSettingDto>
    {
        /// <summary>
        /// The getter always returns the same key, and the empty setter discards any assignment, so
        /// the key cannot be changed at run time.
        /// </summary>
        public override string SettingsKey {
            get => "CONTRACT_SETTINGS";
            set { }
        }

        /// <summary>
        /// Builds a new DTO on every call and keeps no state between calls. ms.Data.Root must not
        /// be null, because several sections are read with Root.Element.
        /// </summary>
        public override ContractModuleSettingDto ParseSettings(ModuleSetting ms)
        {
            // Each key list is copied into a List with ToList, so the DTO holds materialized lists
            // rather than deferred queries over the setting.
            var result = new ContractModuleSettingDto
            {
                HideContractNumberForCoTypes = ms.GetKeyListValue("hide-contract-number-for-contract-type-list").ToList(),
                CheckDateSignedBeforePrint = ms.GetBoolValue("check-signature-date-before-print"),
                SaveAndValidateBeforePrint = ms.GetBoolValue("validate-and-save-before-print"),
                ShowPrintToPDF             = ms.GetBoolValue("show-print-to-PDF-button"),
                NoAmountsCoTypes           = ms.GetKeyListValue("contract-types-with-no-amounts-list").ToList(),
                ShowSwitchStateOnContractList = ms.GetBoolValue("show-switchState-on-contract-list"),
                ShowContractTabOnActivityReport = ms.GetBoolValue("show-ContractTab-on-ActivityReport"),
                CoStatesExcludedOnActivityReport = ms.GetKeyListValue("CoStates-excluded-on-ActivityReport").ToList()
            };
            // Element returns null when the section is absent, and the next statement then stores
            // an empty list instead of null.
            XElement maximalContractCountForTargetTypeAndPeriod = ms.Data.Root.Element("maximal-contract-count-for-target-type-and-period");
            // DescendantNodes filtered to XElement takes every element at any depth under the
            // section, not only direct children, and each becomes one ContractSettingMaxCOCount. A
            // missing attribute gives an open default: an empty type key, DateTime.MinValue and
            // MaxValue as the period, int.MaxValue as the count, no excluded statuses and a null
            // parent key. For example, <x contract-type-key="A" max-count="5"/> gives ("A",
            // MinValue, MaxValue, 5, "", null). An attribute that is present but empty or
            // malformed makes DateTime.Parse or Convert.ToInt32 throw.
            result.MaxCOCountForTargetTypeAndPeriod = maximalContractCountForTargetTypeAndPeriod == null ? new List<ContractSettingMaxCOCount>() : maximalContractCountForTargetTypeAndPeriod.DescendantNodes().Where(n => n is XElement).Cast<XElement>().Select(keyEl =>  new ContractSettingMaxCOCount(
                 keyEl.Attributes().Any(p => p.Name == "contract-type-key") ? keyEl.Attribute("contract-type-key").Value : "",
                 keyEl.Attributes().Any(p => p.Name == "date-from") ? DateTime.Parse(keyEl.Attribute("date-from").Value, CultureInfo.InvariantCulture) : DateTime.MinValue,
                 keyEl.Attributes().Any(p => p.Name == "date-to") ? DateTime.Parse(keyEl.Attribute("date-to").Value, CultureInfo.InvariantCulture) : DateTime.MaxValue,
                 keyEl.Attributes().Any(p => p.Name == "max-count") ? Convert.ToInt32(keyEl.Attribute("max-count").Value) : int.MaxValue,
                 keyEl.Attributes().Any(p => p.Name == "exckuded-statuses-keys") ? keyEl.Attribute("exckuded-statuses-keys").Value : "",
                 null
             )).ToList();

             // Reuses the same variable for a second section with the same record shape. The only
             // difference is the sixth argument, which reads parent-contract-type-key and defaults
             // to "" rather than null.
             maximalContractCountForTargetTypeAndPeriod = ms.Data.Root.Element("maximal-contract-count-for-parenttype-type-and-period");
                result.MaxCOCountForTargetParentTypeTypeAndPeriod = maximalContractCountForTargetTypeAndPeriod == null ? new List<ContractSettingMaxCOCount>() : maximalContractCountForTargetTypeAndPeriod.DescendantNodes().Where(n => n is XElement).Cast<XElement>().Select(keyEl =>  new ContractSettingMaxCOCount(
                     keyEl.Attributes().Any(p => p.Name == "contract-type-key") ? keyEl.Attribute("contract-type-key").Value : "",
                     keyEl.Attributes().Any(p => p.Name == "date-from") ? DateTime.Parse(keyEl.Attribute("date-from").Value, CultureInfo.InvariantCulture) : DateTime.MinValue,
                     keyEl.Attributes().Any(p => p.Name == "date-to") ? DateTime.Parse(keyEl.Attribute("date-to").Value, CultureInfo.InvariantCulture) : DateTime.MaxValue,
                     keyEl.Attributes().Any(p => p.Name == "max-count") ? Convert.ToInt32(keyEl.Attribute("max-count").Value) : int.MaxValue,
                     keyEl.Attributes().Any(p => p.Name == "exckuded-statuses-keys") ? keyEl.Attribute("exckuded-statuses-keys").Value : "",
                     keyEl.Attributes().Any(p => p.Name == "parent-contract-type-key") ? keyEl.Attribute("parent-contract-type-key").Value : ""
                 )).ToList();

            // When GetValue yields null, the display format falls back to a template with two
            // brace placeholders.
            result.WorkplaceCustomFieldDisplayFormat = ms.GetValue("workplace-cf-display-format") ?? "{INST_NAME}, {PRINT_ADDRESS}";
            result.FilterSignatureDateByCurrentYear = ms.GetBoolValue("filter-signature-date-by-current-year");
            result.FilterSignatureDateByCurrentYearBySingleRefBE = ms.GetBoolValue("filter-signature-date-by-current-year-for-single-refbe");
            // The second argument makes this flag default to true; the other GetBoolValue calls
            // here use the one-argument form.
            result.PreselectPrintTemplateInCombo = ms.GetBoolValue("preselect-print-template-in-combo", true);
            result.HideCloneButton = ms.GetBoolValue("hide-clone-button");
            // Each value goes through bool.Parse, which accepts only "true" or "false" in any
            // letter case and throws on any other text.
            result.ContractTypesDefaultSelection = ms.GetDictionaryValue("contract-types-default-selection").ToDictionary(p => p.Key, k => bool.Parse(k.Value));
            // Stores an empty string rather than null, so later code can test the key without a
            // null check.
            result.ContractNumberCalculation_DestinationCFKey = ms.GetValue("contract-number-fill-cf-key") ?? String.Empty;
            result.ContractNumberCalculation_ConstantsForCoType = ms.GetDictionaryValue("contract-number-calculation-constants-for-co-type");

            // Entries map status GUID text to a color name.
            Dictionary<string, string> stateColors = ms.GetDictionaryValue("state-colors");
            // Each key must be GUID text or new Guid throws. Two keys that differ only in letter
            // case parse to the same Guid, and ToDictionary then throws on the duplicate. Each
            // value is resolved with Color.FromName, and White is used when the result reports
            // IsNamedColor as false.
            result.StateColorDictionary = stateColors.ToDictionary(p => new Guid(p.Key), k =>
            {
                Color colColor = Color.FromName(k.Value);
                if (!colColor.IsNamedColor)
                    colColor = Color.White;

                return colColor;
            });

            result.DisplayGridOnlyInAmounts = ms.GetBoolValue("display-grid-only-in-amounts");
            result.SkipSubSumsInExportByCC = ms.GetBoolValue("skip-subsums-in-export-by-cc");
            result.DisplayGridOnlyInAmounts_FilterOutPersonalCC = ms.GetBoolValue("display-grid-only-in-amounts-filter-out-personal-cc");
            result.DisplayGridOnlyInAmounts_FilterOutProductCC = ms.GetBoolValue("display-grid-only-in-amounts-filter-out-product-cc");
            result.AccountantExporterType = ms.GetValue("accountant-exporter-type") ?? string.Empty;
            // Double.Parse is called without a culture, so the decimal separator follows the
            // current thread culture. The XML sections below use invariant parsing instead.
            result.MaximalTotalAmountForContractType = ms.GetDictionaryValue("maximal-total-amount-for-contract-type").ToDictionary(p => p.Key, k => Double.Parse(k.Value));
            // Each value must be GUID text; the key stays a plain string.
            result.CustomFieldTakenForValidationOfBudget = ms.GetDictionaryValue("cf-taken-for-validation-of-budget-for-contract-type").ToDictionary(p => p.Key, k => new Guid(k.Value));
            // The variable name refers to counts, but it holds the max-cf-value-in-period section.
            XElement maxCOCountInPeriodSettings = ms.Data.Root.Element("max-cf-value-in-period");
            // Each element becomes one ContracSettingMaxCFValue. A missing cf gives Guid.Empty,
            // and a missing max-value gives zero rather than a maximum. Commas in max-value are
            // replaced with periods before invariant parsing, so "1500,50" and "1500.50" both give
            // 1500.50. This section reads excluded-statuses-keys, spelled differently from the
            // attribute read by the two max-count sections above.
            result.MaxCFValueInPeriod = maxCOCountInPeriodSettings == null ? new List<ContracSettingMaxCFValue>() :maxCOCountInPeriodSettings.DescendantNodes().Where(n => n is XElement).Cast<XElement>().Select(keyEl =>  new ContracSettingMaxCFValue(
                 keyEl.Attributes().Any(p => p.Name == "cf") ? new Guid(keyEl.Attribute("cf").Value) : Guid.Empty,
                 keyEl.Attributes().Any(p => p.Name == "date-from") ? DateTime.Parse(keyEl.Attribute("date-from").Value, CultureInfo.InvariantCulture) : DateTime.MinValue,
                 keyEl.Attributes().Any(p => p.Name == "date-to") ? DateTime.Parse(keyEl.Attribute("date-to").Value, CultureInfo.InvariantCulture) : DateTime.MaxValue,
                 keyEl.Attributes().Any(p => p.Name == "max-value") ? Convert.ToDecimal(keyEl.Attribute("max-value").Value.Replace(',', '.'), CultureInfo.InvariantCulture) : decimal.Zero,
                 keyEl.Attributes().Any(p => p.Name == "excluded-statuses-keys") ? keyEl.Attribute("excluded-statuses-keys").Value : ""
             )).ToList();

            result.DontDisplayDialogWhenAutoEraseAmounts = ms.GetBoolValue("dont-display-dialog-when-auto-erase-amounts");
            result.ListOfStatesOutOfBudget = ms.GetKeyListValue("list-of-states-out-of-budget").ToList();
            result.ContractTypesWithParents = ms.GetKeyListValue("contract-types-with-parents").ToList();
            result.PrintSeparatorForMultiValue = ms.GetValue("print-separator-for-multivalue") ?? ", ";
            // The raw integer is checked before it is stored.
            var digits =  ms.GetIntValue("print-number-decimal-digits");
            // A value of -1 becomes null in the nullable property. Any other value, including 0,
            // is kept as a digit count.
            result.PrintNumberDecimalDigits = digits == -1 ? null : digits;  
            result.MandatoryParentForContractType = ms.GetKeyListValue("mandatory-parent-for-contract-type").ToList();
            result.HideBUMInContractDetail = ms.GetBoolValue("hide-bum-in-contract-detail");
            result.ShowManufacturerAndProductInContractDetail = ms.GetBoolValue("show-manufacturer-and-product-in-contract-detail");
            result.ShowAttachmentsInDetail = ms.GetBoolValue("show-attachments-in-detail");
            result.DoNotPreselectCurrentUserAsSearchUser = ms.GetBoolValue("do-not-preselect-current-user-as-search-user");
            result.CopyParentIntoClonCoTypes = ms.GetKeyListValue("contract-types-with-copy-parent-into-clon-list").ToList();
            // The section maps a contract type and cost center to a default amount for a validity
            // period.
            XElement defaultAmountByCOTypeForCC = ms.Data.Root.Element("default-amount-by-cotype-for-cc");
            // cc-id becomes a CostCenterDto that has only its Id set, and the cost center is null
            // when the attribute is missing. amount gets the same comma-to-period invariant
            // parsing as max-value and defaults to 0. Unlike the date attributes in the other
            // sections, an empty valid-from or valid-to counts as absent, so it gives MinValue or
            // MaxValue instead of throwing.
            result.DefaultAmountsByCoTypeForCC = defaultAmountByCOTypeForCC == null ? new List<DefaultAmountForCoType>() : defaultAmountByCOTypeForCC.DescendantNodes().Where(n => n is XElement).Cast<XElement>().Select(keyEl =>  new DefaultAmountForCoType
            {
                CoTypeKey      = keyEl.Attributes().Any(p => p.Name == "cotype-key") ? keyEl.Attribute("cotype-key").Value : string.Empty,
                CostCenter     = keyEl.Attributes().Any(p => p.Name == "cc-id") ? new Common.Service.Contract.Dto.CostCenterDto { Id = new Guid(keyEl.Attribute("cc-id").Value)} : null,
                Amount             = keyEl.Attributes().Any(p => p.Name == "amount") ? Convert.ToDouble(keyEl.Attribute("amount").Value.Replace(',', '.'), CultureInfo.InvariantCulture) : 0,
                ValidFrom          = keyEl.Attributes().Any(p => p.Name == "valid-from") && !String.IsNullOrEmpty(keyEl.Attribute("valid-from").Value) ? DateTime.Parse(keyEl.Attribute("valid-from").Value, CultureInfo.InvariantCulture) : DateTime.MinValue,
                ValidTo            = keyEl.Attributes().Any(p => p.Name == "valid-to") && !String.IsNullOrEmpty(keyEl.Attribute("valid-to").Value) ? DateTime.Parse(keyEl.Attribute("valid-to").Value, CultureInfo.InvariantCulture) : DateTime.MaxValue
            }).ToList();

            result.CustomContractCalculatorClass = ms.GetValue("custom-contract-calculator-class") ?? string.Empty;
            result.ShowTrialsInContractDetail = ms.GetBoolValue("show-trials-in-contract-detail");
            result.ShowMaximized = ms.GetBoolValue("show-contract-maximized");
            // Both key and value must be GUID text. The same rule applies to the user-profile
            // pairs on the next line.
            result.CustomFieldDynamicProfilePairs = ms.GetDictionaryValue("custom-field-dynamic-profile-pairs").ToDictionary(a => new Guid(a.Key), a => new Guid(a.Value));
            result.CustomFieldUserProfilePairs = ms.GetDictionaryValue("custom-field-user-profile-pairs").ToDictionary(a => new Guid(a.Key), a => new Guid(a.Value));
            result.DataProcessor_DefaultCostCenterId = ms.GetGuidValue("data-processor-default-cc-id");
            // Key-value pairs are copied into a list, so a parent type may repeat with several
            // child types.
            result.ParentChildTypePairs = ms.GetKeyValuePairValue("parent-child-type-pairs").ToList();
            result.ChildTypeTargetsFromDatabaseSupplierCheck = ms.GetKeyValuePairValue("child-type-targets-from-database-supplier-check-pairs").ToList();
            result.DontCheckAmountFields = ms.GetKeyListValue("dont-check-amount-list").ToList();
            // Stored as returned, with no mapping of -1 to null as is done for the decimal digits.
            result.MaxEntriesCount = ms.GetIntValue("max-entries-count");
            result.HideAmountCZTab = ms.GetBoolValue("hide-amount-tab-cz");
            result.HiddenContractToolbarButtons = ms.GetKeyListValue("hidden-contract-toolbar-button-keys").ToList();
            result.HiddenToolbarButtons = ms.GetKeyListValue("hidden-toolbar-button-keys").ToList();
            result.HiddenDetailToolbarButtons = ms.GetKeyListValue("hidden-detail-toolbar-button-keys").ToList();
            result.HideBUM = ms.GetBoolValue("hide-BUM-in-contract-list");
            result.HideContractNumber = ms.GetBoolValue("hide-contract-number-in-contract-list");
            result.OwnerUPKeysForPrint = ms.GetKeyListValue("owner-UP-key-for-print").ToList();
            result.AddCurrencySignToGridColumns = ms.GetBoolValue("add-currency-sign-to-grid-columns");
            // These query strings stay null when absent, because no default is applied.
            result.PersonFromDatabaseDisplayNameQuery = ms.GetValue("person-from-database-display-name-query");
            result.InstitutionFromDatabaseDisplayNameQuery = ms.GetValue("institution-from-database-display-name-query");
            result.ParentContractDisplayNameQuery = ms.GetValue("parent-contract-display-name-query");
            result.IntegerMaskInput = ms.GetValue("integer-mask-input");
            result.DoubleMaskInput = ms.GetValue("double-mask-input");
            result.DoubleMaskInput = ms.GetValue("double-mask-input");
            result.ExportNumbersWithThousandSeparator = ms.GetBoolValue("export-numbers-with-thousand-separator");
            result.CommissionSourceProfitingTypePairs = ms.GetKeyValuePairValue("commission-source-profiting-type-pairs").ToList();
            result.CompanyBankAccountIban = ms.GetValue("company-bank-account-iban");
            result.CheckOnlineOnOpen = ms.GetBoolValue("check-online-on-open");
            result.PDFSignRendererCodePage = ms.GetValue("pdf-sign-render-code-page");
            result.PDFSignRendererDateTimeFormat = ms.GetValue("pdf-sign-render-datetime-format");
            result.ShowCoFieldsInSearchConfigInGroupboxes = ms.GetBoolValue("show-cofields-in-search-config-in-groupboxes");
            // Each item from the SEND_EMAIL_Action group becomes one SendEmailActionConfiguration
            // keyed by the item key. The arguments are positional, so their order must match the
            // constructor. String options are null when missing. Boolean options are false when
            // missing or empty, and otherwise go through bool.Parse, which throws on other text.
            // User-group options give Guid.Empty when missing or empty. The semicolon lists drop
            // empty entries, so "a;;b;" gives ["a","b"], and a missing option gives an empty list.
            result.SendEmailActionConfigurations = ms.GetDictionaryOfItems("SEND_EMAIL_Action", "stateshiftparameter").ToDictionary(item => item.Key, item => new SendEmailActionConfiguration(item.Key,
                item.Value.TryGetValue("TemplateName", out var templateName) ? templateName : null,
                item.Value.TryGetValue("TestSendTo", out var testSendTo) ? testSendTo : null,
                item.Value.TryGetValue("TestCc", out var testCc) ? testCc : null,
                item.Value.TryGetValue("TestBcc", out var testBcc) ? testBcc : null,
                item.Value.TryGetValue("EmailFrom", out var emailFrom) ? emailFrom : null,
                item.Value.TryGetValue("EmailReplyTo", out var emailReplyTo) ? emailReplyTo : null,
                item.Value.TryGetValue("SendTo", out var sendTo) ? sendTo : null,
                item.Value.TryGetValue("Bcc", out var bcc) ? bcc : null,
                item.Value.TryGetValue("SendToSupplier", out var sendToSupplierRaw) && !string.IsNullOrEmpty(sendToSupplierRaw) && bool.Parse(sendToSupplierRaw),
               
                item.Value.TryGetValue("SendToUserGroup", out var sendToGroup) && !string.IsNullOrEmpty(sendToGroup) ? new Guid(sendToGroup) : Guid.Empty,
                item.Value.TryGetValue("CCUserGroup", out var ccGroup) && !string.IsNullOrEmpty(ccGroup) ? new Guid(ccGroup) : Guid.Empty,

                item.Value.TryGetValue("CC", out var cc) ? cc : null,
                item.Value.TryGetValue("AttachAllAttachments", out var attachAllAttachments) && !string.IsNullOrEmpty(attachAllAttachments) && bool.Parse(attachAllAttachments),
                item.Value.TryGetValue("SendToOwner", out var sendToOwner) && !string.IsNullOrEmpty(sendToOwner) && bool.Parse(sendToOwner),
                item.Value.TryGetValue("CCOwner", out var ccOwner) && !string.IsNullOrEmpty(ccOwner) && bool.Parse(ccOwner),
                item.Value.TryGetValue("CCSupplier", out var ccSupplier) && !string.IsNullOrEmpty(ccSupplier) && bool.Parse(ccSupplier),
                item.Value.TryGetValue("BccUserGroup", out var bccGroup) && !string.IsNullOrEmpty(bccGroup) ? new Guid(bccGroup) : Guid.Empty,
                item.Value.TryGetValue("BccOwner", out var bccOwner) && !string.IsNullOrEmpty(bccOwner) && bool.Parse(bccOwner),
                item.Value.TryGetValue("BccSupplier", out var bccSupplier) && !string.IsNullOrEmpty(bccSupplier) && bool.Parse(bccSupplier),
                item.Value.TryGetValue("SendToOwnerManager", out var sendToOwnerManager) && !string.IsNullOrEmpty(sendToOwnerManager) && bool.Parse(sendToOwnerManager),
                item.Value.TryGetValue("CCOwnerManager", out var ccOwnerManager) && !string.IsNullOrEmpty(ccOwnerManager) && bool.Parse(ccOwnerManager),
                item.Value.TryGetValue("BccOwnerManager", out var bccOwnerManager) && !string.IsNullOrEmpty(bccOwnerManager) && bool.Parse(bccOwnerManager),
                item.Value.TryGetValue("ContractTemplates", out var contractTemplates) && !string.IsNullOrEmpty(contractTemplates) ? contractTemplates.Split([';'], StringSplitOptions.RemoveEmptyEntries).ToList() : [],
                item.Value.TryGetValue("SendToContractFields", out var sendToContractFields) && !string.IsNullOrEmpty(sendToContractFields) ? sendToContractFields.Split([';'], StringSplitOptions.RemoveEmptyEntries).ToList() : [],
                item.Value.TryGetValue("SendToPersonFromDatabase", out var sendToPersonFromDatabase) && !string.IsNullOrEmpty(sendToPersonFromDatabase) ? sendToPersonFromDatabase.Split([';'], StringSplitOptions.RemoveEmptyEntries).ToList() : []
            ));
            // The DTO is returned fully populated. Every list property set here is non-null,
            // though some string properties may still be null.
            return result;
        }
    }
}
