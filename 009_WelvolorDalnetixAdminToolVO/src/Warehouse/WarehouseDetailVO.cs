/*
 * Holds one warehouse's details: owner and type ids, status, active flag, and open and close
 * dates. Every data property is marked [Synchronization], and the class names Id as its
 * synchronization id. Clone copies all of them and keeps the Id only on request.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.Warehouse
{
    [Serializable()]
    [SynchronizationId("Id")]
    [EntityLocalizableKey("Warehouse")]
    public class WarehouseDetailVO : BEVO
    {
        //Constructors

        public WarehouseDetailVO()
            : base()
        {
            // A parameterless construction always gets a new Guid; pass a Guid to the other
            // constructor to rebuild a known warehouse.
            this.Id = Guid.NewGuid();
        }

        public WarehouseDetailVO(Guid pId)
            : base()
        {
            this.Id = pId;
        }

        //Properties
        [Synchronization]
        public Guid OwnerId { get; set; }

        [Synchronization]
        public Guid TypeId { get; set; }

        [Synchronization]
        public String Status { get; set; }

        [Synchronization]
        public Boolean Active { get; set; }

        /// <summary>
        /// Nullable dates, so an unopened or still-open warehouse keeps null here.
        /// </summary>
        [Synchronization]
        public DateTime? DateOpened { get; set; }

        [Synchronization]
        public DateTime? DateClosed { get; set; }

        //Clone

        public override AtVO Clone(bool pCloneId)
        {
            WarehouseDetailVO lWarehouse = new WarehouseDetailVO();
            // Otherwise the clone keeps the fresh Guid from its constructor. The other fields are
            // value types or strings, so nothing mutable is shared.
            if (pCloneId) lWarehouse.Id = this.Id;
            lWarehouse.OwnerId = this.OwnerId;
            lWarehouse.TypeId = this.TypeId;
            lWarehouse.Status = this.Status;
            lWarehouse.Active = this.Active;
            lWarehouse.DateOpened = this.DateOpened;
            lWarehouse.DateClosed = this.DateClosed;
            return lWarehouse;
        }
    }
}
