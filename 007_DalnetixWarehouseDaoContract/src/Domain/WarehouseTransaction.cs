using System;
using System.Collections.Generic;
using Dalnetix.Core.Domain;
using Dalnetix.Warehouse.Service.Contract.Dto;
using System.Xml.Serialization;

namespace Dalnetix.Warehouse.Dao.Contract.Domain
{
	[Serializable]
	public class WarehouseTransaction : Dalnetix.Core.Domain.BaseObject
	{
		#region Constructors

		public WarehouseTransaction()
		{
			BeTypeNumber = 3710;
            // The lists are created empty here, so a new transaction never holds a null Items or
            // targets list.
            Items = new List<WarehouseTransactionItem>();
            WarehouseTransactionTargets = new List<WarehouseTransactionTarget>();
		}

		#endregion

		#region Properties and fields

		/// <summary>
		/// Vytvoroeni transakce mene nezli datum, kdy ma byt odesltao zbozi
		/// </summary>
		public virtual DateTime CreateDate { get; set; } // CreateDate
		/// <summary>
		/// This field is nullable. A null value leaves the transaction outside any group sharing a
		/// MultipletransId.
		/// </summary>
		public virtual Guid? MultipletransId { get; set; } // MultipletransId
		public virtual TransactionStatus Status { get; set; } // Status
		public virtual DateTime? StatusDate { get; set; } // StatusDate
		public virtual DateTime? TransferDate { get; set; } // TransferDate
		public virtual string TrnNo { get; set; } // TrnNo

		/// <summary>
		/// The source is one warehouse. Each destination is kept in WarehouseTransactionTargets.
		/// </summary>
		public virtual Warehouse SourceWarehouse { get; set; } // FromWarehouseId
		public virtual WarehouseOperation Operation { get; set; } // WarehouseOperationId
        public virtual IList<WarehouseTransactionItem> Items { get; set; }
        public virtual IList<WarehouseTransactionTarget> WarehouseTransactionTargets { get; set; }

        /// <summary>
        /// The two confirmation flags are independent booleans and both default to false.
        /// </summary>
        public virtual bool ReceiptConfirmed1 { get; set; } // Stav odsouhlaseni na prijmu (void)
        public virtual bool ReceiptConfirmed2 { get; set; } // Stav odsouhlaseni na prijmu 2 (void2)
        public virtual string Description { get; set; } // Popis
		#endregion
	}
}
