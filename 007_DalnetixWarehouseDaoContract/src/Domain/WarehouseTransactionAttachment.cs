/*
 * Links an Attachment to a warehouse transaction by storing only that transaction's Id, and sets
 * its own type number when constructed.
 */
using System;
using Dalnetix.Core.Domain;
using Dalnetix.Common.Domain;
namespace Dalnetix.Warehouse.Dao.Contract.Domain
{
	[Serializable]
    public class WarehouseTransactionAttachment : Dalnetix.Common.Domain.Attachment
	{
		#region Constructors

        public WarehouseTransactionAttachment()
		{
			this.BeTypeNumber = 175;
		}

		#endregion

		#region Properties and fields
        public virtual Guid WarehouseTransactionId { get; set; }
        #endregion
	}
}
