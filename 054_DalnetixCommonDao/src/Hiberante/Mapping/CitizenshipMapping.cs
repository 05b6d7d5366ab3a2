/*
 * Maps Citizenship to T0119_CITIZENSHIP, a link row that pairs a Person with a GeoUnit.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    public class CitizenshipMapping : BaseMap<Citizenship>
    {
        public CitizenshipMapping() : base(119, Cluster.VersionId_1, true, true)
        {
            this.Table("`T0119_CITIZENSHIP`");
            this.Schema("dbo");

            // These two many-to-one references are the only columns mapped here, and each loads by
            // its own select.
            _ = this.References(x => x.Person).Class(typeof(Person)).Column("ID_0010_PERSON").Fetch.Select();
            _ = this.References(x => x.GeoUnit).Class(typeof(GeoUnit)).Column("ID_0110_GEOUNIT").Fetch.Select();

        }
    }
}
