/*
 * Models a warehouse as a domain object derived from BaseObject, holding its closing date, status,
 * type, associated user, and the lists of transactions and transaction targets linked to it.
 */
using System;
using Dalnetix.Core.Domain;
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Warehouse.Service.Contract.Dto;
namespace Dalnetix.Warehouse.Dao.Contract.Domain
{
	[Serializable]
	public class Warehouse : Dalnetix.Core.Domain.BaseObject
	{
		#region Constructors

		public Warehouse()
		{
			// Every new Warehouse gets this fixed type number; each domain class shown here sets
			// its own distinct value.
			BeTypeNumber = 3700;

            // Both lists start empty rather than null, so code can add to or enumerate them right
            // after construction, until a setter replaces them.
            WarehouseTransactions = new List<WarehouseTransaction>();
            WarehouseTrantargets = new List<WarehouseTransactionTarget>();

		}

		#endregion

		#region Properties and fields

        ///<summary>
        ///Datum uzavreni
        ///</summary>
        public virtual  DateTime? ClosedDate { get; set; } // ClosedDate



        /// <summary>
        /// Stav skladu
        /// </summary>
        public virtual WarehouseStatus Status { get; set; } // Status

        public virtual User User { get; set; }// UserId

        public virtual IList<WarehouseTransaction> WarehouseTransactions { get; set; }

        public virtual IList<WarehouseTransactionTarget> WarehouseTrantargets { get; set; }

        /// <summary>
        /// Typ skladu
        /// </summary>
        public virtual DramerexType WarehouseType { get; set; }
		#endregion
	}
}
