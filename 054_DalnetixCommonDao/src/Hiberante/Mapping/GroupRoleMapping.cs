/*
 * Maps GroupRole rows in T0097_GROUPROLE, a link table in which each row joins one Group to one
 * Role. Both foreign keys are Not.Nullable, so both sides must be set before saving, and each side
 * is loaded with its own select.
 */
using System;
using Dalnetix.Common.Domain;
using Dalnetix.Core;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using NHibernate.Mapping.ByCode;


namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    public class GroupRoleMapping : BaseMap<GroupRole>
    {
        public GroupRoleMapping() : base(97, Cluster.VersionId_2, true, true)
        {
            Table("`T0097_GROUPROLE`");
            Schema("dbo");
            References(x => x.Group).Class(typeof(Dalnetix.Common.Domain.Group)).Not.Nullable().Column("ID_0092_GROUP").Fetch.Select();
            // Role resolves to the Dalnetix.Common.Domain type by full name.
            References(x => x.Role).Class(typeof(Dalnetix.Common.Domain.Role)).Not.Nullable().Column("ID_0096_ROLE").Fetch.Select();
        }
    }
}
