/*
 * Fluent NHibernate mapping of the Warehouse entity to the quoted dbo table T3700_WAREHOUSE. It
 * maps the closed date, the status, the owning user, a required warehouse type and two child
 * collections.
 */
using System;
using System.Linq;
using Dalnetix.Warehouse.Dao.Contract.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Dto;
using FluentNHibernate.Mapping;
using Dalnetix.Core.Domain;
using Dalnetix.Warehouse.Service.Contract.Dto;
using Dalnetix.Common.Domain;

namespace Dalnetix.Warehouse.Dao.Hiberante.Mapping
{
	public class WarehouseMapping : BaseMap<Dalnetix.Warehouse.Dao.Contract.Domain.Warehouse>
	{
		
		public WarehouseMapping()
			: base(3700, Cluster.VersionId_1, true, true)
		{

			Table("`T3700_WAREHOUSE`"); Schema("dbo");
			Map(x => x.ClosedDate, @"CLOSEDDATE_3700").CustomType<UtcDateTimeTypeWithConversion>();			
			Map(x => x.Status, @"STATUS_3700").CustomType(typeof(DescribedEnumStringType<WarehouseStatus>));			
			References(x => x.User).Class(typeof(User)).Column(@"ID_0090_OWNER").Fetch.Select();
			// Inverse means the child rows own the ID_3700 foreign key, so adding an item to
			// either bag does not by itself write the link. Both collections are fetched with
			// separate select statements.
			HasMany(x => x.WarehouseTransactions).KeyColumn("ID_3700").Inverse().Fetch.Select().AsBag();
			HasMany(x => x.WarehouseTrantargets).KeyColumn("ID_3700").Inverse().Fetch.Select().AsBag();
			References(x => x.WarehouseType).Class(typeof(DramerexType)).Not.Nullable().Column(@"ID_0023_WAREHOUSETYPE").Fetch.Select();
		}
    }
}
