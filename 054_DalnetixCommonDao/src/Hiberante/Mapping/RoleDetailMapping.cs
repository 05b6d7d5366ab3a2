/*
 * Maps RoleDetail as a read-only view of T0096_ROLE. Every property is marked ReadOnly, so
 * NHibernate inserts and updates none of them through this entity.
 */
using Dalnetix.Core.Dao.Hibernate;
using FluentNHibernate.Mapping;
using Dalnetix.Common.Domain;

namespace Dalnetix.Common.Dao.Hiberante.Mapping;

/// <summary>
/// Mapping detailu role

/// </summary>

public class RoleDetailMapping : BaseMap<RoleDetail>
{
    public RoleDetailMapping()
        : base(96, 0, false, true)
    {
        Table("T0096_ROLE");
        Schema("dbo");

        // APPLICATION_KEY, SECTION_KEY and ACTION_KEY lack the _0096 suffix of the table's other
        // columns.
        Map(x => x.Name).Column("NAME_0096").ReadOnly();
        Map(x => x.Description).Column("DESC_0096").ReadOnly();
        Map(x => x.ApplicationKey).Column("APPLICATION_KEY").ReadOnly();
        Map(x => x.SectionKey).Column("SECTION_KEY").ReadOnly();
        Map(x => x.ActionKey).Column("ACTION_KEY").ReadOnly();
    }
}
