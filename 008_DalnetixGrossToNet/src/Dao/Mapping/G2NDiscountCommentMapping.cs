/*
 * Maps comments on a discount onto table T0684. Each row references its discount and the owning
 * User, and stores the comment text and its date.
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
    public class G2NDiscountCommentMapping : BaseMap<G2NDiscountComment>
    {
        public G2NDiscountCommentMapping()
            : base(684, Cluster.VersionId_1, true, true)
        {
            Table("`T0684_G2N_DISCOUNT_COMMENT`");
            Schema("dbo");

            #region References
            References(x => x.Discount).Class(typeof(G2NDiscount)).Column("ID_0680_G2N_DISCOUNT").Fetch.Select();
            // Fetch.Select loads the owner with a separate select rather than a join, the same as
            // every reference in these mappings.
            References(x => x.Owner).Class(typeof(User)).Column("ID_0090_OWNER").Fetch.Select();
            #endregion

            Map(x => x.Text).Column("TEXT_0684");
            Map(x => x.Date).Column("DATE_0684").CustomType<UtcDateTimeTypeWithConversion>();
        }
    }

}
