/*
 * Maps RelationType to T0020_RELTYPE with key, name, sort order and a required group.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hiberante.Mapping;

/// <summary>
/// Mapping typu vazby

/// </summary>

public class RelationTypeMapping : BaseMap<RelationType>
{
    public RelationTypeMapping()
        : base(20, Cluster.VersionId_1)
    {
        Table("`T0020_RELTYPE`");
        Schema("dbo");

        Map(x => x.Key).Column("KEY_0020");
        Map(x => x.Name).Column("NAME_0020");
        Map(x => x.Sorder).Column("SORDER_0020");

        // Not.Nullable makes NHibernate reject a save with no group. LazyLoad lets the group come
        // back as a proxy that loads on first use.
        References(x => x.RelationTypeGroup)
                .Class(typeof(RelationTypeGroup))
                .Not.Nullable()
                .Column("ID_0021_RELTYPEGROUP")
                .Fetch.Select()
                .LazyLoad();
    }
}
