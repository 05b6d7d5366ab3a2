/*
 * Maps the CallRate entity onto dbo.T0215_CALLRATE. Each row links an org unit and an activity
 * type detail, each loaded by its own select, and stores a rate column.
 */
using Dalnetix.CyclePlan.Domain;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.CyclePlan.Dao.Mapping
{
	public class CallRateMapping : BaseMap<CallRate>
	{
		public CallRateMapping()
			: base(215, Cluster.VersionId_1)
		{
			Table("`T0215_CALLRATE`");
			Schema("dbo");
			References(x => x.OrgUnit).Class(typeof(OrgUnit)).Column("ID_0100_ORGUNIT").Fetch.Select();
			References(x => x.ActivityType).Class(typeof(ActivityTypeDetail)).Column("ID_0205_ACTIVITYTYPEDETAIL").Fetch.Select();
			Map(x => x.Rate, "CALLRATE_0215");
		}
	}
}
