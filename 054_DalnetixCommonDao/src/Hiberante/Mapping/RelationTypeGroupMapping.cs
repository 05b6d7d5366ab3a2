/*
 * Maps RelationTypeGroup to T0021_RELTYPEGROUP with a key, name and sort order, plus a lazy bag of
 * the RelationType rows that point to it.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using FluentNHibernate.Mapping;

namespace Dalnetix.Common.Dao.Hiberante.Mapping;

/// <summary>
/// Mapping skupiny typů vazeb

/// </summary>

public class RelationTypeGroupMapping : BaseMap<RelationTypeGroup>
{
    public RelationTypeGroupMapping()
        : base(21, Cluster.VersionId_1)
    {
        Table("`T0021_RELTYPEGROUP`");
        Schema("dbo");

        Map(x => x.Key).Column("KEY_0021");
        Map(x => x.Name).Column("NAME_0021");
        Map(x => x.Sorder).Column("SORDER_0021");

        // The same ID_0021_RELTYPEGROUP column is the many-to-one in RelationTypeMapping.
        HasMany(x => x.RelationTypes)
            .KeyColumn("ID_0021_RELTYPEGROUP")
            .Fetch.Select()
            .LazyLoad()
            .AsBag();
    }
}
