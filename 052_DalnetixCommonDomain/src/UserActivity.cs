/*
 * Activity tied to a user, with an optional related object id and its type.
 */
using System;

namespace Dalnetix.Common.Domain
{
    [Serializable]
    public class UserActivity : Activity
    {
        public UserActivity() : base()
        {
            // Builds a throwaway User only to read its type number, so RefObjectType becomes 90.
            RefObjectType = new User().BeTypeNumber;
        }

        public virtual User User { get; set; }

        public virtual Guid? RelBe1 { get; set; }

        public virtual int? Relbe1Type { get; set; }
    }
}
