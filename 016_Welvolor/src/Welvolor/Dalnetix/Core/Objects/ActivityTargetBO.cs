/*
 * Exposes activity targets through the shared business-object base, with one static call that
 * returns the list of targets for a given activity from its data object.
 */
using System.Collections.Generic;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;

namespace welvolor.dalnetix.Core.Objects
{
    public class ActivityTargetBO : BaseBO<ActivityTargetVO, ActivityTargetDO>
    {
        public ActivityTargetBO() : base() { }
        public ActivityTargetBO(ActivityTargetVO values) : base(values) { }

        public static List<ActivityTargetVO> GetTargetForActivity(ActivityVO pActivity)
        {
            return ActivityTargetDO.Instance.GetTargetForActivity(pActivity);
        }
    }
}
