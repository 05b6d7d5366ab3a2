/*
 * Typed, read-only view over the expense diary's module settings. The constructor adopts the Data
 * of an existing ModuleSetting, and each property maps one string key constant to a base-class
 * lookup: GetBoolValue, GetValue, GetKeyListValue or GetIntValue. The keys are public constants,
 * so other code can reach settings that have no property here. Every property is get-only, so this
 * class never changes the stored settings. MirrorIncomeType is the only property that supplies its
 * own fallback value.
 */
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;

namespace Dalnetix.ExpenseDiary.Dao.Contract.Domain
{
    /// <summary>
    /// ModuleSetting class for settings of accounting entries
    /// </summary>
    public class EdModuleSetting : ModuleSetting
    {
        #region Keys of Setting entries

        /// <summary>
        /// Lookups use these strings, not the constant names. Changing a string means any value
        /// stored under the old string is no longer found.
        /// </summary>
        public const string TrackingDiaryEnabledKey = "tracking-diary-enabled";
        public const string CarRelatedExpTypesKey = "car-related-expense-type-list";
        public const string DefaultPaymentTypeKey = "default-payment-type";
        public const string DefaultIncomeTypeKey = "default-income-type";
        public const string DefaultExpenseTypeKey = "default-expense-type";
        /// <summary>
        /// These keys, together with PaymentTypeKey, ExpenseTypeKey, CcTypeKey and
        /// PreselectedCcTypeForExpenseTypeKey, have no typed property below. Code that needs them
        /// must read them through the constants.
        /// </summary>
        public const string MandatoryTargetForExpenseTypeCcTypeKey = "mandatory-target-for-expensetype-cctype";
        public const string DisableAddPersonForExpenseTypePaymentTypeKey = "disable-add-person-for-expensetype-and-paymenttype";
        public const string DisableAddInstitutionForExpenseTypePaymentTypeKey = "disable-add-institution-for-expensetype-and-paymenttype";
        public const string DisableEditDescTextForExpenseTypePaymentTypeKey = "disable-edit-desc-text-for-expensetype-and-paymenttype";
        public const string PaymentTypeKey = "paymenttype-key";
        public const string ExpenseTypeKey = "expensetype-key";
        public const string CcTypeKey = "cctype-key";
        public const string HiddenExpenseTypeListKey = "hidden-expense-type-list";
        public const string ManagerOnlyExpenseTypeListKey = "manager-only-expense-type-list";
        public const string ShowDueDateKey = "show-duedate";
        public const string ShowInvoiceNumberKey = "show-invoicenumber";
        public const string ShowInvoiceNumberOnCashKey = "show-invoicenumber-oncash";
        public const string ShowPaymentTypeKey = "show-paymenttype";
        public const string PaymentTypeTakenAsCashKey = "payment-type-taken-as-cash";
        public const string PaymentTypeTakenAsMoneyTransferKey = "payment-type-taken-as-moneytransfer";
        public const string CreateMirrorIncomeKey = "create-mirror-income";
        public const string MirrorIncomeTypeKey = "mirror-income-type";
        public const string PreselectedCcTypeForExpenseTypeKey = "preselected-cctype-for-expensetype";
        public const string ShowGeounitKey = "show-geounit";
        public const string GeounitIsMandatoryKey = "geounit-is-mandatory";
        public const string DisableGeounitForExpenseTypeKey = "disable-geounit-for-expense-type";
        

        public const string PeriodHistoryCountKey = "period-history-count";
        public const string ShowSupplierNameKey = "show-supplier-name";
        public const string IsMandatorySupplierNameKey = "is-mandatory-supplier-name";

        //Entries in diary
        public const string ShowApprovedByKey = "show-approved-by";
        public const string ShowApprovedDateKey = "show-approved-date";
        public const string ShowApprovedKey = "show-approved";
        public const string ShowReviewedByKey = "show-reviewed-by";
        public const string ShowReviewedNoteKey = "show-reviewed-note";
        public const string ShowReviewedDateKey = "show-reviewed-date";
        public const string ShowStateKey = "show-state";
        #endregion Keys of Setting entries
        #region Keys of entry type strings

        /// <summary>
        /// None of the entry-type settings keys is read by a property in this class. They exist
        /// here only as exported constants.
        /// </summary>
        public const string EntryTypeSettingsKey = "entry-type-settings";
        public const string EntryTypeSettingsKeyKey = "key";
        public const string EntryTypeSettingsAttachmentKey = "attachment";
        public const string EntryTypeSettingsAttachmentMandatoryKey = "attachment-mandatory";
        public const string EntryTypeSettingsAllowMultiCCKey = "allow-multi-cc";

