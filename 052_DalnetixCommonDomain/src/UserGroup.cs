/*
 * Membership of one user in one group; the constructor sets type number 93.
 */
using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    [Serializable]
    public class UserGroup : Core.Domain.BaseObject
    {
        public UserGroup() : base(){
            this.BeTypeNumber = 93;
        }
        public virtual User User { get; set; }
        public virtual Group Group { get; set; }
    }
}
