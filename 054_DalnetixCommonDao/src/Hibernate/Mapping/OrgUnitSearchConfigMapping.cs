/*
 * Maps OrgUnitSearchConfig to dbo.T0121_ORGUNITSEARCHCONFIG, linking an OrgUnit to a SearchConfig
 * and storing the Sorder value.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using FluentNHibernate.Mapping;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class OrgUnitSearchConfigMapping : BaseMap<OrgUnitSearchConfig>
    {
        public OrgUnitSearchConfigMapping() : base(121, Cluster.VersionId_1, true, true)
        {
            Table("`T0121_ORGUNITSEARCHCONFIG`");
            Schema("dbo");
            References(x => x.OrgUnit).Class<OrgUnit>().Column("ID_0100_ORGUNIT").Fetch.Select();
            // SearchConfig is fetched in the same query by a join, unlike OrgUnit just above,
            // which is read by its own select.
            References(x => x.SearchConfig).Class<SearchConfig>().Column("ID_0120_SEARCHCONFIG").Fetch.Join();
            Map(x => x.Sorder, "SORDER_0121");
        }
    }
}
