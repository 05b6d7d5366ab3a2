/*
 * Maps LinkOrgUnitRel rows, each pairing one Link with one OrgUnit in dbo.T0905_LINK_ORGUNIT_REL.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using FluentNHibernate.Mapping;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class LinkOrgUnitRelMapping : BaseMap<LinkOrgUnitRel>
    {
        public LinkOrgUnitRelMapping() : base(905, Cluster.VersionId_1, true, true)
        {
            Table("`T0905_LINK_ORGUNIT_REL`");
            Schema("dbo");
            // Both references are Not.Nullable, so a relation needs a Link and an OrgUnit before
            // it is saved; each is read by its own select.
            References(x => x.Link)
                  .Class<Link>()
                  .Not.Nullable()
                  .Column("ID_0902_LINK")
                  .Fetch.Select();
            References(x => x.OrgUnit)
                  .Class<OrgUnit>()
                  .Not.Nullable()
                  .Column("ID_0100_ORGUNIT")
                  .Fetch.Select();
        }
    }
}
