/*
 * Maps the SalesDiscount entity onto its dbo table. A discount is tied to a product group,
 * institution, DfItem, distributor and type, and stores its value, percentage, price, paid and
 * free piece counts, and the piece or value thresholds at which it applies. A second product group
 * reference, with its own thresholds, holds the conditional group.
 */
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.TOrder.Dao.Contract.Domain;

namespace Dalnetix.TOrder.Dao.Hibernate.Mapping
{
    public class SalesDiscountMapping : BaseMap<SalesDiscount>
    {
        public SalesDiscountMapping() 
            : base(620, Cluster.VersionId_3)
        {
            Table("`T0620_SALESDISCOUNT`");
            Schema("dbo");

            // Every reference in this mapping is loaded through a separate SELECT rather than
            // joined into the discount query.
            References(t => t.ProductGroup).Class(typeof(Common.Domain.ProductGroup)).Column("ID_0607_PRODUCTGROUP").Fetch.Select();
            References(t => t.Institution).Class(typeof(Common.Domain.Institution)).Column("ID_0012_INSTITUTION").Fetch.Select();
            References(t => t.DfItem).Class(typeof(Common.Domain.DfItem)).Column("ID_0061_DFITEM").Fetch.Select();
            References(t => t.Distributor).Class(typeof(Common.Domain.Distributor)).Column("ID_5010_DISTRIBUTOR").Fetch.Select();
            References(t => t.Type).Class(typeof(Common.Domain.DramerexType)).Column("ID_0023_TYPE").Fetch.Select();

            // Unlike the neighbouring columns, this one carries the 0064 suffix, so it must be
            // matched exactly as written.
            Map(x => x.DfItemValue, "DFITEM_VALUE_0064");
            Map(x => x.DfItemValueNegative, "DFITEM_VALUE_NEGATIVE_0620");
            Map(x => x.Percentage, "PERCENTAGE_0620");
            Map(x => x.Price, "PRICE_0620");
            Map(x => x.Name, "NAME_0620");
            Map(x => x.PaidPieces, "PAID_PIECES_0620");
            Map(x => x.FreePieces, "FREE_PIECES_0620");
            Map(x => x.DistributorActionCode, "DISTRIBUTOR_ACTION_CODE_0620");
            Map(x => x.PiecesLevelFrom, "PIECES_FROM_0620");
            Map(x => x.ValueLevelFrom, "VALUE_FROM_0620");
            Map(x => x.IsCumulative, "IS_CUMULATIVE_0620");
            Map(x => x.ConditionalProductGroup_PiecesLevelFrom, "CONDITIONALGROUP_PIECES_FROM_0620");
            Map(x => x.ConditionalProductGroup_ValueLevelFrom, "CONDITIONALGROUP_VALUE_FROM_0620");

            // The conditional group reuses the ProductGroup class but has its own foreign key
            // column, so one discount can point at two different groups.
            References(t => t.ConditionalProductGroup).Class(typeof(Common.Domain.ProductGroup)).Column("ID_0607_PRODUCTGROUP_CONDITIONAL").Fetch.Select();           
        }
    }
}
