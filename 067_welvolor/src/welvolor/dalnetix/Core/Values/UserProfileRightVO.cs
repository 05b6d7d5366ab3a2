using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    /// <summary>
    /// What a role (within a group) may do with the profiles of a user profile group: read and
    /// write, and whose profiles it reaches (all, subordinates' or only its own).
    /// </summary>
    public class UserProfileRightVO : BaseVO
    {
        public RoleVO Role { get; set; }
        public GroupVO Group { get; set; }
        public UserProfileGroupVO UPGroup { get; set; }
        public bool Right_read { get; set; }
        public bool Right_write { get; set; }
        public bool AccessAll { get; set; }
        public bool AccessSubOrd { get; set; }
        public bool AccessOnlyMy { get; set; }

        public UserProfileRightVO() : base() { }
        public UserProfileRightVO(Guid pId) : base(pId) { }
    }
}
