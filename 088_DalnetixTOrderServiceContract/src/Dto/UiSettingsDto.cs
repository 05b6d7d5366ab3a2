/*
 * Carries the on/off switches and a few default values that the order GUI reads, as one mutable
 * settings object with public setters. Every member is a plain auto-property with no initializer.
 * A new instance therefore has all flags false, the number zero, and every nullable or list member
 * null until a caller fills them. Clone gives a shallow copy, so a caller can change flag values
 * on the copy without touching the source object's own flags.
 */
using Dalnetix.Core.Dto;
using System;
using System.Collections.Generic;

namespace Dalnetix.TOrder.Service.Contract.Dto
{
    /// <summary>
    /// Nastaveni urcene pro GUI ovladani
    /// </summary>
    public class UiSettingsDto
    {
        /// <summary>
        /// The flags are independent, and nothing in the class ties one to another, so any
        /// combination can be set, such as AllowDiscountEdit without AllowDiscount.
        /// </summary>
        public bool Distributor { get; set; }
        public bool SecondDistributor { get; set; }
        public bool Email { get; set; }
        public bool DistribNumber { get; set; }
        public bool Pharmacist { get; set; }
        public bool AllowPharmacistEmail { get; set; }
        public bool AllowPriceEdit { get; set; }
        public bool AllowAmount { get; set; }
        public bool AllowProductEan { get; set; }
        /// <summary>
        /// Povoli pouziti cash slevy v objednavce.
        /// </summary>
        public bool AllowCashDiscount { get; set; }
        /// <summary>
        /// Zobrazuje cash sleve v SUMMARY.
        /// </summary>
        public bool ShowSummaryCashDiscount { get; set; }
        /// <summary>
        /// Zobrazuje cash sleve na polozce.
        /// </summary>
        public bool ShowItemCashDiscount { get; set; }
        public bool AllowDiscount { get; set; }
        /// <summary>
        /// Plain int with no range check; a negative value is stored as given, and a fresh instance
        /// holds 0.
        /// </summary>
        public int DiscountDecimalPlaces { get; set; }
        public bool AllowDiscountNoLeg { get; set; }
        public bool TrackDiscountNoLegChanges { get; set; }
        public bool AllowDiscountEdit { get; set; }
        public bool ShowDiscountCalculator { get; set; }
        public bool AllowTotalPriceDiscount { get; set; }
        public bool AllowOrderDeliverySplit { get; set; }
        public bool AllowPromotedProducts { get; set; }
        public bool ShowTotalPriceSlider { get; set; }
        public bool ShowProductPrice { get; set; }
        public bool ShowRatios { get; set; }
        public bool AllowFreePcsSlider { get; set; }
        public bool AllowStockInfo { get; set; }
        public bool ShowAvailableProductsSwitch { get; set; }
        public bool UseProductSelector { get; set; }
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
        public bool ShowCalculatorMessage { get; set; }
        public bool ShowOrderNumber { get; set; }
        public bool ShowCustomerHeader { get; set; }
        public bool ShowCustomerPhone { get; set; }
        public bool ShowCustomerEmail { get; set; }
        public bool ShowActualTotalDiscount { get; set; }
        public bool ShowActualTotalValue { get; set; }
        public bool AllowItemProductInfo { get; set; }
        public bool AllowItemInfo { get; set; }
        public bool ShowItemTotals { get; set; }
        public bool ShowInfoSpecialOffer { get; set; }
        public bool ShowWarningSpecialOffer { get; set; }
        /// <summary>
        /// Stored as free text with no format check, and null on a new instance.
        /// </summary>
        public string? DefaultPaymentDueDate { get; set; }
        /// <summary>
        /// Null unless assigned; these two Guid? values and the UseBillToInstitution switch at the
        /// end are the only Preload members in this class.
        /// </summary>
        public Guid? PreloadPaymentDueDateFromProfile { get; set; }
        public Guid? PreloadPaymentTypeFromProfile { get; set; }
        /// <summary>
        /// There is no initializer, so this list is null, not empty, on a new instance, and code
        /// reading it has to allow for null.
        /// </summary>
        public List<Guid> ProfileIdToShowOnTODetail { get; set; }
        /// <summary>
        /// Both actions are nullable and stay null unless assigned.
        /// </summary>
        public ActionDto? DefaultFirstAction { get; set; }
        public ActionDto? DefaultNewAction { get; set; }
        public bool ShowSummaryTotalLeveled { get; set; }
        public bool ShowSummaryDiscountParcial1 { get; set; }
        public bool ShowSummaryDiscountParcial2 { get; set; }
        public bool IgnoreMaximalDiscountRestriction { get; set; }
        public bool ShowSummaryAppliedDiscount { get; set; }
        public bool ShowSummaryAppliedDiscount2 { get; set; }
        public bool ShowSummaryTotalDiscount2 { get; set; }
        public bool RunPreCalculateOnProductList { get; set; }
        public bool ShowBillToInstutionProfiles { get; set; }
        /// <summary>
        /// Like ProfileIdToShowOnTODetail, this list is null until assigned and is shared by
        /// reference with any clone.
        /// </summary>
        public List<Guid> ExplicitListOfBillToInstitutions { get; set; }
        public bool PreloadPaymentDueDateFromProfile_UseBillToInstitution { get; set; }

        /// <summary>
        /// MemberwiseClone copies each field value, so the bools, the int and the Guid? values are
        /// independent in the copy. The two List&lt;Guid&gt; members, however, point at the same
        /// list objects, so adding to the clone's list changes the original's list too. The as-cast
        /// cannot yield null because MemberwiseClone returns an object of this instance's own type.
        /// </summary>
        public UiSettingsDto Clone()
        {
            return this.MemberwiseClone() as UiSettingsDto;
        }
    }
}
