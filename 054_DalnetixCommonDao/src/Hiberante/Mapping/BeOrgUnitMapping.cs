/*
 * Maps BeOrgUnit rows of dbo table T0103_BEORGUNIT, linking an object id to an org unit under a
 * relation type, and chooses the subclass from that relation type's key.
 */
using System;
using System.Linq.Expressions;
using Dalnetix.Common.Domain;
using FluentNHibernate.Conventions.Helpers;
using FluentNHibernate.Mapping;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    public class BeOrgUnitMapping : BaseMap<BeOrgUnit>
    {
        public BeOrgUnitMapping()
            : base(103, Cluster.VersionId_2)
        {
            Table("`T0103_BEORGUNIT`");
            Schema("dbo");
            Map(x => x.RelatedObjectId, "ID_0001_BE");
            Map(x => x.HideInOrgStructure, "HIDE_IN_WIN_ORGSTRUCT_0103");
            References<RelationType>(x => x.RelationType).Class(typeof(RelationType)).Not.Nullable().Column("ID_0020_RELTYPE").Fetch.Select();
            References<OrgUnit>(x => x.OrgUnit).Class(typeof(OrgUnit)).Not.Nullable().Column("ID_0100_ORGUNIT").Fetch.Select();
            // For a row whose ID_0020_RELTYPE is 5, the subquery returns KEY_0020 of relation type
            // 5, and that value picks the subclass.
            DiscriminateSubClassesOnColumn("").Formula("(select rt.KEY_0020 from dbo.T0020_RELTYPE rt where rt.ID_0020 = ID_0020_RELTYPE)");
        }
    }
}
