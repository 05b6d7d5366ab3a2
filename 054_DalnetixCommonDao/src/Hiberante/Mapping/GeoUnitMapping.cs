/*
 * Maps GeoUnit rows in T0110_GEOUNIT, with a GeoUnitType reference and a many-to-many bag of
 * currencies linked through T3610_CURRENCYGEOUNIT. Neither association cascades, so a type or
 * currency must already be saved before a unit points to it.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using NHibernate.Mapping.ByCode;


namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    public class GeoUnitMapping : BaseMap<GeoUnit>
    {
        public GeoUnitMapping() : base(110, Cluster.VersionId_1, true, true)
        {
            Table("`T0110_GEOUNIT`");
            Schema("dbo");
            Map(x => x.Name).Column("NAME_0110");
            Map(x => x.Idno1).Column("IDNO1_0110");
            Map(x => x.Idno2).Column("IDNO2_0110");
            Map(x => x.Idno3).Column("IDNO3_0110");
            Map(x => x.Sorder).Column("SORDER_0110");
            References(x => x.GeoType, "ID_0111_GEOUNITTYPE").Fetch.Select().Cascade.None();
            // ChildPropertyRef("Code") makes the join table hold the currency's Code in
            // CODE_3600_CURRENCY instead of its id, so linked rows are matched to currencies by
            // Code.
            HasManyToMany(x => x.Currencies).AsBag().Table("`T3610_CURRENCYGEOUNIT`").ParentKeyColumn("ID_0110_GEOUNIT").ChildKeyColumn("CODE_3600_CURRENCY").ChildPropertyRef("Code").Cascade.None();
        }
    }
}
