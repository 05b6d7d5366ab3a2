/*
 * Links a user to a saved search configuration; the constructor sets type number 122.
 */
using System;

namespace Dalnetix.Common.Domain
{
    [Serializable]
    public class UserSearchConfig : Core.Domain.BaseObject
    {
        public UserSearchConfig()
            : base()
        {
            this.BeTypeNumber = 122;
        }

        public virtual User User { get; set; }
        public virtual SearchConfig SearchConfig { get; set; }
    }
}
