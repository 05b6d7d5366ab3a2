/*
 * Maps the DistributorInstitutionCode entity onto a dbo table. Each row pairs a distributor and an
 * institution with a customer code, approval fields, and customer address and identification
 * columns.
 */
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.TOrder.Dao.Contract.Domain;

namespace Dalnetix.TOrder.Dao.Hibernate.Mapping
{
    public class DistributorInstitutionCodeMapping : BaseMap<DistributorInstitutionCode>
    {
        public DistributorInstitutionCodeMapping()
            : base(5011, Cluster.VersionId_3)
        {
            Table("`T5011_DISTRIB_INST_CODE`");
            Schema("dbo");

            Map(x => x.CustomerCode, "CUSTOMER_CODE_5011");
            Map(x => x.Approved, "APPROVED_5011");

            // Both references resolve through foreign key columns and load by separate SELECTs, so
            // the query for a row does not join the distributor or institution tables.
            References(x => x.Distributor).Class(typeof(Common.Domain.Distributor)).Column("ID_5010_DISTRIBUTOR").Fetch.Select();
            References(x => x.Institution).Class(typeof(Common.Domain.Institution)).Column("ID_0012_INSTITUTION").Fetch.Select();

            Map(x => x.CustomerName, "CUSTOMER_NAME_5011");
            Map(x => x.CustomerStreet, "CUSTOMER_STREET_5011");
            Map(x => x.CustomerZip, "CUSTOMER_ZIP_5011");
            Map(x => x.CustomerCity, "CUSTOMER_CITY_5011");
            Map(x => x.CustomerIco, "CUSTOMER_ICO_5011");
            Map(x => x.ApprovedBy, "APPROVEDBY_5011");
            Map(x => x.IdNo1, "IDNO1_5011");
        }
    }
}
