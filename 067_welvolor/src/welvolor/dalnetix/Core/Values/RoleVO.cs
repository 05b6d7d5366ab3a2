/*
 * Names a role with a description and links it to the RoleDefinitionVO it is built on.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class RoleVO : BaseVO
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public RoleDefinitionVO Definition { get; set; }

        public RoleVO() : base() { }
        public RoleVO(Guid id) : base(id) { }
    }
}
