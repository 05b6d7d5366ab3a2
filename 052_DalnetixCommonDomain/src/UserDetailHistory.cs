/*
 * Keeps only card number and plate from UserDetail and sets the same type number, 94, that
 * UserDetail does.
 */
using System;
using System.Xml.Serialization;

namespace Dalnetix.Common.Domain
{
    [Serializable]
    public class UserDetailHistory : Core.Domain.BaseObject
    {
        public UserDetailHistory() : base()
        {
            BeTypeNumber = 94;
        }

        public virtual string CardNumber { get; set; }
        public virtual string CarNumberPlate { get; set; }
    }
}
