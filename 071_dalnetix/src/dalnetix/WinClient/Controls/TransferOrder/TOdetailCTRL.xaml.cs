/*
 * Turns each transfer-order value (TOValueVO) into a flat row for the order-detail grid, and
 * groups those rows under a header as products, presents and discounts. The TOValueForGrid
 * constructor does more than copy values: it fills in defaults for price, pieces, return pieces
 * and discount from the order item, the template and the MS settings. It writes several of those
 * defaults back into the same TOValueVO and marks it dirty, so building a row can change the order
 * itself. The row keeps a reference to that VO in ToValue.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.Editors;
using welvolor.Common.Utils;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrders;
using welvolor.dalnetix.Core.Values.TransferOrder;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using Serilog;

namespace Dalnetix.WinClient.Controls.TransferOrder
{
    /// <summary>
    /// Interaction logic for TOdetailCTRL.xaml
    /// </summary>
    public partial class TOdetailCTRL : AppBaseUserControl
    {
        /// <summary>
        /// Logger shared by all instances, with TOdetailCTRL set as its source context.
        /// </summary>
        static readonly Serilog.ILogger Log = Serilog.Log.ForContext<TOdetailCTRL>();
        #region Helper classes for grid
        /// <summary>
        /// Helper class for situations when we need read single values (one product) from the cursor positions
        /// </summary>
        public class TOValueForGrid
        {
            #region Grid Columns

            [DisplayNameLoc("TO_grd_SUKL")]
            public string SUKL { get; set; }

            [DisplayNameLoc("TO_ProductName")]
            public string ProductName { get; set; }

            /// <summary>
            /// Filled from the product name in the constructor, not from a separate package field.
            /// </summary>
            public string Package { get; set; }

            [DisplayNameLoc("TO_Price")]
            public decimal Price { get; set; }

            [DisplayNameLoc("TO_grd_ReturnPieces")]
            public int ReturnPieces { get; set; }

            [DisplayNameLoc("TO_Pieces")]
            public int Pieces { get; set; }

            [DisplayNameLoc("TO_grd_TotalPieces")]
            public int TotalPieces { get; set; }

            [DisplayNameLoc("TO_grd_discount")]
            public decimal Discount { get; set; }

            /// <summary>
            /// Fidelity discount
            /// </summary>
            [DisplayNameLoc("TO_grd_fidelDiscount")]
            public decimal FidelDiscount { get; set; }

            [DisplayNameLoc("TO_grd_freePieces")]
            public int FreePieces { get; set; }

            [DisplayNameLoc("TO_grd_totalDiscount")]
            public decimal TotalDiscount { get; set; }

            /// <summary>
            /// Total net profit
            /// </summary>
            [DisplayNameLoc("TO_grd_totalNetProfit")]
            public decimal TotalNetProfit { get; set; }

            /// <summary>
            /// Number of pieces available on Wh - for warning
            /// </summary>
            public int AvailablePcsInWH { get; set; }
            /// <summary>
            /// Ordered pieces times unit price; return and free pieces are not included.
            /// </summary>
            [DisplayNameLoc("TO_SubSum")]
            public decimal SubSum { get; set; }

            /// <summary>
            /// To be bound to grid
            /// </summary>
            public TOValueVO ToValue { get; set; }

            [DisplayNameLoc("TO_grd_flag")]
            public string Flag { get; set; }

            [DisplayNameLoc("TO_grd_AveragePrice")]
            public decimal AveragePrice { get; set; }

            [DisplayNameLoc("TO_grd_LastButOnePrice")]
            public decimal LastButOnePrice { get; set; }


            [DisplayNameLoc("TO_grd_CashDiscount")]
            public decimal CashDiscount { get; set; }

            [DisplayNameLoc("TO_grd_MaximalDiscount")]
            public decimal MaximalDiscount { get; set; }

            /// <summary>
            /// Stays null unless the template's FSM type treats the item default discount as a cap
            /// on the discount.
            /// </summary>
            [DisplayNameLoc("TO_grd_MaximalDiscount")]
            public decimal? MaximalDiscountFromDefault { get; set; }

            [DisplayNameLoc("TO_grd_StoredDiscount")]
            public decimal StoredDiscount { get; set; }

            [DisplayNameLoc("TO_grd_ProductTypeKey")]
            public string ProductTypeKey { get; set; }

            [DisplayNameLoc("TO_grd_SelectedRatio")]
            public BaseVO SelectedRatio { get; set; }

            /// <summary>
            /// Nakupni cena zbozi
            /// </summary>
            [DisplayNameLoc("TO_grd_CostPrice")]
            public decimal CostPrice { get; set; }

            [DisplayNameLoc("TO_GRD_Profit")]
            public decimal Profit { get; set; }

            [DisplayNameLoc("TO_GRD_HistoricalPrices")]
            public decimal HistoricalPrices { get; set; }

            [DisplayNameLoc("TO_GRD_ReturnPrice")]
            public decimal ReturnPrice { get; set; }

            [DisplayNameLoc("TO_Pieces2")]
            public int? Pieces2 { get; set; }

            [DisplayNameLoc("TO_Pieces3")]
            public int Pieces3 { get; set; }

            [DisplayNameLoc("TO_Pieces4")]
            public int Pieces4 { get; set; }

            /// <summary>
            /// Copied unchanged from the VO's LeftInVirtualWarehouse.
            /// </summary>
            [DisplayNameLoc("TO_VirtualWH")]
            public int LeftInVirtualWarehouse { get; set; }

            public int Stocks { get; set; }

            /// <summary>
            /// Stays null when the order item gives no MaxDiscount2BySaleDiscount.
            /// </summary>
            public decimal? MaximalDiscount2 { get; set; }

            [DisplayNameLoc("TO_IsProposed")]
            public bool IsProposed { get; set; }

            [DisplayNameLoc("TO_IsProductMix")]
            public bool IsProductMix { get; set; }

            [DisplayNameLoc("TO_IsZeroSale")]
            public bool IsZeroSale { get; set; }

            [DisplayNameLoc("TO_DeliveryStateName")]
            public string DeliveryStateName { get; set; }
            [DisplayNameLoc("TO_DeliveryCompleteness")]
            public string DeliveryCompleteness { get; set; }
            [DisplayNameLoc("TO_grd_SUKL")]
            public string Voucher { get; set; }
            [DisplayNameLoc("TO_grd_SUKL")]
            public DateTime? VoucherDate { get; set; }

            [DisplayNameLoc("TO_grd_PiecesPerPkg")]
            public string PiecesPerPkg { get; set; }

            #endregion
            /// <summary>
            /// If the product is null, the constructor returns at once: all columns keep their
            /// defaults and ToValue stays null. Otherwise pToValue.TOitem and pTOtemplate must be
            /// non-null, because both are dereferenced without checks.
            /// </summary>
            public TOValueForGrid(TOValueVO pToValue, TOtemplateVO pTOtemplate, TOTemplateInstanceMotivationTypeVO pMotivationType = null)
            {
                if (pToValue.TOitem.Product is null)
                    return;


                SUKL = pToValue.TOitem.Product.SUKL;
                ProductName = pToValue.TOitem.Product.ProductName;
                Package = pToValue.TOitem.Product.ProductName;
                // Takes the VO price first, then the item price, then 0. For example, with no VO
                // price and an item price of 12.5, Price becomes 12.5 and is written back to the
                // VO.
                Price = pToValue.Price == null ? (pToValue.TOitem.Price ?? 0) : pToValue.Price.Value;
                if (pToValue.Price == null)
                {
                    pToValue.Price = Price;
                }
                // On a LOCKED template with zero pieces, the item default is cast to int, which
                // truncates: 3.7 becomes 3. The VO is marked dirty so the value gets saved.
                if (pTOtemplate.Type.TypeKey == "LOCKED" && pToValue.Value == 0)
                {
                    Pieces = (int)pToValue.TOitem.DefaultValue;
                    pToValue.Value = Pieces;
                    pToValue.SetDirty();
                }
                else
                {
                    Pieces = pToValue.Value;
                    // Return pieces come from the parent only when all of these hold: no pieces
                    // ordered, a nonzero parent amount, a motivation type whose key is listed in
                    // the MS setting, and no return pieces yet. Convert.ToInt32 rounds to even, so
                    // 2.5 becomes 2. The VO price is also reset to the item price.
                    if (pToValue.Value == 0 &&
                        pToValue.PiecesFromParent != decimal.Zero && 
                        pMotivationType is not null && 
                        pToValue.ReturnPieces == 0 &&
                        MS.LoadPiecesFromParentForMotivationType.Contains(pMotivationType.TypeKey))
                    {
                        ReturnPieces = Convert.ToInt32(pToValue.PiecesFromParent);
                        pToValue.Price = (pToValue.TOitem.Price ?? 0);
                        pToValue.ReturnPieces = Convert.ToInt32(pToValue.PiecesFromParent);
                        pToValue.SetDirty();
                    }
                    // Reading back from the VO keeps the column equal to the VO's return pieces in
                    // this branch. In the LOCKED branch, ReturnPieces stays 0.
                    ReturnPieces = pToValue.ReturnPieces;
                }
                // Uses the VO value, which equals Pieces in both branches. For example, 4 pieces
                // at 12.5 give a SubSum of 50.
                SubSum = pToValue.Value * Price;
                // Same object reference, so changes made later through ToValue reach the order's
                // VO.
                ToValue = pToValue; // All risky business, but as it is a memory reference, it should work

                // Pieces already on this order plus the warehouse amount, with null counted as 0.
                // For example, 5 + 10 = 15.
                AvailablePcsInWH = Pieces + (pToValue.WarehouseAvaliableAmount.HasValue ? pToValue.WarehouseAvaliableAmount.Value : 0);
                if (ToValue.Product != null)
                    {
                        // An unloaded product is replaced by the static-list copy with the same
                        // Id. If that lookup returns null, the discount logic below is skipped.
                        if (!ToValue.Product.IsLoaded)
                        {
                            ToValue.Product = ProductSL.Instance.getItemById(ToValue.Product.Id);
                        }
                        if (ToValue.Product != null)
                        {
                            // Discount order of precedence: the VO's own discount first. Next
                            // comes the item default, unless the FSM type uses it as a maximum; in
                            // that case it is also written to the VO. Next comes the MS default
                            // for the product type, parsed with the invariant culture and not
                            // written back. Otherwise the discount is zero.
                            if (pToValue.Discount.HasValue)
                            {
                                Discount = pToValue.Discount.Value;
                            }
                            else if (pToValue.TOitem.DefaultDiscount.HasValue && !MS.UseDefaultDiscountAsMaxForFSMTypes.Contains(pTOtemplate.TOtemplateFSMType.TypeKey))
                            {
                                Discount = pToValue.TOitem.DefaultDiscount.Value;
                                ToValue.Discount = Discount;
                            }
                            else if (MS.DefaultItemDiscountForProductType.Exists(p => p.Key == ToValue.Product.Type.TypeKey))
                            {
                                Discount = decimal.Parse(MS.DefaultItemDiscountForProductType.First(p => p.Key == ToValue.Product.Type.TypeKey).Value, CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                Discount = decimal.Zero;
                            }
                            // When the item default acts as a cap, it is stored in
                            // MaximalDiscountFromDefault. Only a discount the VO did not set
                            // itself is clamped to it: a type default of 15 with a cap of 10 gives
                            // 10.
                            if (pToValue.TOitem.DefaultDiscount.HasValue && MS.UseDefaultDiscountAsMaxForFSMTypes.Contains(pTOtemplate.TOtemplateFSMType.TypeKey))
                            {
                                 MaximalDiscountFromDefault = pToValue.TOitem.DefaultDiscount.Value;
                                if (pToValue.Discount == null && Discount > MaximalDiscountFromDefault)
                                {                                    
                                    Discount =  MaximalDiscountFromDefault.Value;
                                }                                                                                                                                                                   
                            }
                        // The derived discount is recorded on the order item whether or not it was
                        // written to the VO.
                        pToValue.TOitem.CalculatedDefaultDiscount = Discount;
                        }
                    }

                FreePieces = pToValue.FreePieces;
                // The fidelity discount is taken from the parent only when the parent value is
                // nonzero, a motivation type is given, and its key maps to true in the MS
                // dictionary. Otherwise the VO's own DiscountNonLeg is used.
                FidelDiscount = pToValue.DiscountNonLegFromParent != decimal.Zero &&
                                pMotivationType != null &&
                                MS.LoadFidelityDiscountFromParentForMotivationType.ContainsKey(pMotivationType.TypeKey) &&
                                MS.LoadFidelityDiscountFromParentForMotivationType[pMotivationType.TypeKey]
                        ? pToValue.DiscountNonLegFromParent
                        : pToValue.DiscountNonLeg;
                // With FixMaxDiscount2 set, a new value with no fidelity discount gets the item
                // maximum (or 0) written to the VO. An existing value whose fidelity discount
                // differs from that maximum clears the flag on the item instead.
                if (pToValue.TOitem.FixMaxDiscount2)
                {
                    if (pToValue.IsNew && FidelDiscount == decimal.Zero)
                    {
                        pToValue.DiscountNonLeg = pToValue.TOitem.MaximalDiscount ?? decimal.Zero;
                        FidelDiscount = pToValue.DiscountNonLeg;
                    }
                    else if (!pToValue.IsNew &&pToValue.TOitem.MaximalDiscount != null && FidelDiscount != pToValue.TOitem.MaximalDiscount.Value)
                    {
                        pToValue.TOitem.FixMaxDiscount2 = false;
                    }
                }

                // A nonzero return price replaces both the average price and the last-but-one
                // price shown in the grid.
                AveragePrice = pToValue.ReturnPrice != decimal.Zero ? pToValue.ReturnPrice : pToValue.PriceAverageLastYear;
                LastButOnePrice = pToValue.ReturnPrice != decimal.Zero ? pToValue.ReturnPrice : pToValue.PriceLastButOne;
                CostPrice = pToValue.CostPrice;
                ReturnPrice = pToValue.ReturnPrice;
                CashDiscount = pToValue.CashDiscount;
                MaximalDiscount = pToValue.TOitem.MaxDiscountBySaleDiscount;
                if (pToValue.TOitem.MaxDiscount2BySaleDiscount is not null)
                    MaximalDiscount2 = pToValue.TOitem.MaxDiscount2BySaleDiscount;
                // Paid plus free pieces. For example, 4 + 1 = 5.
                TotalPieces = Pieces + FreePieces;
                StoredDiscount = pToValue.StoredDiscount;
                if (pToValue.Discount == null && MS.CopyMaximalDiscountToDiscount &&
                    MaximalDiscount != decimal.Zero)
                {
                    Discount = MaximalDiscount;
                    ToValue.Discount = Discount;
                }
                ProductTypeKey = pToValue.Product?.Type.TypeKey;
                Profit = pToValue.Profit;
                SelectedRatio = pToValue.TODiscount;

                Pieces2 = pToValue.Pieces2;
                Pieces3 = pToValue.Pieces3;
                Pieces4 = pToValue.Pieces4;

                LeftInVirtualWarehouse = pToValue.LeftInVirtualWarehouse;
                if (pToValue.DeliveryStatus != null)
                {
                    DeliveryStateName = pToValue.DeliveryStatus.TypeName;
                }
                // Shown as delivered over ordered: the amounts of deliveries typed
                // TO_DELITYPE_DELIV are summed, for example "3/5". With no such deliveries the
                // text starts with "0/".
                DeliveryCompleteness = $"{pToValue.Deliveries.Where(x => x.DeliveryType?.TypeKey == "TO_DELITYPE_DELIV").Sum(x => x.Amount)}/{pToValue.Value}";
                Voucher = pToValue.Voucher;
                // DateTime.MinValue is treated as no date and shown as empty.
                VoucherDate = pToValue.VoucherDate == DateTime.MinValue ? null : pToValue.VoucherDate;
                PiecesPerPkg = pToValue.Product?.PiecesPerPkg.ToString();
            }
        }

        /// <summary>
        /// Helper class for grouping the records
        /// </summary>
        public class ToValuesInGroups
        {
            /// <summary>
            /// Header of the group
            /// </summary>
            public string Header { get; set; }
            /// <summary>
            /// Rows under one header are split into three lists. The lists are not created here, so
            /// each stays null until it is assigned.
            /// </summary>
            public List<TOValueForGrid> Products { get; set; }
            public List<TOValueForGrid> Presents { get; set; }
            public List<TOValueForGrid> Discounts { get; set; }
        }
        #endregion

        #region Helper members and constants

        /// <summary>
        /// Tells the control whether it is shown as the main order detail or inside the planner.
        /// </summary>
        public enum DisplayTypes { MainTODetail, TODetailForPlanner };




        #region DelegatesToSubscribe
        
        /// <summary>
        /// Standard sender/EventArgs signature for the event raised when the form should close.
        /// </summary>
        public delegate void CloseFormEventHandler(object sender, EventArgs e);
        #endregion
        #endregion
    }
}
