/*
 * Maps PromotedProductGroup to dbo.T0610_PROMOGROUP, tying a ProductGroup to an OrgUnit and a
 * Period.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using FluentNHibernate.Mapping;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class PromotedProductGroupMapping:BaseMap<PromotedProductGroup>
    {
        public PromotedProductGroupMapping() : base(610, Core.Dao.Hibernate.Cluster.VersionId_1, true, true)
        {
            Table("`T0610_PROMOGROUP`");
            Schema("dbo");
            // All three references are read by separate selects, and none is Not.Nullable, so the
            // mapping allows any of them to be null.
            References(x => x.ProductGroup).Class<ProductGroup>().Column("ID_0607_PRODUCTGROUP").Fetch.Select();
            References(x => x.OrgUnit).Class<OrgUnit>().Column("ID_0100_ORGUNIT").Fetch.Select();
            References(x => x.Period).Class<Period>().Column("ID_3800_PERIOD").Fetch.Select();
        }
    }
}
