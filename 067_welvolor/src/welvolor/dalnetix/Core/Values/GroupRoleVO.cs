/*
 * Links a GroupVO to a RoleVO; the Guid constructor sets Id after the implicit base constructor
 * runs.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class GroupRoleVO : BaseVO
    {
        public GroupVO Group { get; set; }
        public RoleVO Role { get; set; }

        public GroupRoleVO()
        {
        }

        public GroupRoleVO(Guid id)
        {
            this.Id = id;
        }
    }
}
