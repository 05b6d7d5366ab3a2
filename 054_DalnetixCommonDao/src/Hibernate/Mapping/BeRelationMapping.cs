/*
 * Maps a relation between two entities identified by the raw ids IdA and IdB, typed by a
 * RelationType reference. The concrete subclass of each row is chosen from that relation type's
 * key.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using FluentNHibernate.Mapping;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class BeRelationMapping : BaseMap<BeRelation>
    {
        public BeRelationMapping()
            : base(22, Cluster.VersionId_2)
        {
            Table("`T0022_BERELATION`");
            Schema("dbo");

            Map(x => x.IdA, "ID_0001_A");
            Map(x => x.IdB, "ID_0001_B");
            References(x => x.RelType).Class<RelationType>().Column("ID_0020_RELTYPE").Fetch.Select();
            Map(x => x.Sorder, "SORDER_0022");
            Map(x => x.Primary, "PRIMARY_0022");
            // The discriminator is a formula, not a column: a subquery fetches KEY_0020 of the
            // row's relation type. A row whose type key is "X" therefore loads as the subclass
            // mapped with discriminator "X".
            DiscriminateSubClassesOnColumn("").Formula("(select rt.KEY_0020 from dbo.T0020_RELTYPE rt where rt.ID_0020 = ID_0020_RELTYPE)");
        }
    }
}
