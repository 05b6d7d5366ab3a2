/*
 * Holds the settings of a password policy: expiry and expiry warning, forced change, history
 * length, character-group complexity rules and lockout after failed logins. It only stores these
 * values; checking passwords or logins against them is done elsewhere.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Domain;
using System.Xml.Serialization;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Definuje politiku hesel: 
    /// http://technet.microsoft.com/en-us/library/cc875814.aspx
    /// </summary>
    [Serializable]
    public class PasswordPolicy : BaseObject
    {
        #region Constructors
        public PasswordPolicy()
        {
            BeTypeNumber = 198;
            // CharGroups starts as an empty list, so a new policy has no complexity groups rather
            // than a null collection.
            CharGroups = new List<PasswordPolicyCharGroup>();
        }
        #endregion

        #region Common

        public virtual bool ExpirePwd { get; set; }

        public virtual int MaxPwdAge { get; set; }

        public virtual bool WarnExpiry { get; set; }

        public virtual int AdvWarnExpiry { get; set; }

        public virtual bool MustChangePwd { get; set; }

        #endregion

        #region PasswordHistory 

        public virtual bool UseHistory { get; set; }

        public virtual int PwdHistoryMaxCount { get; set; }

        #endregion

        #region Complexity rules

        public virtual bool UseComplexRules { get; set; }

        /// <summary>
        /// Typed as IEnumerable, so code that holds only this property can enumerate the groups but
        /// cannot add to them through it, even though the constructor stores a List.
        /// </summary>
        public virtual IEnumerable<PasswordPolicyCharGroup> CharGroups { get; set; }

        #endregion

        #region Lock on unsuccessful login consequence

        /// <summary>
        /// Login is locked, if too many consequent unsuccessful logins
        /// </summary>
        public virtual bool LockOnUnsuccessLogin { get; set; }

        /// <summary>
        /// Maximum attempts before lock
        /// </summary>
        public virtual int MaxLoginAttempts { get; set; }

        /// <summary>
        /// In minutes
        /// </summary>
        public virtual int TimeBeforeUnlock { get; set; }

        #endregion
    }
}
