/*
 * Maps a type record with a key, a name and a sort order, belonging to a required type group.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class DramerexTypeMapping : BaseMap<DramerexType>
    {
        public DramerexTypeMapping()
            : base(23, Cluster.VersionId_1)
        {
            Table("`T0023_BEITYPE`");
            Schema("dbo");

            Map(x => x.Key, "KEY_0023");
            Map(x => x.Name, "NAME_0023");
            Map(x => x.Sorder, "SORDER_0023");

            // The group is joined into the same query. With Cascade.None, saving or deleting a
            // type leaves its group untouched.
            References(x => x.DramerexTypeGroup).Class<DramerexTypeGroup>().Not.Nullable().Column("ID_0024_BEITYPEGROUP").Fetch.Join().Cascade.None();
        }
    }
}
