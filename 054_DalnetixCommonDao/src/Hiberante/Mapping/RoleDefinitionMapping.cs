/*
 * Maps RoleDefinition to T0098_ROLEDEFINITION: name, description, a Multiple flag, three
 * DramerexType classifiers and the roles that use the definition. The classifiers are
 * join-fetched. The roles are an inverse bag, so the Role side's foreign key decides what is
 * stored.
 */
using Dalnetix.Core.Dao.Hibernate;
using FluentNHibernate.Mapping;
using Dalnetix.Common.Domain;

namespace Dalnetix.Common.Dao.Hiberante.Mapping;

/// <summary>
/// Mapping definice role

/// </summary>

public class RoleDefinitionMapping : BaseMap<RoleDefinition>
{
    public RoleDefinitionMapping()
        : base(98, Cluster.VersionId_1)
    {
        Table("`T0098_ROLEDEFINITION`");
        Schema("dbo");

        Map(x => x.Name).Column("NAME_0098");
        Map(x => x.Description).Column("DESC_0098");
        // Multiple is stored only as a plain column here, and its meaning is not used by this
        // mapping.
        Map(x => x.Multiple).Column("MULTIPLE_0098");

        // Application, section and action are DramerexType values. A join fetch loads them together
        // with the definition.
        References(x => x.Application)
            .Class(typeof(DramerexType))
            .Column("ID_0023_APPLICATION")
            .Fetch.Join();

        References(x => x.Section)
            .Class(typeof(DramerexType))
            .Column("ID_0023_SECTION")
            .Fetch.Join();

        References(x => x.Action)
            .Class(typeof(DramerexType))
            .Column("ID_0023_ACTION")
            .Fetch.Join();

        // Inverse means adding or removing items in this bag writes nothing. The link is saved
        // only through Role.RoleDefinition.
        HasMany(x => x.Roles)
            .KeyColumn("ID_0098_ROLEDEFINITION")
            .Inverse()
            .Fetch.Select()
            .AsBag();
    }
}
