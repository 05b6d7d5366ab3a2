/*
 * Line item of a warehouse transaction with its own amount, price and identifiers, while
 * expiration date, SAP number and checkpoint date pass straight through to the owned ProductBatch.
 * DisplayNameLoc attributes carry the label keys for the properties that have them.
 */
using System;
using TelsaVio.Core.Values;
using welvolor.Common.Utils;

namespace dalnetix.Core.Values.Warehouse
{
    public class WarehouseTransactionItemVO : BaseVO
    {
        public override string SyncName => "WHTransactionItem";

        /// <summary>
        /// Chains to the Guid overload so both constructors set the same defaults.
        /// </summary>
        public WarehouseTransactionItemVO() : this(Guid.Empty)
        {
        }

        public WarehouseTransactionItemVO(Guid pId) : base(pId)
        {
            this.Price = decimal.Zero;
            this.Amount = 0;
            // An empty batch lets the pass-through properties work on a new item; assigning null
            // to ProductBatch makes them throw NullReferenceException.
            this.ProductBatch = new ProductBatchVO();
        }

        public ProductBatchVO ProductBatch { get; set; }

        public WarehouseTransactionVO WarehouseTransaction { get; set; }

        [DisplayNameLoc("whgrdExpDate")]
        public DateTime? ExpirationDate { get => this.ProductBatch.ExpirationDate; set => this.ProductBatch.ExpirationDate = value; }

        [DisplayNameLoc("whAmount")]
        public int Amount { get; set; }

        [DisplayNameLoc("whPrice")]
        public decimal Price { get; set; }

        [DisplayNameLoc("whgrdIdNo1")]
        public string IdNo1 { get; set; }

        [DisplayNameLoc("whgrdIdNo2")]
        public string IdNo2 { get; set; }

        public string IdNo3 { get; set; }
        [DisplayNameLoc("whgrdSapNumber")]
        public string SAPNumber { get => this.ProductBatch.SAPNumber; set => this.ProductBatch.SAPNumber = value; }

        [DisplayNameLoc("whTrnItemNo")]
        public string TransactionItemNumber { get; set; }
        
        [DisplayNameLoc("whgrdCheckpointDate")]
        public DateTime? CheckpointDate { get => this.ProductBatch.CheckpointDate; set => this.ProductBatch.CheckpointDate= value; }
    }
}
