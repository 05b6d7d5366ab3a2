/*
 * Warehouse operation definition whose Type property is a two-way mapping onto the Code string.
 * Code holds the value and Type is derived from it on every read; setting Type overwrites Code.
 */
using welvolor.dalnetix.Core.Values;
using System;
using TelsaVio.Core.Values;
using System.Xml.Serialization;

namespace dalnetix.Core.Values.Warehouse
{
    /// <summary>
    /// Windows Client
    /// </summary>
    public class WarehouseOperationVO : BaseVO
	{
		public WarehouseOperationVO()
		{
		}

		public WarehouseOperationVO(Guid pId) : base(pId)
		{
		}

        public override string SyncName => "WHOperation";

		public string Name { get; set; }
		public string Code { get; set; }
		public string Desc { get; set; }
		public bool		ImmediateProcessing { get; set; }
		public bool		AllowReceiptConfirm1 { get; set; }
		public bool		AllowReceiptConfirm2 { get; set; }

		public OperationType Type 
        { 
            get
            {
                // Matching is exact and case-sensitive against five known codes.
                switch (this.Code)
                {
                    case "TRAN_CWARE": return OperationType.ClosingTransfer;
                    case "INVENTORY": return OperationType.Inventory;
                    case "STOCK_OUT": return OperationType.StockOut;
                    case "TRAN_WARE": return OperationType.Transfer;
                    case "STOCK_IN": return OperationType.StockIn;
                }

                // Any other code, including null, throws here, while Code itself can still be
                // read.
                throw new System.Collections.Generic.KeyNotFoundException("Unknown Operation code: " + this.Code);
            }
            set
            {
                switch (value)
                {
                    case OperationType.Transfer: this.Code = "TRAN_WARE"; break;
                    case OperationType.StockOut: this.Code = "STOCK_OUT"; break;
                    case OperationType.Inventory: this.Code = "INVENTORY"; break;
                    case OperationType.ClosingTransfer: this.Code = "TRAN_CWARE"; break;
                    case OperationType.StockIn: this.Code = "STOCK_IN"; break;
                    // An enum value without a code mapping throws and leaves Code unchanged.
                    default: throw new ArgumentOutOfRangeException(nameof(value));
                }
            }
        } 
	}
}
