using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    /// <summary>
    /// Assigns a type to a group for a validity period.
    /// </summary>
    public class TypeAssignmentVO : BaseVO
    {
        public TypeVO Type { get; set; }
        public GroupVO Group { get; set; }

        public TypeAssignmentVO() : base() { }
        public TypeAssignmentVO(Guid pId) : base(pId) { }
    }
}
