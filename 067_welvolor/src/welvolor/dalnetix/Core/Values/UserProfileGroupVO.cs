using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    /// <summary>
    /// A group of user profile items, optionally bound to a product group.
    /// </summary>
    public class UserProfileGroupVO : BaseVO
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public int Sorder { get; set; }
        public ProductGroupVO ProductGroup { get; set; }
        public UserProfileGroupTypeVO GroupType { get; set; }

        public UserProfileGroupVO() : base() { }
        public UserProfileGroupVO(Guid pId) : base(pId) { }
    }
}
