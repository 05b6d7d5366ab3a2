using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using System.ComponentModel;


namespace Welvolor.Dalnetix.AdminTool.VO.SalesData
{
    /// <summary>
    /// Voraussichtliche Lagermenge einer Produkt - Gruppen Kombination
    /// </summary>
    [Serializable]
    [SynchronizationId("Id")]
    [EntityLocalizableKey("Product Stock Data")]
    public class StockMinimumVO : BEVO
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public StockMinimumVO()
        {
            // A new stock minimum gets a fresh Id. Pass a Guid to the other constructor to keep an
            // existing one.
            Id = Guid.NewGuid();
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public StockMinimumVO(Guid pId)
        {
            Id = pId;
        }


        /// <summary>
        /// Produkt ID
        /// </summary>
        [Synchronization]
        public Guid ProductId { get; set; }

        /// <summary>
        /// Minimum Menge für die Produkt -Gruppen Kombination
        /// </summary>
        [Synchronization]
        public int? Min { get; set; }

        [Browsable(false)]
        public ProductStockVO StockData { get; set; }

        /// <summary>
        /// Menge für eine Produkt Gruppenkombination
        /// </summary>
        public int? Stock
        {
            get
            {
                // With no StockData the stock reads as null, not zero.
                return StockData == null ? null : StockData.Stock;
            }
            set
            {
                // Setting null drops the whole StockData object, not only its value.
                if (value == null)
                {
                    StockData = null;
                    return;
                }

                if (StockData == null)
                {
                    // StockData is created on demand with the ProductId that is current at this
                    // moment. Set ProductId before Stock, or the stock object keeps the old
                    // product.
                    StockData = new ProductStockVO();
                    StockData.ProductId = ProductId;
                    
                }

                StockData.Stock = value.Value;
            }
        }

        /// <summary>
        /// Prüft ob das übergebene Datum in der Gültigkeit des Datensatz liegt
        /// </summary>
        public bool IsDateValid(DateTime pDate)
        {
            // Checks pDate against ValidFrom and ValidTo through the inherited helper.
            return IsDateValid(pDate, ValidFrom, ValidTo);
        }

        /// <summary>
        /// Prüft ob die übergebenen Daten (pDateFrom und pDateTo) mit der Gültigkeit des
        /// Datensatz kollidieren
        /// </summary>
        public bool IsDateValid(DateTime? pDateFrom, DateTime? pDateTo)
        {
            // Returns true when the given range overlaps the validity range.
            return AreDateRangesIntersecting(pDateFrom, pDateTo, ValidFrom, ValidTo);
        }

        /// <summary>
        /// Kopie des Datensatz.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            StockMinimumVO retVal = new StockMinimumVO();
            if (pCloneId)
                retVal.Id = Id;
            retVal.ProductId = ProductId;
            retVal.Min = Min;
            retVal.ValidFrom = ValidFrom;
            retVal.ValidTo = ValidTo;
            // StockData is cloned with the same pCloneId, so with false the copy also gets a new
            // Id.
            if (StockData != null)
                retVal.StockData = (ProductStockVO)StockData.Clone(pCloneId);
            
            return retVal;
        }
    }
}
