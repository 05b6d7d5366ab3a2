/*
 * Maps a discount's boundary rows onto table T0683. Each row links to its parent discount and
 * stores a minimum percentage, a minimum amount and a bonus. The 683 passed to the base
 * constructor matches the table name's number.
 */
using System.Linq;
using FluentNHibernate.Mapping;
using NHibernate.Criterion;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Dalnetix.GrossToNet.Domain;
using Dalnetix.Common.Domain;

namespace Dalnetix.GrossToNet.Dao.Mapping
{
    public class G2NDiscountBoundaryMapping : BaseMap<G2NDiscountBoundary>
    {
        public G2NDiscountBoundaryMapping()
            : base(683, Cluster.VersionId_1, true, true)
        {
            Table("`T0683_G2N_DISCOUNT_BOUNDARIES`");
            Schema("dbo");

            #region References
            References(x => x.Discount).Class(typeof(G2NDiscount)).Column("ID_0680_G2N_DISCOUNT").Fetch.Select();
            #endregion

            Map(x => x.MinPercentage).Column("MIN_PERCENTAGE_0683");
            Map(x => x.MinAmount).Column("MIN_AMOUNT_0683");
            // Precision 10 with scale 7 leaves three digits before the point, e.g. 123.4567890.
            Map(x => x.Bonus).Column("BONUS_0683").Precision(10).Scale(7);
        }
    }

}
