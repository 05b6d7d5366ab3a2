using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    /// <summary>
    /// Type of a user profile item (the user profile type group).
    /// </summary>
    public class UserProfileItemTypeVO : TypeVO
    {
        public UserProfileItemTypeVO() : base() { }
        public UserProfileItemTypeVO(Guid pId) : base(pId) { }

        public override TypeGroup Group
        {
            get { return TypeGroup.UserProfileType; }
        }
    }
}
