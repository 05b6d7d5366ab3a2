/*
 * Assigns a Tag to a user known only by the Guid in UserId; the constructor sets type number 5.
 */
using System;
using System.Xml.Serialization;

namespace Dalnetix.Common.Domain
{
    [Serializable]
    public class UserTag : Core.Domain.BaseObject
    {
        public UserTag()
            : base()
        {
            this.BeTypeNumber = 5;
        }

        public virtual Tag Tag { get; set; }
        public virtual Guid UserId { get; set; }
    }
}
