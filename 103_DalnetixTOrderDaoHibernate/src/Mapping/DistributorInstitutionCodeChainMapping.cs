/*
 * Maps the DistributorInstitutionCodeChain entity onto a dbo table holding a code and a chain
 * value for each distributor row.
 */
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.TOrder.Dao.Contract.Domain;

namespace Dalnetix.TOrder.Dao.Hibernate.Mapping
{
    public class DistributorInstitutionCodeChainMapping : BaseMap<DistributorInstitutionCodeChain>
    {
        public DistributorInstitutionCodeChainMapping()
            : base(5012, Cluster.VersionId_3)
        {
            Table("`T5012_DISTRIB_INST_CODE_CHAIN`");
            Schema("dbo");

            Map(x => x.CustomerCode, "DISTRIB_INST_CODE_5012");
            Map(x => x.Chain, "CHAIN_5012");

            // The distributor is fetched by its own SELECT rather than joined into the query.
            References(x => x.Distributor).Class(typeof(Common.Domain.Distributor)).Column("ID_5010_DISTRIBUTOR").Fetch.Select();
        }
    }
}