        #endregion Keys of entry type strings

        /// <summary>
        /// Returns one fixed string for every instance, whatever Data holds.
        /// </summary>
        public override string SettingsKey
        {
            get { return "TRACKINGDIARY_SETTINGS"; }
        }

        /// <summary>
        /// The typed getters then read whatever ms held under each key. A null ms throws
        /// NullReferenceException when ms.Data is read.
        /// </summary>
        public EdModuleSetting(ModuleSetting ms)
        {
            Data = ms.Data;
        }

        public bool TrackingDiaryEnabled
        {
            // Every bool property goes through GetBoolValue, so how a missing or malformed value
            // maps to true or false is decided in ModuleSetting, not here.
            get { return GetBoolValue(TrackingDiaryEnabledKey); }
        }

        public IEnumerable<string> CarRelatedExpTypes
        {
            get { return GetKeyListValue(CarRelatedExpTypesKey); }
        }

        public string DefaultPaymentType
        {
            // Returns the stored string as is. Unlike MirrorIncomeType, no default is applied, so
            // a missing key yields whatever GetValue returns for absence.
            get { return GetValue(DefaultPaymentTypeKey); }
        }

        public string DefaultIncomeType
        {
            get { return GetValue(DefaultIncomeTypeKey); }
        }

        public string DefaultExpenseType
        {
            get { return GetValue(DefaultExpenseTypeKey); }
        }

        public IEnumerable<string> HiddenExpenseTypes
        {
            get { return GetKeyListValue(HiddenExpenseTypeListKey); }
        }

        public IEnumerable<string> ManagerOnlyExpenseTypes
        {
            get { return GetKeyListValue(ManagerOnlyExpenseTypeListKey); }
        }

        public bool ShowDueDate
        {
            get { return GetBoolValue(ShowDueDateKey); }
        }

        public bool ShowInvoiceNumber
        {
            get { return GetBoolValue(ShowInvoiceNumberKey); }
        }

        public bool ShowInvoiceNumberOnCash
        {
            get { return GetBoolValue(ShowInvoiceNumberOnCashKey); }
        }

        public IEnumerable<string> PaymentTypeTakenAsCash
        {
            get { return GetKeyListValue(PaymentTypeTakenAsCashKey); }
        }

        public IEnumerable<string> PaymentTypeTakenAsMoneyTransfer
        {
            get { return GetKeyListValue(PaymentTypeTakenAsMoneyTransferKey); }
        }

        public bool ShowPaymentType
        {
            get { return GetBoolValue(ShowPaymentTypeKey); }
        }

        public bool CreateMirrorIncome
        {
            get { return GetBoolValue(CreateMirrorIncomeKey); }
        }

        public string MirrorIncomeType
        {
            // The ?? operator replaces only null. If GetValue returns null for a missing key, the
            // result is "INC_CCPAYMENT". A stored empty string is returned unchanged, not
            // replaced.
            get { return GetValue(MirrorIncomeTypeKey) ?? "INC_CCPAYMENT"; }
        }

        public bool ShowGeounit
        {
            get { return GetBoolValue(ShowGeounitKey); }
        }

        public bool GeounitIsMandatory
        {
            get { return GetBoolValue(GeounitIsMandatoryKey); }
        }

        public IEnumerable<string> DisableGeounitForExpenseType
        {
            get { return GetKeyListValue(DisableGeounitForExpenseTypeKey); }
        }

        public int PeriodHistoryCount
        {
            // The value for a missing or non-numeric entry depends on GetIntValue in the base
            // class. This getter adds no default of its own.
            get { return GetIntValue(PeriodHistoryCountKey); }
        }
        public bool ShowSupplierName
        {
            get { return GetBoolValue(ShowSupplierNameKey); }
        }
        public bool IsMandatorySupplierName
        {
            get { return GetBoolValue(IsMandatorySupplierNameKey); }
        }
        public bool ShowApprovedBy
        {
            get { return GetBoolValue(ShowApprovedByKey); }
        }
        public bool ShowApprovedDate
        {
            get { return GetBoolValue(ShowApprovedDateKey); }
        }
        public bool ShowApproved
        {
            get { return GetBoolValue(ShowApprovedKey); }
        }
        public bool ShowReviewedBy
        {
            get { return GetBoolValue(ShowReviewedByKey); }
        }
        public bool ShowReviewedDate
        {
            get { return GetBoolValue(ShowReviewedDateKey); }
        }
        public bool ShowReviewedNote
        {
            get { return GetBoolValue(ShowReviewedNoteKey); }
        }
        public bool ShowState
        {
            get { return GetBoolValue(ShowStateKey); }
        }
    }
}
