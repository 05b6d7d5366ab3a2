using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    /// <summary>
    /// Binary content stored as the value of a user profile item.
    /// </summary>
    public class UserProfileValueBinaryDataVO : BinaryDataVO
    {
        public UserProfileValueBinaryDataVO() : base() { }
        public UserProfileValueBinaryDataVO(Guid pId) : base(pId) { }
    }
}
