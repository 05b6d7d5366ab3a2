using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Core.Objects.StaticLists
{
    /// <summary>
    /// Cached list of the activity state types (the states of the activity state machine).
    /// </summary>
    public class ActivityStateTypeSL : DramerexTypeSL<ActivityStateTypeVO, ActivityStateTypeSL>
    {
        protected ActivityStateTypeSL()
        {
        }
    }
}
