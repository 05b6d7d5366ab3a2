/*
 * One complexity rule of a PasswordPolicy: a character group paired with a CharacterCount, linked
 * back to its owning policy through Policy.
 */
using System;
using Dalnetix.Core.Domain;
using System.Xml.Serialization;

namespace Dalnetix.Common.Domain
{
    [Serializable]
    public class PasswordPolicyCharGroup : BaseObject
    {
        #region Constructors
        public PasswordPolicyCharGroup()
        {
            BeTypeNumber = 199;
        }
        #endregion

        #region Properties
        public virtual int CharacterCount { get; set; }

        public virtual CharGroup Group { get; set; }

        public virtual PasswordPolicy Policy { get; set; }
        #endregion
    }
}
