/*
 * Maps SalesPlan to dbo.T0603_SALESPLAN, with amount, cost and currency as plain values plus six
 * references: geo unit, user, product group, period, institution and type.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using FluentNHibernate.Mapping;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class SalesPlanMapping : BaseMap<SalesPlan>
    {
        public SalesPlanMapping()
            : base(603, Cluster.VersionId_1, true, true)
        {
            Table("`T0603_SALESPLAN`");
            Schema("dbo");
            Map(x => x.Amount, "AMOUNT_0603");
            Map(x => x.Cost, "COST_0603");
            // Currency is a plain column here, unlike ExchangeRate, whose currency columns carry
            // the 3600 code suffix.
            Map(x => x.Currency, "CURRENCY_0603");
            // Every reference in this mapping uses Fetch.Select, so each related row comes from
            // its own query, and none is Not.Nullable, so the mapping allows any of them to be
            // null.
            References(x => x.GeoUnit).Class<GeoUnit>().Column("ID_0110_GEOUNIT").Fetch.Select();
            References(x => x.User).Class<User>().Column("ID_0090_USER").Fetch.Select();
            References(x => x.ProductGroup).Class<ProductGroup>().Column("ID_0607_PRODUCTGROUP").Fetch.Select();
            References(x => x.Period).Class<Period>().Column("ID_3800_PERIOD").Fetch.Select();
            References(x => x.Institution).Class<Institution>().Column("ID_0012_INSTITUTION").Fetch.Select();
            // The plan type is a DramerexType held in the ID_0023_TYPE column.
            References(x => x.Type).Class<DramerexType>().Column("ID_0023_TYPE").Fetch.Select();
        }
    }
}
