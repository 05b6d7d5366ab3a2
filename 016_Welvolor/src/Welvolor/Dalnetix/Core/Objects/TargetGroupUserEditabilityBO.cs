/*
 * BaseBO-based object for target group editability, with one static lookup that passes a user and
 * a DynFldItemVO to the DO singleton and returns its result unchanged.
 */
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;

using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Objects
{
    /// <summary>
    /// Business object for TargetGroupUserEditability.
    /// </summary>
    public class TargetGroupUserEditabilityBO : BaseBO<TargetGroupUserEditabilityVO, TargetGroupUserEditabilityDO>
    {

        public static TargetGroupUserEditabilityVO GetEditabilityForUserAndTargetGroup(UserVO pUser, DynFldItemVO pTG)
        {
            return TargetGroupUserEditabilityDO.Instance.GetEditabilityForUserAndTargetGroup(pUser, pTG);
        }
    }
}
