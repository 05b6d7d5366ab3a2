/*
 * Links one user to one occupancy by their ids, with its own Id and the inherited validity dates.
 * Clone copies both links and both dates. The Id is kept only when pCloneId is true; otherwise the
 * copy keeps the fresh Guid from its parameterless constructor.
 */
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using System;
namespace Welvolor.Dalnetix.AdminTool.VO.UsrManager
{
    [Serializable]
    [SynchronizationIdAttribute("Id")]
    public class OccupancyAssignmentVO : BEVO
    {
        public OccupancyAssignmentVO()
        {
            Id = Guid.NewGuid();
        }
        public OccupancyAssignmentVO(Guid pId)
        {
            Id = pId;
        }
        [SynchronizationAttribute]
        public Guid OccupancyId { get; set; }
        [SynchronizationAttribute]
        public Guid UserId { get; set; }
        public override AtVO Clone(bool pCloneId)
        {
            OccupancyAssignmentVO loClone = new OccupancyAssignmentVO();
            if (pCloneId)
            {
                loClone.Id = Id;
            }
            loClone.OccupancyId = OccupancyId;
            loClone.UserId = UserId;
            loClone.ValidFrom = ValidFrom;
            loClone.ValidTo = ValidTo;
            return loClone;
        }
    }
}
