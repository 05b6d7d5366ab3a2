using System;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;

namespace Dalnetix.Warehouse.Dao.Contract.Domain
{
	[Serializable]
	public class WarehouseTransactionItem : Dalnetix.Core.Domain.BaseObject
	{
		#region Constructors

		public WarehouseTransactionItem()
		{
			BeTypeNumber = 3711;
		}

		#endregion

		#region Properties and fields



		#region dopln
		/// <summary>
		/// Vstupni amount vztazene k amoutu ve WarehouseTransaction
		/// </summary>
		public virtual decimal? Amount { get; set; } // Amount
		public virtual string Batch { get; set; } // Batch
		public virtual DateTime? ExpirationDate { get; set; } // ExpirationDate
		/// <summary>
		/// The three Idno fields are free text. Nothing in the shown code checks them or makes them
		/// unique.
		/// </summary>
		public virtual string Idno1 { get; set; } // Free field 1, Id of external system
		public virtual string Idno2 { get; set; } // Free field 2, Id of external system
		public virtual string Idno3 { get; set; } // Free field 3, Id of external system
		/// <summary>
		/// Price cannot be null, so it reads as 0 when no value is set, while Amount can stay null.
		/// </summary>
		public virtual decimal Price { get; set; }
        public virtual string SapNumber { get; set; } // Cislo prirucky

		public virtual Common.Domain.Product Product { get; set; } 
		public virtual WarehouseTransaction WarehouseTransaction { get; set; } // WarehouseTransactionId
	    /// <summary>
	    /// Batch holds plain text, and Productbatch points to a separate entity. Nothing in the
	    /// shown code keeps the two in line with each other.
	    /// </summary>
	    public virtual ProductBatch Productbatch { get; set; } // ProductBatchId


		#endregion

		#endregion
	}
}
