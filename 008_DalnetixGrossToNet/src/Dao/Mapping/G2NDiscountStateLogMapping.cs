/*
 * Maps discount state log rows onto table T0682. Each row records a discount, a state and a date.
 */
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.GrossToNet.Domain;

namespace Dalnetix.GrossToNet.Dao.Mapping
{
    public class G2NDiscountStateLogMapping : BaseMap<G2NDiscountStateLog>
    {
        public G2NDiscountStateLogMapping() : base(682, Cluster.VersionId_1, true, true)
        {

            Table("`T0682_G2N_DISCOUNT_STATELOG`");
            Schema("dbo");
            #region References
            // The explicit generic argument names the referenced type; the Class call repeats it.
            References<G2NDiscount>(x => x.Discount).Class(typeof(G2NDiscount)).Column("ID_0680_G2N_DISCOUNT").Fetch.Select();
            // Uses the fully qualified DramerexType, the same type the discount's State points to.
            References(x => x.State).Class(typeof(Common.Domain.DramerexType)).Column("ID_0023_STATE").Fetch.Select();
            #endregion

            Map(x => x.Date).Column("DATE_0682");
        }
    }
}
