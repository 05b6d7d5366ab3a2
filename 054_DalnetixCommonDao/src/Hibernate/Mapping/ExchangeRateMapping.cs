/*
 * Maps ExchangeRate to dbo.T3601_EXCHANGERATE through BaseMap; the 3601 argument matches the table
 * prefix and the column suffixes.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using FluentNHibernate.Mapping;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class ExchangeRateMapping : BaseMap<ExchangeRate>
    {
        public ExchangeRateMapping() : base(3601, Cluster.VersionId_1, true, true)
        {
            // The backticks make NHibernate quote the table name in the SQL it generates.
            Table("`T3601_EXCHANGERATE`");
            Schema("dbo");
            // Both currency codes are stored as plain values, not as references to other entities.
            Map(x => x.CurrencyFrom, "CODE_3600_SRC");
            Map(x => x.CurrencyTo, "CODE_3600_DEST");
            Map(x => x.Rate, "RATE_3601");
            Map(x => x.ValidFrom, "VALIDFROM_3601");
            Map(x => x.ValidTo, "VALIDTO_3601");
        }
    }
}
