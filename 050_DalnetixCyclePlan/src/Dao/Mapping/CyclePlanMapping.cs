/*
 * Maps CyclePlanTemplate onto dbo.T0212_CYCLE_PLAN. The plan's period is loaded by a separate
 * select on ID_3800_PERIOD, and the open date and both close dates are read and written through
 * the UtcDateTimeTypeWithConversion custom type.
 */
using Dalnetix.CyclePlan.Domain;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.CyclePlan.Dao.Mapping
{
	public class CyclePlanMapping : BaseMap<CyclePlanTemplate>
	{
		public CyclePlanMapping()
			: base(212, Cluster.VersionId_1)
		{
			Table("`T0212_CYCLE_PLAN`");
			Schema("dbo");
			this.References(x => x.Period).Class(typeof(Period)).Column("ID_3800_PERIOD").Fetch.Select();
			Map(x => x.OpenDate, "OPENDATE_0212").CustomType<UtcDateTimeTypeWithConversion>();
			Map(x => x.RepCloseDate, "CLOSEDATE_REP_0212").CustomType<UtcDateTimeTypeWithConversion>();
			Map(x => x.AsmCloseDate, "CLOSEDATE_ASM_0212").CustomType<UtcDateTimeTypeWithConversion>();
		}
	}
}
