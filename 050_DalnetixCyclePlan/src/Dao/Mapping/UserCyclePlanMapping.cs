/*
 * Maps UserCyclePlan with NHibernate onto the dbo T0213_USER_CYCLE_PLAN table. The mapping links
 * each plan to its template, user, status and target group, stores the approval fields, and holds
 * its items as a bag.
 */
using System.Linq;
using Dalnetix.CyclePlan.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.CyclePlan.Dao.Mapping
{
    public class UserCyclePlanMapping : BaseMap<UserCyclePlan>
    {
        public UserCyclePlanMapping(): base(213, Cluster.VersionId_1, true, true)
        {
            Table(@"`T0213_USER_CYCLE_PLAN`");
            Schema("dbo");
            
            // Template, user and target group are fetched by a separate select and marked
            // Not.LazyLoad; Status carries no such marking.
            References(x => x.CyclePlanTemplate).Class(typeof(CyclePlanTemplate)).Column("ID_0212_CYCLE_PLAN").Fetch.Select().Not.LazyLoad();
            References(x => x.User).Class(typeof(Common.Domain.User)).Column("ID_0090_USER").Fetch.Select().Not.LazyLoad();
            References(x => x.Status).Class(typeof(Common.Domain.DramerexType)).Column("ID_0023_STATUS").Fetch.Select();
            References(x => x.TargetGroup).Class(typeof(Common.Domain.DfItem)).Column("ID_0061_TARGETGROUP").Fetch.Select().Not.LazyLoad();
            Map(x => x.ApprovedBy, "APPROVEDBY_0213");
            Map(x => x.ApprovedDate, "APPROVEDDATE_0213").CustomType<UtcDateTimeTypeWithConversion>();

            // Inverse leaves the ID_0213_USER_CYCLE_PLAN key to the item side, and Cascade.None
            // means saving or deleting a plan does not save or delete its items.
            HasMany(x => x.Items).KeyColumn("ID_0213_USER_CYCLE_PLAN").Fetch.Select().AsBag().Inverse().Cascade.None();
        }
    }
}
