using System;
using System.Collections.Generic;
using System.Diagnostics;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;

namespace Dalnetix.StateMachine.Domain

{
    /// <summary>
    /// Állapotok közötti átmenetek definíciója.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{Key}, {Name}: from={StateFrom.Key}, to={StateTo.Key}")]
    public class StateShift : BaseObject
    {
        public StateShift()
            : base()
        {
            // Object type number of this entity; the rights list starts empty so it is never null
            // on new objects.
            BeTypeNumber = (int)Enums.ObjectTypeEnum.StateShift;
            StateShiftsRight = new List<StateShiftRight>();
        }

        #region properties

        /// <summary>
        /// Kedves egyszerű név (amit lehotne írni egy checkboxhoz)
        /// </summary>
        public virtual string Name { get; set; }

        /// <summary>
        /// Kód (unique). Ez lesz alapból vizsgálva a pre-prost és minden feltételnél.
        /// </summary>
        public virtual string Key { get; set; }

        /// <summary>
        /// Ikon neve, amit a GUI ki tud jelezni
        /// </summary>
        public virtual string IconName { get; set; }


        /// <summary>
        /// Sort order of the shift.
        /// </summary>
        public virtual int Sorder { get; set; }

        /// <summary>
        /// A műveletet jelentő kulcs. Egy darab művelet írható le itt, vagy tranzíció, vagy action. 
        /// A háromból a belépési pont feltétel-futtatás és állapot-átmenet (kipollingolás)!
        /// </summary>
        public virtual String ShiftActionKey { get; set; }

        /// <summary>
        /// Melyik objektum típus állapotpont.
        /// </summary>
        public virtual DramerexType StateFrom { get; set; }

        /// <summary>
        /// Melyik objektum típus állapotpont.
        /// </summary>
        public virtual DramerexType StateTo { get; set; }

        /// <summary>
        /// A szerepkörök, amik megkaphatják ezt az állapotot.
        /// </summary>
        public virtual IList<StateShiftRight> StateShiftsRight { get; set; }

        /// <summary>
        /// Feltétel, amire a state machine ki tud kérdezni.
        /// </summary>
        public virtual String PreConditionKey { get; set; }

        #endregion properties
    }
}
