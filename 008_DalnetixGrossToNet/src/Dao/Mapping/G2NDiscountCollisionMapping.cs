/*
 * Maps discount collision rows onto table T0687: a live and a dead discount item id plus the date
 * the collision was deactivated.
 */
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.GrossToNet.Domain;

namespace Dalnetix.GrossToNet.Dao.Mapping
{
    public class G2NDiscountCollisionMapping : BaseMap<G2NDiscountCollision>
    {
        public G2NDiscountCollisionMapping()
            : base(687, Cluster.VersionId_1, true, true)
        {
            Table("`T0687_G2N_DISCOUNT_COLLISION`");
            Schema("dbo");
            // Both ids are plain values, not References, so no G2NDiscountItem is loaded through
            // them.
            Map(x => x.DiscountItemIdLive).Column("ID_0685_G2N_DISCOUNT_ITEM_LIVE");
            Map(x => x.DiscountItemIdDead).Column("ID_0685_G2N_DISCOUNT_ITEM_DEAD");

            Map(x => x.DeactivatedDate).Column("DEACTIVATED_DATE_0687").CustomType<UtcDateTimeTypeWithConversion>();
        }
    }
}
