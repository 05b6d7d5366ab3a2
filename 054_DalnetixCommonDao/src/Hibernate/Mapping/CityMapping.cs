/*
 * Maps a city with its name and the geographic unit it belongs to.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class CityMapping : BaseMap<City>
    {
        public CityMapping()
            : base(116, Cluster.VersionId_1)
        {
            Table("`T0116_CITY`");
            Schema("dbo");

            Map(x => x.Name, "NAME_0116");
            // Cascade.None means saving or deleting a city never touches its GeoUnit.
            References(x => x.GeoUnit, "ID_0110_GEOUNIT").Fetch.Select().Cascade.None();
        }
    }
}
