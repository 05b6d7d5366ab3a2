/*
 * Maps Role to T0096_ROLE, the same table as RoleDetailMapping, with read-only name and
 * description and a required link to its RoleDefinition.
 */
using Dalnetix.Core.Dao.Hibernate;
using FluentNHibernate.Mapping;
using Dalnetix.Common.Domain;

namespace Dalnetix.Common.Dao.Hiberante.Mapping;

/// <summary>
/// Mapping role

/// </summary>

public class RoleMapping : BaseMap<Role>
{
    public RoleMapping()
        : base(96, Cluster.VersionId_1, false, true)
    {
        Table("T0096_ROLE");
        Schema("dbo");

        Map(x => x.Name).Column("NAME_0096").ReadOnly();
        Map(x => x.Description).Column("DESC_0096").ReadOnly();

        // This required foreign key is the owning side of RoleDefinition.Roles, so it is what gets
        // written.
        References(x => x.RoleDefinition)
            .Class(typeof(RoleDefinition))
            .Not.Nullable()
            .Column("ID_0098_ROLEDEFINITION")
            .Fetch.Select();
    }
}
