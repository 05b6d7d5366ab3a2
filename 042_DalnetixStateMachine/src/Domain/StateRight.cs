using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;

namespace Dalnetix.StateMachine.Domain
{
    /// <summary>
    /// Ez tárolja az enum_tables legenváns mappolását a jogosultságokhoz.
    /// </summary>
    [System.Serializable]
    public class StateRight : BaseObject
    {
        /// <summary>
        /// BeTypeNumber beállítása
        /// </summary>
        public StateRight()
            : base()
        {
            // Object type number of this entity.
            BeTypeNumber = 27;
        }

        /// <summary>
        /// Szerepkör
        /// </summary>
        public virtual Role Role { get; set; }

        /// <summary>
        /// Az enum_tables-ban a mappolt állapot
        /// </summary>
        public virtual DramerexType State { get; set; }

    }
}
