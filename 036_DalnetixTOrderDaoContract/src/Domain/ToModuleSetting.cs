/*
 * Gives typed, read-only access to a module's settings document, which is registered under the
 * fixed key MOBILE_TO_SETTINGS. An instance is built from an existing ModuleSetting by taking over
 * its Data. After that, each property looks up one named entry and converts its text to a bool,
 * int, decimal, Guid or list, or returns it as plain text. Most lookups go through GetValueFromSet
 * inside the ui-settings set; a few use GetBoolValue, GetIdListValue or GetKeyListValueFromSet,
 * and HistoryTranslations walks the XML itself. Nothing is cached in this class: every read
 * repeats the lookup and the parse, so malformed text throws on the read that meets it, not at
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Domain;
using System.Xml.Linq;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TOrder.Dao.Contract.Domain
{
    /// <summary>
    /// Extends ModuleSetting with constants that name each setting entry and with properties that
    /// decode those entries. The constant strings are the names handed to the base-class lookups,
    /// so changing a constant changes which stored entry its property reads.
    /// </summary>
    public class ToModuleSetting : ModuleSetting
    {
        /// <summary>
        /// Name of the set that nearly every property below passes as the first argument to
        /// GetValueFromSet or GetKeyListValueFromSet. The GetBoolValue and GetIdListValue
        /// properties and HistoryTranslations do not use it.
        /// </summary>
        public const string UiSettings = "ui-settings";
        public const string PriceHistory = "price-history";
        public const string JsCustomValidation = "js-custom-validation";
        public const string JsCustomCalculation = "js-custom-calculation";
        public const string MaxItemDiscount = "max-item-discount";
        public const string Recalculate = "recalculate";
        public const string Revalidate = "revalidate";
        public const string FSMSettings = "fsm-settings";
        public const string FSMType = "fsm-type";
        public const string AllowedFSMTypes = "allowed-fsm-types";
        public const string AllowDistributorKey = "allow-distributor";
        public const string AllowSecondDistributorKey = "allow-second-distributor";
        public const string AllowDistributorCodeKey = "allow-distributor-code";
        public const string AllowDistributorEmailKey = "allow-distributor-email";
        public const string AllowPharmacistKey = "allow-pharmacist";
        public const string AllowPharmacistEmailKey = "allow-pharmacist-email";
        public const string AllowPriceEditKey = "allow-price-edit";
        public const string AllowAmountKey = "allow-amount";
        public const string AllowProductEanKey = "allow-product-ean";
        public const string AllowCashDiscountKey = "allow-cash-discount";
        public const string ShowSummaryCashDiscountKey = "show-summary-cash-discount";
        public const string ShowItemCashDiscountKey = "show-item-cash-discount";
        public const string AllowDiscountKey = "allow-discount";
        public const string DiscountDecimalPlacesKey = "discount-decimal-places";
        public const string AllowDiscountEditKey = "allow-discount-edit";
        public const string ShowDiscountCalculatorKey = "show-discount-calculator";
        public const string AllowTotalPriceDiscountKey = "allow-totalprice-discount";
        public const string AllowOrderDeliverySplitKey = "allow-order-delivery-split";
        public const string CalculateBestRatioKey = "calculate-best-ratio";
        public const string ShowTotalpriceSliderKey = "show-totalprice-slider";
        public const string ShowRatiosKey = "show-ratios";
        public const string ShowProductPriceKey = "show-product-price";
        public const string Initializer = "initializer";
        public const string DefaultFirstAction = "default-first-action";
        public const string DefaultNewAction = "default-new-action";
        public const string TodayAsDefaultKey = "today-as-default";
        public const string AllowFreePcsSliderKey = "allow-free-pcs-slider";
        public const string UseProductSelectorKey = "use-product-selector";
        public const string ShowBruttoValueKey = "show-brutto-value";
        public const string ShowTotalPiecesKey = "show-total-pieces";
        public const string ShowNetValueKey = "show-net-value";
        public const string ShowAvgDiscountKey = "show-average-discount";
        public const string ShowProfitKey = "show-profit";
        public const string ShowDiscountValueKey = "show-discount-value";
        public const string ShowSecondNoteKey = "show-second-note";
        public const string ShowItemBruttoPriceKey = "show-item-brutto-price";
        public const string ShowItemNetPriceKey = "show-item-net-price";
        public const string ShowItemDiscountPriceKey = "show-item-discount-price";
        public const string ShowItemDiscountValueKey = "show-item-discount-value";
        public const string ShowItemTotalDiscount2Key = "show-item-totaldiscount2";
        public const string ShowItemTotalAmountKey = "show-item-total-amount";
        public const string ShowItemFreeAmountKey = "show-item-free-amount";
        public const string ShowItemAmountKey = "show-item-amount";
        public const string ShowIcoKey = "show-ico";
        public const string ShowItemSpecialOfferKey = "show-item-special-offer";
        public const string ShowItemBrandKey = "show-item-brand";
        public const string ShowItemBrandInSummaryKey = "show-item-brand-in-summary";
        public const string SaveCalculatedDiscountKey = "save-calculated-discount";
        public const string UseCalculatorOnProductListKey = "use-calculator-on-product-list";
        public const string DistributorChainDfitemKey = "distributor-chain-dfitem";
        public const string AllowedGroupsKey = "allowed-groups";
        public const string AllowedToStateIdsForCustomerCodesSearchKey = "allowed-to-state-ids-for-customer-codes-search";
        public const string EditBestRatiosKey = "edit-best-ratios";
        public const string SpecialOfferTypesKey = "special-offer-types";
        public const string InfoSpecialOfferTypesKey = "info-special-offer-types";
        public const string WarningSpecialOfferTypesKey = "warning-special-offer-types";
        public const string ShowInfoSpecialOfferKey = "show-info-special-offer";
        public const string ShowWarningSpecialOfferKey = "show-warning-special-offer";
        public const string ShowBillToInstutionProfilesKey = "show-bill-to-institution-profiles";
        public const string PreloadPaymentDueDateFromProfile_UseBillToInstitutionKey = "preload-payment-duedate-from-profile-use-bill-to-institution";
        public const string ExplicitListOfBillToInstitutionsKey = "explicit-list-of-bill-to-institutions";
        public const string AutoFillDistribCodeKey = "autofill-distribcode";
        public const string AllowPromotedProductsKey = "allow-promoted-products";
        public const string AllowOfflineKey = "allow-offline";
        public const string HistoryDaysForTemplateFilterKey = "history-days-for-template-filter";
        public const string HistoryDaysForInstitutionDetailKey = "history-days-for-institution-detail";
        public const string AllowStockInfoKey = "allow-stock-info";
        public const string ShowAvailableProductsSwitchKey = "show-available-products-switch";
        public const string AllowItemProductInfoKey = "allow-item-product-info";
        public const string AllowItemInfoKey = "allow-item-info";
        public const string ShowItemTotalsKey = "show-item-totals";
        public const string PaymentDueDateAvailableForUserTypeKey = "payment-due-date-available-value-for-user-type";
        public const string DefaultPaymentDueDateKey = "default-payment-duedate";
        public const string PreloadPaymentDueDateFromProfileKey = "preload-payment-duedate-from-profile-id";
        public const string PreloadPaymentTypeFromProfileKey = "preload-payment-type-from-profile-id";
        public const string ShowMotivationsKey = "show-motivations";
        public const string ShowDueDateUserTypeKey = "show-duedate-usertype";
        public const string ShowShippingDateKey = "show-shipping-date";
        public const string ShowBillToAddressKey = "show-bill-to-address";
        public const string ProfileidtodisplayonTOdetailKey = "profile-id-to-display-on-TO-detail";
        public const string AllowDiscountNoLegKey = "allow-discount-noleg";
        public const string TrackDiscountNoLegChangesKey = "track-discount-noleg-changes";
        public const string ShowItemDiscountNoLegKey = "show-item-discount-noleg";
        public const string DisableFreePiecesForProductTypeKey = "disable-free-pieces-for-product-type-key";
        public const string DisableFidelityDiscountForProductTypeKey = "disable-fidelity-discount-for-product-type-key";
        public const string EditDisabledFidDiscountForProductTypeProfileValueKey = "edit-disabled-fid-discount-for-product-type-profile-value";
        public const string EditDisabledFidDiscountForProductTypeProfileIdKey = "edit-disabled-fid-discount-for-product-type-profile-id";
        public const string ShowItemTypeKey = "show-item-type";
        public const string DefaultItemDiscountForProductTypeKey = "default-item-discount-for-product-type";
        public const string ShowItemTotalNetProfitKey = "show-item-total-netprofit";
        public const string ShowCalculatorMessageKey = "show-calculator-message";
        public const string ShowOrderNumberKey = "show-order-number";
        public const string ShowCustomerHeaderKey = "show-customer-header";
        public const string ShowCustomerPhoneKey = "show-customer-phone";
        public const string ShowCustomerEmailKey = "show-customer-email";
        public const string ShowActualTotalValueKey = "show-actual-total-value";
        public const string ShowActualTotalDiscountKey = "show-actual-total-discount";
        public const string StateColorKey = "state-color";
        public const string ShowSummaryTotalLeveledKey = "show-summary-totalleveled";
        public const string ShowSummaryDiscountParcial1Key = "show-summary-discountparcial1";
        public const string ShowSummaryDiscountParcial2Key = "show-summary-discountparcial2";
        public const string IgnoreMaximalDiscountRestrictionKey = "ignore-maximaldiscount-restriction";
        public const string ShowSummaryAppliedDiscountKey = "show-summary-applieddiscount";
        public const string ShowSummaryAppliedDiscount2Key = "show-summary-applieddiscount2";
        public const string ShowSummaryTotalDiscount2Key = "show-summary-totaldiscount2";
        public const string RunPreCalculateOnProductListKey = "run-precalculate-on-product-list";
        public const string ShowProductsInGroupsKey = "show-products-in-groups";
        public const string RemoveB2BInactiveProductsKey = "remove-inactive-b2b-products";
        public const string DefaultProductGroupNameKey = "default-product-group-name";
        public const string ShowDaySummaryKey = "show-day-summary";
        public const string AllowProductIdno2Key = "allow-product-idno2";
        public const string AllowSearchByScanKey = "allow-search-by-scan";
        public const string AllowStockInfoWithoutDistributorCodeKey = "allow-stock-info-without-distributor-code";
        public const string MandatoryCompletedActivityTypesInDayKey = "mandatory-completed-activity-types-in-day";
        public const string KeepB2BInactiveProductsKey = "keep-b2b-inactive-products";
        public const string HistoryTranslationsKey = "history-translations";
        public const string PopulateFromLastOrderKey = "populate-from-last-order";

        /// <summary>
        /// Fixed identifier of this settings kind, overriding the base member. Every instance
        /// returns the same text, whatever its Data holds.
        /// </summary>
        public override string SettingsKey
        {
            get
            {
                return "MOBILE_TO_SETTINGS";
            }
        }

        /// <summary>
        /// Adopts the Data of an already loaded ModuleSetting so the typed properties read the same
        /// settings content. Only Data is assigned here, and a null ms throws
        /// NullReferenceException at this access.
        /// </summary>
        public ToModuleSetting(ModuleSetting ms)
        {
            Data = ms.Data;
        }

        /// <summary>
        /// Reads allow-distributor from ui-settings. A null lookup result gives false without any
        /// parsing; otherwise bool.Parse decides. It accepts true or false in any letter case, with
        /// surrounding white space, and throws FormatException for text such as 1 or yes. Most
        /// flags below follow this absent-means-false rule.
        /// </summary>
        public bool AllowDistributor
        {
            get
            {
                var valueA = GetValueFromSet(UiSettings, AllowDistributorKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// Uses the same absent-means-false decoding as AllowDistributor, applied to
        /// allow-second-distributor.
        /// </summary>
        public bool AllowSecondDistributor
        {
            get
            {
                var valueA = GetValueFromSet(UiSettings, AllowSecondDistributorKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// An absent allow-distributor-code gives false; present text must parse as a boolean or
        /// the read throws.
        /// </summary>
        public bool AllowDistributorCode
        {
            get
            {
                var valueA = GetValueFromSet(UiSettings, AllowDistributorCodeKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// False unless allow-distributor-email is present and parses as true.
        /// </summary>
        public bool AllowDistributorEmail
        {
            get
            {
                var valueA = GetValueFromSet(UiSettings, AllowDistributorEmailKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// Absent allow-pharmacist gives false; a value of True or true gives true.
        /// </summary>
        public bool AllowPharmacist
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, AllowPharmacistKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// Reads allow-pharmacist-email with the null-means-false rule; any non-boolean text throws
        /// FormatException here.
        /// </summary>
        public bool AllowPharmacistEmail
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, AllowPharmacistEmailKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// Price editing stays off unless allow-price-edit is explicitly true.
        /// </summary>
        public bool AllowPriceEdit
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, AllowPriceEditKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// Unlike most flags, a missing allow-amount yields true. The null check short-circuits the
        /// OR before bool.Parse runs, so only an explicit false gives false.
        /// </summary>
        public bool AllowAmount
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, AllowAmountKey);
                return valueA == null || bool.Parse(valueA);
            }
        }

        /// <summary>
        /// allow-product-ean defaults to false when absent; otherwise it is parsed as a boolean.
        /// </summary>
        public bool AllowProductEan
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, AllowProductEanKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// False when allow-cash-discount is absent, else the parsed boolean.
        /// </summary>
        public bool AllowCashDiscount
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, AllowCashDiscountKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// show-summary-cash-discount is read on its own, so it does not depend on
        /// AllowCashDiscount in this class.
        /// </summary>
        public bool ShowSummaryCashDiscount
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowSummaryCashDiscountKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// Parses show-item-cash-discount, with false as the default for an absent entry.
        /// </summary>
        public bool ShowItemCashDiscount
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowItemCashDiscountKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// allow-discount is off unless present and true.
        /// </summary>
        public bool AllowDiscount
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, AllowDiscountKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// Parses discount-decimal-places as an int and caps it at 3, so 2 gives 2 and 5 gives 3,
        /// while an absent entry gives 0. Only the upper bound is applied, so -1 comes back as -1,
        /// and non-numeric text throws FormatException.
        /// </summary>
        public int DiscountDecimalPlaces
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, DiscountDecimalPlacesKey);
                return valueA != null ? Math.Min(int.Parse(valueA), 3) : 0;
            }
        }

        /// <summary>
        /// Defaults to true. Because string.IsNullOrEmpty is used, an empty value also counts as
        /// absent instead of reaching bool.Parse, as it would in the null-only checks elsewhere.
        /// </summary>
        public bool AllowDiscountEdit
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, AllowDiscountEditKey);
                return string.IsNullOrEmpty(valueA) ? true : bool.Parse(valueA);
            }
        }

        /// <summary>
        /// An absent or empty show-discount-calculator gives false; any other text goes to
        /// bool.Parse.
        /// </summary>
        public bool ShowDiscountCalculator
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowDiscountCalculatorKey);
                return string.IsNullOrEmpty(valueA) ? false : bool.Parse(valueA);
            }
        }

        /// <summary>
        /// allow-totalprice-discount follows the absent-means-false rule.
        /// </summary>
        public bool AllowTotalPriceDiscount
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, AllowTotalPriceDiscountKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// False unless allow-order-delivery-split parses as true.
        /// </summary>
        public bool AllowOrderDeliverySplit
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, AllowOrderDeliverySplitKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// Reads the key spelled show-totalprice-slider; false when absent.
        /// </summary>
        public bool ShowTotalPriceSlider
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowTotalpriceSliderKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// Defaults to true when show-product-price is absent; only an explicit false gives false.
        /// </summary>
        public bool ShowProductPrice
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowProductPriceKey);
                return valueA == null || bool.Parse(valueA);
            }
        }

        /// <summary>
        /// An absent or empty show-ratios gives true; other text is parsed as a boolean.
        /// </summary>
        public bool ShowRatios
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowRatiosKey);
                return string.IsNullOrEmpty(valueA) ? true : bool.Parse(valueA);
            }
        }

        /// <summary>
        /// today-as-default is false unless present and true.
        /// </summary>
        public bool TodayAsDefault
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, TodayAsDefaultKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// allow-free-pcs-slider defaults to false when absent.
        /// </summary>
        public bool AllowFreePcsSlider
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, AllowFreePcsSliderKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// False when show-brutto-value is missing; otherwise the parsed boolean.
        /// </summary>
        public bool ShowBruttoValue
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowBruttoValueKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// Parses show-total-pieces, with false as the default.
        /// </summary>
        public bool ShowTotalPieces
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowTotalPiecesKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// show-net-value follows the absent-means-false rule.
        /// </summary>
        public bool ShowNetValue
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowNetValueKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// Reads the key show-average-discount, whose text differs from the property name; false
        /// when absent.
        /// </summary>
        public bool ShowAvgDiscount
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowAvgDiscountKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// show-profit gives true only when present and parsing as true.
        /// </summary>
        public bool ShowProfit
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowProfitKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// False unless show-discount-value is set to a true boolean.
        /// </summary>
        public bool ShowDiscountValue
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowDiscountValueKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// show-second-note defaults to false when absent.
        /// </summary>
        public bool ShowSecondNote
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowSecondNoteKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// Parses show-item-brutto-price, with false as the default.
        /// </summary>
        public bool ShowItemBruttoPrice
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowItemBruttoPriceKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// show-item-net-price is false when absent.
        /// </summary>
        public bool ShowItemNetPrice
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowItemNetPriceKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// show-item-discount-price follows the absent-means-false rule.
        /// </summary>
        public bool ShowItemDiscountPrice
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowItemDiscountPriceKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// False unless show-item-discount-value parses as true.
        /// </summary>
        public bool ShowItemDiscountValue
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowItemDiscountValueKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// Reads show-item-totaldiscount2; false when absent.
        /// </summary>
        public bool ShowItemTotalDiscount2
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowItemTotalDiscount2Key);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// show-item-total-amount defaults to false.
        /// </summary>
        public bool ShowItemTotalAmount
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowItemTotalAmountKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// False when show-item-free-amount is absent; otherwise the parsed boolean.
        /// </summary>
        public bool ShowItemFreeAmount
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowItemFreeAmountKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// show-item-amount is off by default. AllowAmount, by contrast, defaults to true.
        /// </summary>
        public bool ShowItemAmount
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowItemAmountKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// Parses show-calculator-message, with false when the entry is missing.
        /// </summary>
        public bool ShowCalculatorMessage
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowCalculatorMessageKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// show-order-number defaults to false.
        /// </summary>
        public bool ShowOrderNumber
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowOrderNumberKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// show-customer-header gives true only for an explicit true.
        /// </summary>
        public bool ShowCustomerHeader
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowCustomerHeaderKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// show-customer-phone is read on its own, so it does not depend on ShowCustomerHeader
        /// here.
        /// </summary>
        public bool ShowCustomerPhone
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowCustomerPhoneKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// show-customer-email follows the absent-means-false rule.
        /// </summary>
        public bool ShowCustomerEmail
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowCustomerEmailKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// Reads show-ico; false when absent.
        /// </summary>
        public bool ShowIco
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowIcoKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// show-item-special-offer defaults to false when absent.
        /// </summary>
        public bool ShowItemSpecialOffer
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowItemSpecialOfferKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// False unless show-item-brand parses as true.
        /// </summary>
        public bool ShowItemBrand
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowItemBrandKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// show-item-brand-in-summary is read on its own, not combined with ShowItemBrand.
        /// </summary>
        public bool ShowItemBrandInSummary
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowItemBrandInSummaryKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// Parses show-item-discount-noleg, with false as the default.
        /// </summary>
        public bool ShowItemDiscountNoLeg
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowItemDiscountNoLegKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// Converts distributor-chain-dfitem to a Guid with the Guid string constructor, or returns
        /// null when absent. Text that is not in a Guid format throws FormatException on every
        /// read.
        /// </summary>
        public Guid? DistributorChainDfitem
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, DistributorChainDfitemKey);
                return valueA != null ? new Guid(valueA) : null;
            }
        }

        /// <summary>
        /// edit-best-ratios is false when absent.
        /// </summary>
        public bool EditBestRatios
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, EditBestRatiosKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// show-motivations follows the absent-means-false rule.
        /// </summary>
        public bool ShowMotivations
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowMotivationsKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// Reads show-duedate-usertype; false unless present and true.
        /// </summary>
        public bool ShowDueDateUserType
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowDueDateUserTypeKey);
                return valueA != null && bool.Parse(valueA);
            }
        }
   
        /// <summary>
        /// show-shipping-date defaults to false.
        /// </summary>
        public bool ShowShippingDate
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowShippingDateKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// False when show-bill-to-address is missing.
        /// </summary>
        public bool ShowBillToAddress
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowBillToAddressKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// allow-discount-noleg is off unless explicitly true.
        /// </summary>
        public bool AllowDiscountNoLeg
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, AllowDiscountNoLegKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// track-discount-noleg-changes is read on its own, not gated by AllowDiscountNoLeg in this
        /// class.
        /// </summary>
        public bool TrackDiscountNoLegChanges
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, TrackDiscountNoLegChangesKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// Reads autofill-distribcode; false when absent.
        /// </summary>
        public bool AutoFillDistribCode
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, AutoFillDistribCodeKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// show-actual-total-value defaults to false.
        /// </summary>
        public bool ShowActualTotalValue
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowActualTotalValueKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// False unless show-actual-total-discount parses as true.
        /// </summary>
        public bool ShowActualTotalDiscount
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowActualTotalDiscountKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// Returned as raw text without parsing, so callers get null when the entry is absent and
        /// must read its format themselves.
        /// </summary>
        public string DefaultPaymentDueDate
        {
            get
            {
                return GetValueFromSet(UiSettings, DefaultPaymentDueDateKey);
            }
        }

        /// <summary>
        /// Parses preload-payment-duedate-from-profile-id as a Guid, or returns null when absent; a
        /// malformed value throws FormatException.
        /// </summary>
        public Guid? PreloadPaymentDueDateFromProfile
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, PreloadPaymentDueDateFromProfileKey);
                return valueA != null ? new Guid(valueA) : null;
            }
        }

        /// <summary>
        /// Uses the same Guid-or-null decoding, applied to preload-payment-type-from-profile-id.
        /// </summary>
        public Guid? PreloadPaymentTypeFromProfile
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, PreloadPaymentTypeFromProfileKey);
                return valueA != null ? new Guid(valueA) : null;
            }
        }

        /// <summary>
        /// Returns the stored text as is; no splitting or parsing is done here.
        /// </summary>
        public string DisableFreePiecesForProductType
        {
            get
            {
                return GetValueFromSet(UiSettings, DisableFreePiecesForProductTypeKey);
            }
        }

        /// <summary>
        /// Returns the raw text of its entry, with null passed through when absent.
        /// </summary>
        public string DisableFidelityDiscountForProductType
        {
            get
            {
                return GetValueFromSet(UiSettings, DisableFidelityDiscountForProductTypeKey);
            }
        }

        /// <summary>
        /// Returns the profile value as unparsed text; the matching profile id is decoded
        /// separately, as a Guid, below.
        /// </summary>
        public string EditDisabledFidDiscountForProductTypeProfileValue
        {
            get
            {
                return GetValueFromSet(UiSettings, EditDisabledFidDiscountForProductTypeProfileValueKey);
            }
        }

        /// <summary>
        /// Gives a Guid, or null when the entry is absent; invalid text throws FormatException.
        /// </summary>
        public Guid? EditDisabledFidDiscountForProductTypeProfileId
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, EditDisabledFidDiscountForProductTypeProfileIdKey);
                return valueA != null ? new Guid(valueA) : null;
            }
        }

        /// <summary>
        /// show-item-type is false when absent.
        /// </summary>
        public bool ShowItemType
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowItemTypeKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// Parses show-item-total-netprofit, with false as the default.
        /// </summary>
        public bool ShowItemTotalNetProfit
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowItemTotalNetProfitKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// allow-promoted-products follows the absent-means-false rule.
        /// </summary>
        public bool AllowPromotedProducts
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, AllowPromotedProductsKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// Defaults to true: a missing allow-offline leaves offline use allowed, and only an
        /// explicit false turns it off.
        /// </summary>
        public bool AllowOffline {
            get
            {
                string valueA = GetValueFromSet(UiSettings, AllowOfflineKey);
                return valueA == null || bool.Parse(valueA);
            }
        }

        /// <summary>
        /// False unless allow-stock-info is present and true.
        /// </summary>
        public bool AllowStockInfo
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, AllowStockInfoKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// show-available-products-switch defaults to false.
        /// </summary>
        public bool ShowAvailableProductsSwitch
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowAvailableProductsSwitchKey);
                return valueA != null && bool.Parse(valueA);
            }
        }
            
        /// <summary>
        /// Parses history-days-for-template-filter with decimal.Parse, which follows the current
        /// culture, so a fractional value must use that culture's separator; absent gives 30. The
        /// result is a decimal, while HistoryDaysForInstitutionDetail is an int.
        /// </summary>
        public decimal HistoryDaysForTemplateFilter
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, HistoryDaysForTemplateFilterKey);
                return valueA != null ? decimal.Parse(valueA) : 30;
            }
        }

        /// <summary>
        /// Uses int.Parse, with 30 when the entry is absent. A fractional value such as 7.5 throws
        /// FormatException here, although the template-filter setting accepts it.
        /// </summary>
        public int HistoryDaysForInstitutionDetail
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, HistoryDaysForInstitutionDetailKey);
                return valueA != null ? int.Parse(valueA) : 30;
            }
        }

        /// <summary>
        /// show-summary-totalleveled defaults to false.
        /// </summary>
        public bool ShowSummaryTotalLeveled
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowSummaryTotalLeveledKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// Reads show-summary-discountparcial1; false when absent.
        /// </summary>
        public bool ShowSummaryDiscountParcial1
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowSummaryDiscountParcial1Key);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// Reads show-summary-discountparcial2 on its own, with the same default as the parcial1
        /// flag.
        /// </summary>
        public bool ShowSummaryDiscountParcial2
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowSummaryDiscountParcial2Key);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// ignore-maximaldiscount-restriction is false unless explicitly true, so an absent entry
        /// keeps the restriction in force.
        /// </summary>
        public bool IgnoreMaximalDiscountRestriction
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, IgnoreMaximalDiscountRestrictionKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// False when show-summary-applieddiscount is missing.
        /// </summary>
        public bool ShowSummaryAppliedDiscount
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowSummaryAppliedDiscountKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// show-summary-applieddiscount2 follows the absent-means-false rule.
        /// </summary>
        public bool ShowSummaryAppliedDiscount2
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowSummaryAppliedDiscount2Key);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// Parses show-summary-totaldiscount2, with false as the default.
        /// </summary>
        public bool ShowSummaryTotalDiscount2
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowSummaryTotalDiscount2Key);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// allow-item-product-info is off when absent.
        /// </summary>
        public bool AllowItemProductInfo
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, AllowItemProductInfoKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// False unless allow-item-info parses as true.
        /// </summary>
        public bool AllowItemInfo
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, AllowItemInfoKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// Defaults to true when show-item-totals is absent; only an explicit false gives false.
        /// </summary>
        public bool ShowItemTotals
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowItemTotalsKey);
                return valueA == null || bool.Parse(valueA);
            }
        }

        /// <summary>
        /// show-info-special-offer defaults to false.
        /// </summary>
        public bool ShowInfoSpecialOffer
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowInfoSpecialOfferKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// False unless show-warning-special-offer parses as true.
        /// </summary>
        public bool ShowWarningSpecialOffer
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowWarningSpecialOfferKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// Passes the key list for special-offer-types from the ui-settings set straight through;
        /// GetKeyListValueFromSet runs again on every access.
        /// </summary>
        public IEnumerable<string> SpecialOfferTypes { get { return GetKeyListValueFromSet(UiSettings, SpecialOfferTypesKey); } }

        /// <summary>
        /// Returns the list stored under info-special-offer-types, read afresh on each access.
        /// </summary>
        public IEnumerable<string> InfoSpecialOfferTypes { get { return GetKeyListValueFromSet(UiSettings, InfoSpecialOfferTypesKey); } }

        /// <summary>
        /// Returns the list stored under warning-special-offer-types, read afresh on each access.
        /// </summary>
        public IEnumerable<string> WarningSpecialOfferTypes { get { return GetKeyListValueFromSet(UiSettings, WarningSpecialOfferTypesKey); } }

        /// <summary>
        /// show-products-in-groups is false when absent.
        /// </summary>
        public bool ShowProductsInGroups
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowProductsInGroupsKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// Read through GetBoolValue with only the key, not within the ui-settings set, so where it
        /// is found and what it gives when absent follow that base helper rather than the null
        /// check used above.
        /// </summary>
        public bool RemoveB2BInactiveProducts
        {
            get
            {
                return GetBoolValue(RemoveB2BInactiveProductsKey);
            }
        }

        /// <summary>
        /// Returned as unparsed text, null when absent.
        /// </summary>
        public string DefaultProductGroupName
        {
            get
            {
                return GetValueFromSet(UiSettings, DefaultProductGroupNameKey);
            }
        }

        /// <summary>
        /// show-day-summary follows the absent-means-false rule.
        /// </summary>
        public bool ShowDaySummary
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, ShowDaySummaryKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// Reads allow-product-idno2; false when absent.
        /// </summary>
        public bool AllowProductIdno2
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, AllowProductIdno2Key);
                return valueA != null && bool.Parse(valueA);
            }
        }
        
        /// <summary>
        /// False unless allow-search-by-scan parses as true.
        /// </summary>
        public bool AllowSearchByScan
        {
            get
            {
                string valueA = GetValueFromSet(UiSettings, AllowSearchByScanKey);
                return valueA != null && bool.Parse(valueA);
            }
        }

        /// <summary>
        /// Goes through GetBoolValue instead of the ui-settings lookup, like
        /// RemoveB2BInactiveProducts.
        /// </summary>
        public bool UseCalculatorOnProductList
        {
            get
            {
                return GetBoolValue(UseCalculatorOnProductListKey);
            }
        }

        /// <summary>
        /// Also read through GetBoolValue by key alone, independently of AllowStockInfo.
        /// </summary>
        public bool AllowStockInfoWithoutDistributorCode
        {
            get
            {
                return GetBoolValue(AllowStockInfoWithoutDistributorCodeKey);
            }
        }

        /// <summary>
        /// Read through GetBoolValue by key alone, so its default is whatever that helper gives.
        /// </summary>
        public bool PopulateFromLastOrder
        {
            get
            {
                return GetBoolValue(PopulateFromLastOrderKey);
            }
        }

        /// <summary>
        /// Collects the ids through GetIdListValue and copies them into a new List on each read, so
        /// changes to the returned list do not flow back into the settings.
        /// </summary>
        public IList<Guid> MandatoryCompletedActivityTypesInDay
        {
            get
            {
                return GetIdListValue(MandatoryCompletedActivityTypesInDayKey).ToList();
            }
        }

        /// <summary>
        /// Builds one HistoryTranslation per element found under the history-translations element
        /// directly beneath the document root, outside the ui-settings set.
        /// </summary>
        public List<HistoryTranslation> HistoryTranslations
        {
            get
            {
                XElement xElement = Data.Root.Element(HistoryTranslationsKey);
                // DescendantNodes reaches every depth, so nested elements each become an entry
                // too. Each element must carry the fsm-type-key, column-key and translation
                // attributes: a missing one makes Attribute return null, and .Value then throws
                // NullReferenceException. For example, one child with fsm-type-key a, column-key b
                // and translation c gives one entry built from a, b and c, in that order.
                if (xElement != null)
                {
                    return xElement.DescendantNodes()
                        .Where(n => n is XElement)
                        .Cast<XElement>()
                        .Select(keyEl => new HistoryTranslation(
                            keyEl.Attribute("fsm-type-key").Value,
                            keyEl.Attribute("column-key").Value,
                            keyEl.Attribute("translation").Value)).ToList();
                    }
                    // A missing history-translations element gives an empty list rather than null,
                    // so callers can enumerate the result without a null check.
                    return new List<HistoryTranslation>();
            }
        }
    }
}
