using Dalnetix.Contract.Service.Contract.Dto;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace Dalnetix.Contract.Service.Contract.Dto
{
    /// <summary>
    /// Contract module setting contract
    /// </summary>
    public class ContractModuleSettingDto
    {
        /// <summary>
        /// List of CoType Keys (0023) for which the Contract number should be hidden in Contract Detail (ContractFRM), the separator is '|'
        /// </summary>
        [DisplayName("Navigation Format For TrackingDiary")]
        [Description("List of CoType Keys (0023) for which the Contract number should be hidden in Contract Detail (ContractFRM), the separator is '|'")]
        public List<string>? HideContractNumberForCoTypes { get; set; }


        /// <summary>
        /// If system should check if signature date is filled befor printing contract
        /// </summary>
        [DisplayName("Check Date of Signature before printing contract")]
        [Description("If system should check if signature date is filled befor printing contract")]
        public bool CheckDateSignedBeforePrint { get; set; }

        /// <summary>
        /// If system should save and validate before printing contract
        /// </summary>
        [DisplayName("Save and validate contract before printing it")]
        [Description("If system should save and validate before printing contract")]
        public bool SaveAndValidateBeforePrint { get; set; }

        /// <summary>
        /// Defines if ToolBar button PrintToPDF should be visible on Contact form
        /// </summary>
        [DisplayName("Show 'Print to PDF' button")]
        [Description("Defines if ToolBar button PrintToPDF should be visible on Contact form")]
        public bool ShowPrintToPDF { get; set; }


        /// <summary>
        /// defines list of contract types (keys) for which the amount cant be added
        /// </summary>
        [DisplayName("Contract types where amounts are forbidden")]
        [Description("defines list of contract types (keys) for which the amount cant be added")]
        public List<string>? NoAmountsCoTypes { get; set; }



        /// <summary>
        /// Defines if Switch state button should be visible on Contract list form in its ToolBar
        /// </summary>
        [DisplayName("Show switch state button on Contract list form")]
        [Description("Defines if Switch state button should be visible on Contract list form in its ToolBar")]
        public bool ShowSwitchStateOnContractList { get; set; }


        /// <summary>
        /// Defines if tab with contracts filtred by RefObject and Owner should be visible on Activity Report Form
        /// </summary>
        [DisplayName("Show tab with contracts on Activity report")]
        [Description("Defines if tab with contracts filtred by RefObject and Owner should be visible on Activity Report Form")]
        public bool ShowContractTabOnActivityReport { get; set; }

        /// <summary>
        /// Defines list of contract states, which shouldnt be visible on Activity report form, tab Contracts
        /// </summary>
        [DisplayName("List of excluded CO states from Activity report contract list")]
        [Description(
            "Defines list of contract states, which shouldnt be visible on Activity report form, tab Contracts")]
        public List<string>? CoStatesExcludedOnActivityReport { get; set; }

        /// <summary>
        /// Gets or sets the max CO count for target type and period
        /// </summary>
        public List<ContractSettingMaxCOCount> MaxCOCountForTargetTypeAndPeriod { get; set; }

        /// <summary>
        /// Gets or sets the MaxCOCountForTargetParentTypeTypeAndPeriod
        /// </summary>
        public List<ContractSettingMaxCOCount> MaxCOCountForTargetParentTypeTypeAndPeriod { get; set; }

        /// <summary>
        /// Gets or sets WorkplaceCustomFieldDisplayFormat
        /// Example:
        /// Displayname=VALUE-PATH_USER_SEARCH-PATH_USER_PRINT
        /// </summary>
        public string WorkplaceCustomFieldDisplayFormat { get; set; }

        /// <summary>
        /// Limits signature date filtering to the current year.
        /// </summary>
        public bool FilterSignatureDateByCurrentYear { get; set; }

        public bool FilterSignatureDateByCurrentYearBySingleRefBE { get; set; }

        public bool PreselectPrintTemplateInCombo { get; set; }

        public bool HideCloneButton { get; set; }

        /// <summary>
        /// Contract type key mapped to whether that type is selected by default.
        /// </summary>
        public Dictionary<string, bool> ContractTypesDefaultSelection { get; set; }

        /// <summary>
        /// Key of the custom field that receives the calculated contract number.
        /// </summary>
        public string ContractNumberCalculation_DestinationCFKey { get; set; }

        /// <summary>
        /// Per contract type key, a constant used in contract number calculation.
        /// </summary>
        public Dictionary<string, string> ContractNumberCalculation_ConstantsForCoType { get; set; }

        public string PersonFromDatabaseDisplayNameQuery { get; set; }

        public string InstitutionFromDatabaseDisplayNameQuery { get; set; }

        public string IntegerMaskInput { get; set; }

        public string DoubleMaskInput { get; set; }

        public bool ExportNumbersWithThousandSeparator { get; set; }

        /// <summary>
        /// Colour per contract state id.
        /// </summary>
        public Dictionary<Guid, Color> StateColorDictionary { get; set; }

        public bool DisplayGridOnlyInAmounts { get; set; }

        public bool SkipSubSumsInExportByCC { get; set; }

        public bool DisplayGridOnlyInAmounts_FilterOutPersonalCC { get; set; }

        public bool DisplayGridOnlyInAmounts_FilterOutProductCC { get; set; }

        public string AccountantExporterType { get; set; }

        /// <summary>
        /// Upper limit of the total amount per contract type key.
        /// </summary>
        public Dictionary<string, double> MaximalTotalAmountForContractType { get; set; }

        /// <summary>
        /// Per key, the custom field id whose values are checked against the budget.
        /// </summary>
        public Dictionary<string, Guid> CustomFieldTakenForValidationOfBudget { get; set; }

        /// <summary>
        /// Per custom field, the maximum value allowed within a date range.
        /// </summary>
        public List<ContracSettingMaxCFValue> MaxCFValueInPeriod { get; set; }

        public bool DontDisplayDialogWhenAutoEraseAmounts { get; set; }

        /// <summary>
        /// Keys of states that are not counted against the budget.
        /// </summary>
        public List<string> ListOfStatesOutOfBudget { get; set; }

        /// <summary>
        /// Contract type keys that can have a parent contract.
        /// </summary>
        public List<string> ContractTypesWithParents { get; set; }

        public string PrintSeparatorForMultiValue { get; set; }

        /// <summary>
        /// Null leaves the number of decimal digits in print at the default.
        /// </summary>
        public int? PrintNumberDecimalDigits { get; set; }

        /// <summary>
        /// Contract type keys that require a parent contract.
        /// </summary>
        public List<string> MandatoryParentForContractType { get; set; }

        public bool HideBUMInContractDetail { get; set; }

        public bool ShowManufacturerAndProductInContractDetail { get; set; }

        public bool ShowAttachmentsInDetail { get; set; }

        public bool DoNotPreselectCurrentUserAsSearchUser { get; set; }

        /// <summary>
        /// defines list of contract types (keys) that if they are cloned thay set themselved as parent contract in the clonned contracts
        /// </summary>
        [DisplayName("Contract types (keys) that set themselves as parent for clonned contracts")]
        [Description(
            "defines list of contract types (keys) that if they are cloned thay set themselved as parent contract in the clonned contracts")]
        public List<string>? CopyParentIntoClonCoTypes { get; set; }

        /// <summary>
        /// defines default amounts by CoType
        /// </summary>
        public List<DefaultAmountForCoType> DefaultAmountsByCoTypeForCC { get; set; }

        /// <summary>
        /// Type name of a custom contract calculator.
        /// </summary>
        public string CustomContractCalculatorClass { get; set; }

        public bool ShowTrialsInContractDetail { get; set; }

        public bool ShowMaximized { get; set; }


        /// <summary>
        /// define pairs of CF and Gridview Catalogue items as Dict<CfId, GridViewCatalogue.Id>
        /// </summary>
        public Dictionary<Guid, Guid> CustomFieldDynamicProfilePairs { get; set; }

        /// <summary>
        /// define pairs of User CF and Dynamic GridView profile as Dict<CF_ID, GridViewProfile.Id>"
        /// </summary>
        public Dictionary<Guid, Guid> CustomFieldUserProfilePairs { get; set; }

        /// <summary>
        /// Cost center used by the data processor when no other is given.
        /// </summary>
        public Guid DataProcessor_DefaultCostCenterId { get; set; }


        /// <summary>
        /// define pairs of parent/child CoTypes for which the show ERP User attribute in search form
        /// </summary>
        public List<KeyValuePair<string, string>> ParentChildTypePairs { get; set; }

        /// <summary>
        /// list of keys of fields that are skipped during amount check procedure
        /// </summary>
        [DisplayName("Skip check fields")]
        [Description("list of keys of fields that are skipped during amount check procedure")]
        public List<string>? DontCheckAmountFields { get; set; }

        /// <summary>
        /// maximum  amount entries count that can be added
        /// </summary>
        [DisplayName("Maximum entries count")]
        [Description("maximum  amount entries count that can be added")]
        public int MaxEntriesCount { get; set; }

        /// <summary>
        /// hides amount tab on CZ environment
        /// </summary>
        [DisplayName("Hide Amount Tab CZ")]
        [Description("hides amount tab on CZ environment")]
        public bool HideAmountCZTab { get; set; }

        /// <summary>
        /// Names of toolbar buttons to hide in each view.
        /// </summary>
        public List<string> HiddenContractToolbarButtons { get; set; }

        public List<string> HiddenToolbarButtons { get; set; }

        public List<string> HiddenDetailToolbarButtons { get; set; }

        public bool HideBUM { get; set; }

        public bool HideContractNumber { get; set; }

        public List<string> OwnerUPKeysForPrint { get; set; }

        public bool AddCurrencySignToGridColumns { get; set; }
        

        public string ParentContractDisplayNameQuery { get; set; }


        /// <summary>
        ///  define pairs of "source" and "profting" CO Type keys as Dict<CO Type source Key, CO Type profting Key>
        /// </summary>
        public List<KeyValuePair<string, string>> CommissionSourceProfitingTypePairs { get; set; }


        /// <summary>
        /// default company bank account IBAN
        /// </summary>
        public string CompanyBankAccountIban { get; set; }

        /// <summary>
        /// Email action settings, keyed by action name.
        /// </summary>
        public Dictionary<string, SendEmailActionConfiguration> SendEmailActionConfigurations { get; set; }

        public bool CheckOnlineOnOpen { get; set; }

        /// <summary>
        /// Pairs of parent and child type keys that are checked against the supplier database.
        /// </summary>
        public List<KeyValuePair<string, string>> ChildTypeTargetsFromDatabaseSupplierCheck { get; set; }

        public string PDFSignRendererCodePage { get; set; }

        public string PDFSignRendererDateTimeFormat { get; set; }

        public bool ShowCoFieldsInSearchConfigInGroupboxes { get; set; }
    }
}
