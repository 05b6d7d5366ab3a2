/*
 * Maps WarehouseTransactionTarget to table T3712_WHTRANTARGET as four many-to-one links and no
 * scalar columns: a required transaction plus an institution, person and warehouse, each of which
 * may be null.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Warehouse.Dao.Contract.Domain;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    public class WarehouseTransactionTargetMapping : BaseMap<WarehouseTransactionTarget>
    {
        public WarehouseTransactionTargetMapping()
            : base(3712u, Cluster.VersionId_1, true, true)
        {
            Table("`T3712_WHTRANTARGET`");
            Schema("dbo");

            References(x => x.Institution).Class(typeof(Institution)).Column("ID_0012_INSTITUTION").Fetch.Select();
            References(x => x.Person).Class(typeof(Person)).Column("ID_0010_PERSON").Fetch.Select();
            References(x => x.Warehouse).Class(typeof(Warehouse.Dao.Contract.Domain.Warehouse)).Column("ID_3700_WAREHOUSE").Fetch.Select();
            // This is the column that WarehouseTransaction's inverse WarehouseTransactionTargets
            // collection is keyed by.
            References(x => x.WarehouseTransaction).Class(typeof(WarehouseTransaction)).Not.Nullable().Column("ID_3710_WHTRANSACTION").Fetch.Select();
        }
    }
}
