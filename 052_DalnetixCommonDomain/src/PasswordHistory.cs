/*
 * Stores one earlier password hash for a user, together with the login it belonged to. It holds
 * data only and has no logic of its own.
 */
using System;
using Dalnetix.Core.Domain;
using System.Xml.Serialization;

namespace Dalnetix.Common.Domain
{
    [Serializable]
    public class PasswordHistory : BaseObject
    {
        #region Constructors
        public PasswordHistory()
        {
            BeTypeNumber = 196;
        }
        #endregion

        #region Properties
        public virtual string Login { get; set; }

        public virtual string PasswordHash { get; set; }

        public virtual User User { get; set; }
        #endregion
    }
}
