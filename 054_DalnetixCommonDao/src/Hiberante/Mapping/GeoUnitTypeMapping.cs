/*
 * Maps GeoUnitType rows in T0111_GEOUNITTYPE with a key, a name and a sort order; GeoUnitMapping
 * refers to these rows through ID_0111_GEOUNITTYPE.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using NHibernate.Mapping.ByCode;


namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    public class GeoUnitTypeMapping : BaseMap<GeoUnitType>
    {
        public GeoUnitTypeMapping() : base(111, Cluster.VersionId_1, true, true)
        {
            Table("`T0111_GEOUNITTYPE`");
            Schema("dbo");
            Map(x => x.Key).Column("KEY_0111");
            Map(x => x.Name).Column("NAME_0111");
            Map(x => x.Sorder).Column("SORDER_0111");
        }
    }
}
