/*
 * Domain entity that links one Role to one StateShift. The StateShift mapping stores these rows as
 * a cascaded bag.
 */
using System;
using System.Diagnostics;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;

namespace Dalnetix.StateMachine.Domain
{
    /// <summary>
    /// Az állapotokhoz állítható szereplőkör.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Role = {Role.Name}, Shift = {StateShift.Key}")]
    public class StateShiftRight : BaseObject
    {
        #region Constructors

        public StateShiftRight()
            : base()
        {
            // Sets the type number as a literal, while StateShift casts an ObjectTypeEnum member.
            BeTypeNumber = 26;
        }
        #endregion

        #region Properties

        public virtual Role Role { get; set; }

        public virtual StateShift StateShift { get; set; }

        #endregion


    }
}
