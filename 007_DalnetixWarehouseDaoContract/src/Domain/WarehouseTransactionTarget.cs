using System;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;

namespace Dalnetix.Warehouse.Dao.Contract.Domain
{
	[Serializable]
	public class WarehouseTransactionTarget : Dalnetix.Core.Domain.BaseObject
	{
		#region Constructors

		public WarehouseTransactionTarget()
		{
			// One row holds a single target. Institution, Person and Warehouse can each be set,
			// and nothing here limits how many are set.
			BeTypeNumber = 3712;
		}

		#endregion

		#region Properties and fields
        /// <summary>
        /// Target instituce (pros)
        /// </summary>
		public virtual Institution Institution { get; set; } // InstitutionId

        /// <summary>
        /// Target osoba
        /// </summary>
		public virtual Person Person { get; set; } // InstitutionDetailId
        /// <summary>
        /// Pokud jde o transakci sklad-sklad
        /// </summary>
		public virtual Warehouse Warehouse { get; set; } // ToWarehouseId


		public virtual WarehouseTransaction WarehouseTransaction { get; set; } 
		#endregion
	}
}
