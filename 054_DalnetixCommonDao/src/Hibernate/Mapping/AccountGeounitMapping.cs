/*
 * Maps the link table between accounts and geographic units. Each row holds one reference to a
 * GeoUnit and one to an Account.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class AccountGeounitMapping : BaseMap<AccountGeounit>
    {
        public AccountGeounitMapping()
            : base(3201, Cluster.VersionId_3)
        {
            Table("`T3201_ACCOUNT_GEOUNIT`");
            Schema("dbo");

            // Both references use join fetching, so loading a link row brings its GeoUnit and
            // Account back in the same query.
            References(x => x.GeoUnit)
                .Class<GeoUnit>()
                .Column("ID_0110_GEOUNIT")
                .Fetch.Join();

            References(x => x.Account)
                .Class<Account>()
                .Column("ID_3200_ACCOUNT")
                .Fetch.Join();
        }
    }
}
