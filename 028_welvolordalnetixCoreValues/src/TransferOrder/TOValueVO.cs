/*
 * Holds one transfer-order line as a value object: quantities, prices and discounts, plus links to
 * the order template, item, product and warehouse transaction item, and lists of deliveries and
 * historical sales. Most members are plain stored properties. Value reads ValueDecimal as a
 * truncated integer, TotalPieces adds FreePieces to that integer, and DeliveriesLog renders the
 * Deliveries list as text. A second class carries one historical sales row for a product.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrder;
using welvolor.Common.Utils;
using dalnetix.Core.Values.Warehouse;


namespace welvolor.dalnetix.Core.Values.TransferOrder
{

  

    public class TOValueVO : BaseVO
    {

        #region Constructors
        public TOValueVO()
        {
        }

        public TOValueVO(Guid pId)
        {
            Id = pId;
        }

        #endregion



        public override string SyncName {
            get {
                return "TOValue"; }
        }

        /// <summary>
        /// Integer view of ValueDecimal. Decimal.ToInt32 drops the fraction toward zero, so 3.7
        /// reads as 3 and -2.5 as -2, and a value outside the int range throws OverflowException.
        /// Writing stores the int unchanged in ValueDecimal, so any fraction set earlier is lost.
        /// </summary>
        public int Value {
            get {
                if (ValueDecimal != 0)
                    return Decimal.ToInt32(ValueDecimal);
                else
                    return 0;
            }
            set {
                ValueDecimal = value;
            }
        }
        public decimal ValueDecimal { get; set; } 
        public decimal Profit { get; set; }

        public TOtemplateInstanceVO TOtemplateInstance { get; set; }

        public TOitemVO TOitem { get; set; }

        public WarehouseTransactionItemVO WHTransactionItem { get; set; }

        public decimal? Price { get; set; }

        public String Currency { get; set; }

        public int? WarehouseAvaliableAmount { get; set; }
      
        public decimal? Discount { get; set; }



        public SalesDiscountVO TODiscount { get; set; }

        public string DistributorActionCode { get; set; }

        public SalesDiscountVO TODiscount2 { get; set; }

        public string DistributorActionCode2 { get; set; }

        public decimal DiscountNonLeg { get; set; }

        public bool DiscountNonLegEdited { get; set; }
        public decimal Discount3 { get; set; }


        public int FreePieces { get; set; }


        public ProductVO Product { get; set; }

        public int ReturnPieces { get; set; }
        public decimal ReturnPrice { get; set; }

        public int PiecesSoldOnLastNTos { get; set; }
        public int FreePiecesOnLastNTos { get; set; }
        public DateTime LastProductTOSaleDate { get; set; }
        public decimal PriceAverageLastYear { get; set; }
        public decimal PriceLastButOne { get; set; }

        public decimal DiscountNonLegFromParent { get; set; }
        public decimal PiecesFromParent { get; set; }

        /// <summary>
        /// Starts as an empty list so callers can iterate or add without a null check; the setter
        /// replaces the whole list.
        /// </summary>
        private List<TOValueHistoricalSalesVO> _HistoricalTOValues = new List<TOValueHistoricalSalesVO>();
        public List<TOValueHistoricalSalesVO> HistoricalTOValues
        {
            get { return _HistoricalTOValues; }
            set { _HistoricalTOValues = value; }
        }

        /// <summary>
        /// Initialized empty so that DeliveriesLog can read Count on a fresh object.
        /// </summary>
        public List<TOvalueDeliveryVO> Deliveries { get; set; } = new List<TOvalueDeliveryVO>();

        public decimal CashDiscount { get; set; }
        public decimal StoredDiscount { get; set; }



        public int? Pieces2 { get; set; }
        public int Pieces3 { get; set; }
        public int Pieces4 { get; set; }


        /// <summary>
        /// The total pieces for this item
        /// </summary>
        public int TotalPieces { 
            // Uses the truncated Value, so FreePieces 2 with ValueDecimal 4.9 gives 6, not 6.9.
            get {
                return FreePieces + Value;
            }
            
        }
        public decimal CostPrice { get; set; }
        public int LeftInVirtualWarehouse { get; set; }
        public bool RatioSelectedManually { get; set; }
        public bool ModifiedByValidator { get; set; }

        public bool IsProposed { get; set; }

        public TypeVO DeliveryStatus { get; set; }

        public string DeliveriesLog { 
            get
            {
                if (this.Deliveries.Count > 0)
                {
                    // Lists deliveries newest first, one per line as "yyyy-MM-dd: amount (note)".
                    // When Amount is zero or negative, ReturnedAmount is printed instead, so a row
                    // with Amount 0 and ReturnedAmount 3 shows 3.
                    return String.Join(Environment.NewLine, this.Deliveries.OrderByDescending(x => x.Date).Select(x => x.Date.ToString("yyyy-MM-dd") + ": " +
                         (x.Amount > 0 ? x.Amount.ToString() : x.ReturnedAmount.ToString()) + " (" + x.Note + ")"));
                }
                else
                    return "";
            }  
        }

        public int? LeftForWhiteListing { get; set; }

        public int? Stock { get; set; }

        public int? MinimalStock { get; set; }


        public String Voucher { get; set; }

        public DateTime VoucherDate { get; set; }

    }


 


    /// <summary>
    /// One historical sales row for a product; DisplayNameLoc supplies the localization keys for
    /// the pieces, free pieces and total discount display names.
    /// </summary>
    public class TOValueHistoricalSalesVO
    {
        public DateTime Date { get; set; }
        [DisplayNameLoc("TO_Pieces")]
        public int Pieces { get; set; }
        [DisplayNameLoc("TO_grd_freePieces")]
        public int FreePieces { get; set; }
        [DisplayNameLoc("TO_grd_totalDiscountPercentage")]
        public decimal TotalDiscount { get; set; }
        public ProductVO Product { get; set; }

        public String DateString { get; set; }

        public bool IsSummary { get; set; }

        public TOValueHistoricalSalesVO()
        {

        }
    }
}
