/*
 * Maps UpGroup, which has a name, a description, a sort order, a type, a product group and a
 * collection of UpRight rows.
 */
using FluentNHibernate.Mapping;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class UpGroupMapping : BaseMap<UpGroup>
    {
        public UpGroupMapping()
            : base(140u, Cluster.VersionId_1, true, true)
        {
            Table("`T0140_UPGROUP`");
            Schema("dbo");

            Map(x => x.Name).Column("NAME_0140");
            Map(x => x.Description).Column("DESCR_0140");
            Map(x => x.Sorder).Column("SORDER_0140");

            // GroupType is fetched by outer join in the same query as the group, while
            // ProductGroup needs its own select.
            References(x => x.GroupType).Class(typeof (DramerexType)).Column("ID_0023_GROUPTYPE").Fetch.Join();
            References(x => x.ProductGroup).Class(typeof(ProductGroup)).Column("ID_0607_PRODUCTGROUP").Fetch.Select();
            // The bag is inverse. UpRight maps its UpGroup reference to the same ID_0140_UPGROUP
            // column and owns that key, so a right added only to this bag writes nothing.
            HasMany(x => x.Rights).KeyColumn("ID_0140_UPGROUP").Fetch.Select().Inverse().AsBag();
        }
    }
}
