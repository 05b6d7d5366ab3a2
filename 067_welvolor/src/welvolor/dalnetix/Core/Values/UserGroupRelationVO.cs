using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    /// <summary>
    /// Membership of a user in a group.
    /// </summary>
    public class UserGroupRelationVO : BaseVO
    {
        public UserVO User { get; set; }
        public GroupVO Group { get; set; }

        public UserGroupRelationVO() : base() { }
        public UserGroupRelationVO(Guid pId) : base(pId) { }
    }
}
