using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    /// <summary>
    /// Type list entry for the working status of a workplace.
    /// </summary>
    public class WorkingStatusTypeVO : TypeVO
    {
        public WorkingStatusTypeVO() : base() { }
        public WorkingStatusTypeVO(Guid pId) : base(pId) { }

        public override TypeGroup Group
        {
            get { return TypeVO.TypeGroup.WorkingStatus; }
        }
    }
}
