/*
 * Typed lookup value in the TOtemplateInstanceStateType group, with a nested OPEN/CLOSED enum and
 * a static array of names.
 */
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.TransferOrder
{
    public class TOtemplateInstanceStateTypeVO : TypeVO
    {
        #region enum
        public enum StateType { OPEN, CLOSED };
        /// <summary>
        /// Names sit at the same positions as the enum members: index 0 is "OPEN" and index 1 is
        /// "CLOSED".
        /// </summary>
        private static string[] _state = { "OPEN", "CLOSED" };
        #endregion

        #region Constructors

        public TOtemplateInstanceStateTypeVO() { }

        public TOtemplateInstanceStateTypeVO(Guid pId) : base() { base.Id = pId; }

        #endregion Constructors

        #region Abstract Implementations

        public override TypeGroup Group { get { return TypeGroup.TOtemplateInstanceStateType; } }

        #endregion Abstract Implementations
    }
}
