/*
 * Maps WarehouseTransactionAttachment rows in dbo.T0175_WHT_ATTACHMENT. The owning transaction and
 * the binary data are held as plain id columns, not entity references, alongside a display name.
 */
using Dalnetix.Warehouse.Dao.Contract.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Warehouse.Dao.Hibernate.Mapping
{
	public class WarehouseTransactionAttachmentMapping : BaseMap<WarehouseTransactionAttachment>
	{
		public WarehouseTransactionAttachmentMapping()
			: base(175, Cluster.VersionId_1, true, true)
		{

			Table("`T0175_WHT_ATTACHMENT`"); Schema("dbo");
			Map(x => x.WarehouseTransactionId, @"ID_3710_WH_TRANSACTION");			
			Map(x => x.BinaryDataId, @"ID_9140_BINARYDATA");			
			Map(x => x.Name, @"NAME_0175");			
		}
	}
}
