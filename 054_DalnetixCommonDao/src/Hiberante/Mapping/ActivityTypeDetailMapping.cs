/*
 * Maps ActivityTypeDetail rows of dbo table T0205_ACTIVITYTYPEDETAIL. These are settings for an
 * activity type, such as a shortcut, a group key, percentage-duration settings and a set of allow
 * and can-have flags, each a plain column, plus one reference to the activity type they describe.
 */
using System.Linq.Expressions;
using Dalnetix.Common.Domain;
using FluentNHibernate.Conventions.Helpers;
using FluentNHibernate.Mapping;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    public class ActivityTypeDetailMapping : BaseMap<ActivityTypeDetail>
    {
        public ActivityTypeDetailMapping()
            : base(205)
        {
            Table("`T0205_ACTIVITYTYPEDETAIL`");
            Schema("dbo");
            Map(x => x.ShortCut, "SHORTCUT_0205");
            Map(x => x.ActivityGroupKey, "ACTIVITYGROUPKEY_0205");
            Map(x => x.CanHaveCr, "CANHAVE_CR_0205");
            Map(x => x.AllowMultipleCr, "ALLOWMULTIPLE_CR_0205");
            Map(x => x.IsVisit, "ISVISIT_0205");
            // The activity type is a DramerexType loaded by a separate select rather than a join,
            // and this mapping sets no not-null rule on its column.
            References<DramerexType>(x => x.ActivityType).Class(typeof(DramerexType)).Column("ID_0023_ACTIVITYTYPE").Fetch.Select();
            Map(x => x.UsedInStateMachine, "USED_IN_STATEMACHINE_0205");
            // PercentageDurationlist is stored as one plain column value, not as a collection.
            Map(x => x.PercentageDurationlist, "PERCENTAGE_DURATION_LIST_0205");
            Map(x => x.DefaultPercentage, "DEFAULT_PERCENTAGE_DURATION_0205");
            Map(x => x.ShowPercentageDuration, "SHOW_PERCENTAGE_DURATION_0205");
            Map(x => x.CanHaveClm, "CANHAVE_CLM_0205");
            Map(x => x.AllowMultiday, "ALLOWMULTIDAY_0205");
            Map(x => x.AllowVirtualCall, "ALLOW_VIRTUAL_CALL_0205");
            Map(x => x.IsSystemActivity, "IS_SYSTEM_ACTIVITY_0205");
        }
    }
}
