/*
 * Maps UserCyclePlanItemHistory onto dbo.T0216_USER_CYCLE_PLAN_ITEM_HISTORY. Each row points to
 * one user cycle plan item and an item status type, both fetched by separate selects, and stores
 * the proposed rating, proposed frequency, note and reason.
 */
using Dalnetix.CyclePlan.Domain;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.CyclePlan.Dao.Mapping
{
	public class UserCyclePlanItemHistoryMapping : BaseMap<UserCyclePlanItemHistory>
	{
		public UserCyclePlanItemHistoryMapping()
			: base(216, Cluster.VersionId_1)
		{
			Table("`T0216_USER_CYCLE_PLAN_ITEM_HISTORY`");
			Schema("dbo");
			References(x => x.UserCyclePlanItem).Class(typeof(UserCyclePlanItem)).Column("ID_0214_USER_CYCLE_PLAN_ITEM").Fetch.Select();
			References(x => x.ItemStatus).Class(typeof(DramerexType)).Column("ID_0023_ITEM_STATUS").Fetch.Select();
			Map(x => x.ProposedRating, "PROPOSED_RATING_0216");
			Map(x => x.ProposedFreq, "PROPOSED_FREQ_0216");
			Map(x => x.Note, "NOTE_0216");
			Map(x => x.Reason, "REASON_0216");
		}
	}
}
