/*
 * Maps GeoUnitTree rows, each pointing through three 0110 columns to a root, a child and a parent
 * record.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using FluentNHibernate.Mapping;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class GeoUnitTreeMapping : BaseMap<GeoUnitTree>
    {
        public GeoUnitTreeMapping() : base(112, Cluster.VersionId_1, true, true)
        {
            Table("`T0112_GEOUNITTREE`");
            Schema("dbo");
            // Fetch.Join loads each referenced row in the same query by an outer join, and
            // Cascade.None keeps saves and deletes of a tree row from reaching it.
            References(x => x.Root, "ID_0110_ROOT").Fetch.Join().Cascade.None();
            References(x => x.Child, "ID_0110_CHILD").Fetch.Join().Cascade.None();
            References(x => x.Parent, "ID_0110_PARENT").Fetch.Join().Cascade.None();
        }
    }
}
