/*
 * Maps VisitFrequencyPlan onto dbo T0211_VISIT_FREQ. It links each row to a DfItem and a
 * Specialization by reference, and stores org unit id, rating, target frequency and customer type
 * as plain columns.
 */
using Dalnetix.CyclePlan.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.CyclePlan.Dao.Mapping
{
    public class VisitFrequencyPlanMapping : BaseMap<VisitFrequencyPlan>
    {
        public VisitFrequencyPlanMapping(): base(211, Cluster.VersionId_3, true, true)
        {
            Table("`T0211_VISIT_FREQ`");
            Schema("dbo");

            References(x => x.DfItem).Class(typeof(Common.Domain.DfItem)).Column("ID_0061_DFITEM").Fetch.Select();
            References(x => x.Specialization).Class(typeof(Common.Domain.Specialization)).Column("ID_1001_SPECIALIZATION").Fetch.Select();
            // OrgUnitId is kept as a raw column value, not as a reference to an entity.
            Map(x => x.OrgUnitId, "ID_0100_ORGUNIT");
            Map(x => x.Rating, "RATING_0211");
            Map(x => x.TargetFreq, "TARGET_FREQ_0211");
            Map(x => x.CustomerType, "CUSTOMER_TYPE_0211");
        }
    }
}
