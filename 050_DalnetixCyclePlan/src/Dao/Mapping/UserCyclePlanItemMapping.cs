/*
 * Maps UserCyclePlanItem onto dbo.T0214_USER_CYCLE_PLAN_ITEM. It ties a person and an institution
 * to a rating item, a status type and the owning user cycle plan, and stores the current and
 * proposed rating and frequency.
 */
using Dalnetix.CyclePlan.Domain;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.CyclePlan.Dao.Mapping
{
	public class UserCyclePlanItemMapping : BaseMap<UserCyclePlanItem>
	{
		public UserCyclePlanItemMapping()
			: base(214, Cluster.VersionId_1)
		{
			Table("`T0214_USER_CYCLE_PLAN_ITEM`");
			Schema("dbo");
			// Person and institution are loaded with a join in the same query as the item, while
			// the other three references each use a separate select.
			References(x => x.Person).Class(typeof(Person)).Column("ID_0010_PERSON").Fetch.Join();
			References(x => x.Institution).Class(typeof(Institution)).Column("ID_0012_INSTITUTION").Fetch.Join();
			References(x => x.Rating).Class(typeof(DfItem)).Column("ID_0061_RATING").Fetch.Select();
			References(x => x.Status).Class(typeof(DramerexType)).Column("ID_0023_STATUS").Fetch.Select();
			References(x => x.UserCyclePlan).Class(typeof(UserCyclePlan)).Column("ID_0213_USER_CYCLE_PLAN").Fetch.Select();
			Map(x => x.CurrentRating, "CURRENT_RATING_0214");
			Map(x => x.ProposedRating, "PROPOSED_RATING_0214");
			Map(x => x.CurrentFreq, "CURRENT_FREQ_0214");
			Map(x => x.ProposedFreq, "PROPOSED_FREQ_0214");
			Map(x => x.Note, "NOTE_0214");
		}
	}
}
