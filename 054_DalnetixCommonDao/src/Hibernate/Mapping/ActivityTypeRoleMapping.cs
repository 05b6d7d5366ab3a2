/*
 * Maps the pairing of an activity type, stored as a DramerexType, with a role, plus a sort order
 * and a default flag.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class ActivityTypeRoleMapping : BaseMap<ActivityTypeRole>
    {
        public ActivityTypeRoleMapping()
            : base(207, Cluster.VersionId_3, false)
        {
            Table("T0207_ACTIVITYTYPEROLE");
            Schema("dbo");

            // Sorder and IsDefault are ReadOnly, so NHibernate leaves them out of inserts and
            // updates; they only reflect what the database holds.
            Map(x => x.Sorder, "SORDER_0207").ReadOnly();
            Map(x => x.IsDefault, "ISDEFAULT_0207").ReadOnly();
            References(x => x.ActivityType).Class<DramerexType>().Not.Nullable().Column("ID_0023_ACTIVITYTYPE").Fetch.Select();
            // Both ends are required. The role is joined into the same query, while the activity
            // type uses a separate select.
            References(x => x.Role).Class<Role>().Not.Nullable().Column("ID_0096_ROLE").Fetch.Join();
        }
    }
}
