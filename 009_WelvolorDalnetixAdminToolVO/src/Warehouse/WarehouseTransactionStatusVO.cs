/*
 * Records the status of one warehouse transaction: the user, a target, a number, a transfer date
 * and a status. Of these, only Status is marked [Synchronization]. Target is named as the request
 * name property. Clone copies every field and keeps Id only on request.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.Warehouse
{
    [Serializable()]
    [SynchronizationId("Id")]
    [RequestNameProperty("Target")]
    [EntityLocalizableKey("Warehouse transaction status")]
    public class WarehouseTransactionStatusVO : BEVO
    {
        //Constructors
        public WarehouseTransactionStatusVO()
            : base()
        {
            this.Id = Guid.NewGuid();
        }

        public WarehouseTransactionStatusVO(Guid pId)
            : base()
        {
            this.Id = pId;
        }

        //Properties
        public String User { get; set; }

        /// <summary>
        /// Target is the property named by RequestNameProperty on the class.
        /// </summary>
        public String Target { get; set; }

        public String No { get; set; }

        public DateTime TransferDate { get; set; }

        /// <summary>
        /// The other properties carry no synchronization attribute.
        /// </summary>
        [Synchronization]
        public String Status { get; set; }

        //Clone

        public override AtVO Clone(bool pCloneId)
        {
            WarehouseTransactionStatusVO status = new WarehouseTransactionStatusVO();
            // Otherwise the copy keeps the fresh Guid from its constructor.
            if (pCloneId) status.Id = this.Id;
            status.User = this.User;
            status.Target = this.Target;
            status.Status = this.Status;
            status.No = this.No;
            status.TransferDate = this.TransferDate;
            return status;
        }
    }
}
