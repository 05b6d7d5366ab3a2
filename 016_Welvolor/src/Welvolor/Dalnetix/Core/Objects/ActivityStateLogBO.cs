/*
 * Exposes activity state log entries through the shared business-object base, plus a static lookup
 * that fetches the log entry for an activity id from its data object.
 */
using System;

using welvolor.dalnetix.Core.Values ;
using welvolor.dalnetix.Data.Sql;

namespace welvolor.dalnetix.Core.Objects
{
    public class ActivityStateLogBO : BaseBO<ActivityStateLogVO, ActivityStateLogDO>
    {
        public ActivityStateLogBO() : base() { }
        public ActivityStateLogBO(ActivityStateLogVO values) : base(values) { }

        public static ActivityStateLogVO GetLocation(Guid activityId)
        {
            return ActivityStateLogDO.Instance.GetLocation(activityId);
        }
    }
}
