using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    /// <summary>
    /// An occupancy held by a user for a validity period.
    /// </summary>
    public class UserOccupancyVO : BaseVO
    {
        public OccupancyVO Occupancy { get; set; }
        public UserVO User { get; set; }

        public UserOccupancyVO() : base() { }
        public UserOccupancyVO(Guid pId) : base(pId) { }
    }
}
