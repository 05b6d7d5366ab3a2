/*
 * Exposes activity states through the shared business-object base, and adds one static lookup that
 * returns the state of a given activity from its data object.
 */
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Objects
{
    public class ActivityStateBO : BaseBO<ActivityStateVO, ActivityStateDO>
    {
        public ActivityStateBO() : base() { }
        public ActivityStateBO(ActivityStateVO values) : base(values) { }

        public static ActivityStateVO GetStateForActivity(ActivityVO vo)
        {
            return ActivityStateDO.Instance.GetStateForActivity(vo);
        }
    }
}
