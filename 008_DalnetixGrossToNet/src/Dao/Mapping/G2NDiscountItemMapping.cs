/*
 * Maps discount line items onto table T0685. Each item references its discount, a product and a
 * distributor. It stores the item's figures: lowered price, financial and absolute bonus,
 * estimated and actual amount, market share, surcharge and surcharge bonus, a tender flag,
 * ConcurencyName, ConcurencyPrice and an auction price.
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
	public class G2NDiscountItemMapping : BaseMap<G2NDiscountItem>
	{
		public G2NDiscountItemMapping()
			: base(685, Cluster.VersionId_3, true, true)
		{
			Table("`T0685_G2N_DISCOUNT_ITEM`");
			Schema("dbo");

			#region References
			References(x => x.Discount).Class(typeof(G2NDiscount)).Column("ID_0680_G2N_DISCOUNT").Fetch.Select();
			// Product is named with its full Common.Domain namespace in typeof.
			References(x => x.Product).Class(typeof(Dalnetix.Common.Domain.Product)).Column("ID_0600_PRODUCT").Fetch.Select();
			References(x => x.Distributor).Class(typeof(Distributor)).Column("ID_5010_DISTRIBUTOR").Fetch.Select();
			#endregion

			Map(x => x.DistributorInstitutionCode).Column("DISTRIB_INST_CODE_0685");
			Map(x => x.LoweredPrice).Column("LOWERED_PRICE_0685");
			// Precision 20 with scale 7 allows up to 13 digits before the point.
			Map(x => x.FinancialBonus).Column("FINANCIAL_BONUS_0685").Precision(20).Scale(7);
			Map(x => x.BonusAbsolut).Column("BONUS_ABSOLUT_0685");
			Map(x => x.EstimatedAmount).Column("ESTIMATED_AMOUNT_0685");
			Map(x => x.Amount).Column("AMOUNT_0685");
			Map(x => x.Note).Column("NOTE_0685");
			// Precision 6 with scale 3 allows values up to 999.999, e.g. 12.345.
			Map(x => x.MarketShare).Column("MARKET_SHARE_0685").Precision(6).Scale(3);
			Map(x => x.Surcharge).Column("SURCHARGE_0685");
			// Same 10/7 sizing as the Bonus columns of T0680 and T0683.
			Map(x => x.SurchargeBonus).Column("SURCHARGE_BONUS_0685").Precision(10).Scale(7);
			Map(x => x.TenderIsApplicable).Column("TENDER_IS_APPLICABLE_0685");
			Map(x => x.ConcurencyName).Column("CONCURENCY_NAME_0685");
			Map(x => x.ConcurencyPrice).Column("CONCURENCY_PRICE_0685");
			Map(x => x.AuctionPrice).Column("AUCTION_PRICE_0685");
		}
	}
}
