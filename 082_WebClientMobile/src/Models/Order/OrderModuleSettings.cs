/*
 * Holds the configuration for the order module: what may be edited or allowed, such as discounts,
 * prices, amounts, scanning and offline use, and what the UI shows at summary and item level. Most
 * members are bools, so an unset flag reads as false. A few carry other shapes: strings with
 * configuration text, nullable Guids naming profile fields, lists of Guid and text pairs, an enum
 * of special offer types and untyped objects. The class has no logic; code that reads it decides
 * what each value does.
 */
using Dalnetix.TransferOrder.Common;
using System;
using System.Collections.Generic;

namespace WebClient.Mobile.Models.Order
{
    public class OrderModuleSettings
    {
        public bool Distributor { get; set; }
        public bool SecondDistributor { get; set; }
        public bool Email { get; set; }
        public bool DistribNumber { get; set; }
        public bool Pharmacist { get; set; }
        public bool AllowPharmacistEmail { get; set; }
        public bool AllowPriceEdit { get; set; }
        public bool AllowAmount { get; set; }
        public bool AllowProductEan { get; set; }
        public bool AllowCashDiscount { get; set; }
        public bool ShowSummaryCashDiscount { get; set; }
        public bool ShowItemCashDiscount { get; set; }
        public bool AllowDiscount { get; set; }
        /// <summary>
        /// Number of decimal places for discounts; it reads as 0 when not set.
        /// </summary>
        public int DiscountDecimalPlaces { get; set; }
        public bool AllowDiscountNoLeg { get; set; }
        public bool TrackDiscountNoLegChanges { get; set; }
        public bool AllowTotalPriceDiscount { get; set; }
        public bool AllowOrderDeliverySplit { get; set; }
        public bool ShowTotalPriceSlider { get; set; }
        public bool ShowRatios { get; set; }
        public bool ShowProductPrice { get; set; }
        /// <summary>
        /// Typed as Object, so any shape can be stored here; readers must cast or serialize it and
        /// handle null.
        /// </summary>
        public Object CalculationSettings { get; set; }
        public bool AllowDiscountEdit { get; set; }
        public bool ShowDiscountCalculator { get; set; }
        /// <summary>
        /// Initializer and DefaultAction are untyped too; nothing in this class constrains what
        /// they hold.
        /// </summary>
        public Object Initializer { get; set; }
        public Object DefaultAction { get; set; }
        public bool TodayAsDefault { get; set; }
        public bool AllowFreePcsSlider { get; set; }
        public bool AllowPromotedProducts { get; set; }

        // UI settings
        public bool ShowBruttoValue { get; set; }
        public bool ShowTotalPieces { get; set; }
        public bool ShowNetValue { get; set; }
        public bool ShowAvgDiscount { get; set; }
        public bool ShowProfit { get; set; }
        public bool ShowDiscountValue { get; set; }
        public bool ShowSecondNote { get; set; }
        public bool ShowItemBruttoPrice { get; set; }
        public bool ShowItemNetPrice { get; set; }
        public bool ShowItemDiscountPrice { get; set; }
        public bool ShowItemDiscountValue { get; set; }
        public bool ShowItemTotalDiscount2 { get; set; }
        public bool ShowItemDiscountNoLeg { get; set; }
        public bool ShowItemTotalAmount { get; set; }
        public bool ShowItemFreeAmount { get; set; }
        public bool ShowItemAmount { get; set; }
        public bool ShowIco { get; set; }
        public bool ShowItemSpecialOffer { get; set; }
        public bool ShowItemBrand { get; set; }
        public bool ShowItemBrandInSummary { get; set; }
        public bool ShowItemType { get; set; }
        public bool ShowItemTotalNetProfit { get; set; }
        public bool EditBestRatios { get; set; }
        public bool ShowMotivations { get; set; }
        public bool ShowDueDateUserType { get; set; }
        public bool ShowShippingDate { get; set; }
        public bool ShowBillToAddress { get; set; }
        public bool ShowOrderNumber { get; set; }
        public bool ShowCustomerHeader { get; set; }
        public bool ShowCustomerPhone { get; set; }
        public bool ShowCustomerEmail { get; set; }
        public bool AutoFillDistribCode { get; set; }
        public bool AllowOffline { get; set; }
        public bool AllowStockInfo { get; set; }
        public bool ShowAvailableProductsSwitch { get; set; }
        public bool AllowItemProductInfo { get; set; }
        public bool AllowItemInfo { get; set; }
        public bool ShowItemTotals { get; set; }
        public bool ShowInfoSpecialOffer { get; set; }
        public bool ShowWarningSpecialOffer { get; set; }
        /// <summary>
        /// Kept as a string rather than a date or number; its format is not defined in this class.
        /// </summary>
        public String DefaultPaymentDueDate { get; set; }
        /// <summary>
        /// Nullable Guids that stay null when no profile field is named for preloading the due date
        /// or payment type.
        /// </summary>
        public Guid? PreloadPaymentDueDateFromProfile { get; set; }
        public Guid? PreloadPaymentTypeFromProfile { get; set; }
        /// <summary>
        /// Both hold product type values as plain strings; they are not parsed or validated here.
        /// </summary>
        public String DisableFreePiecesForProductType { get; set; }
        public String DisableFidelityDiscountForProductType { get; set; }
        /// <summary>
        /// Paired with EditDisabledFidDiscountForProductTypeProfileId below; this class does not
        /// require both to be set together.
        /// </summary>
        public String EditDisabledFidDiscountForProductTypeProfileValue { get; set; }
        public Guid? EditDisabledFidDiscountForProductTypeProfileId { get; set; }
        /// <summary>
        /// Lists of Guid and text pairs; a List allows repeated keys, so nothing here keeps one
        /// entry per Guid.
        /// </summary>
        public List<KeyValuePair<Guid, String>> DueDateUserType { get; set; }
        public List<KeyValuePair<Guid, String>> StateColors { get; set; }
        /// <summary>
        /// Configuration carried as raw strings; none of the three is parsed or validated in this
        /// class.
        /// </summary>
        public String JsCustomCalculation { get; set; }
        public String CalculationFactoryConfiguration { get; set; }
        public String ValidationConfiguration { get; set; }
        public bool ShowSummaryTotalLeveled { get; set; }
        public bool ShowSummaryDiscountParcial1 { get; set; }
        public bool ShowSummaryDiscountParcial2 { get; set; }
        public bool IgnoreMaximalDiscountRestriction { get; set; }
        public bool ShowSummaryAppliedDiscount { get; set; }
        public bool ShowSummaryAppliedDiscount2 { get; set; }
        public bool ShowSummaryTotalDiscount2 { get; set; }
        /// <summary>
        /// Holds a SpecialOfferTypes value and falls back to that enum's zero value when not set.
        /// </summary>
        public SpecialOfferTypes SpecialOfferAllTypes { get; set; }
        public Boolean ShowProductsInGroups { get; set; }
        /// <summary>
        /// Group name text that sits beside the ShowProductsInGroups flag; it may stay null.
        /// </summary>
        public String DefaultProductGroupName { get; set; }
        public bool ShowDaySummary { get; set; }
        public bool AllowProductIdno2 { get; set; }
        public bool AllowSearchByScan { get; set; }
        public bool UseCalculatorOnProductList { get; set; }
        public bool ShowChangeHistory { get; set; }
        public bool PopulateFromLastOrder { get; set; }
    }
}
