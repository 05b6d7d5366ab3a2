/*
 * Holds only a user's name and email, with type number 1090 set by the constructor.
 */
using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    [Serializable]
    public class UserHistory : BaseObject
    {
        public UserHistory() : base()
        {
            BeTypeNumber = 1090;
        }

        public virtual string Name { get; set; }
        public virtual string Email { get; set; }
    }
}
