using System;

namespace Dalnetix.Warehouse.Dao.Contract.Domain
{
	[Serializable]
	public class WarehouseInventory
	{
        public WarehouseInventory()
        {}

		#region properties

		
		/// <summary>
		/// Vstupni amount vztazene k amoutu ve WarehouseTransaction
		/// </summary>
		public virtual decimal? Amount { get; set; } // Amount
		/// <summary>
		/// This class has no Id and no base type. Rows of this type are only ever returned by
		/// IWarehouseDao.GetInventory.
		/// </summary>
		public virtual string Batch { get; set; } // Batch
		public virtual DateTime? ExpirationDate { get; set; } // ExpirationDate
		public virtual decimal Price { get; set; }
		public virtual Guid ProductId { get; set; }
        public virtual string SapNumber { get; set; }


		#endregion
	}
}
