/*
 * Describes copying one period, by PeriodId, from a source user to a target user, with a flag for
 * deleting it from the source. Each constructor sets the inherited Id, either to a fresh Guid or
 * to the one passed in. The Clone(bool) override forwards to the three-argument Clone with this
 * object's own user ids. Calling that overload directly lets a caller aim the copy at other users.
 */
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using System;
namespace Welvolor.Dalnetix.AdminTool.VO.UsrManager
{
    [Serializable]
    [SynchronizationIdAttribute("Id")]
    public class CloneSalesPlanPeriodVO : BEVO
    {
        [SynchronizationAttribute]
        public Guid PeriodId { get; set; }
        [SynchronizationAttribute]
        public Guid SourceUserId { get; set; }
        [SynchronizationAttribute]
        public Guid TargetUserId { get; set; }
        [SynchronizationAttribute]
        public bool DeleteFromSource { get; set; }
        public CloneSalesPlanPeriodVO()
        {
            Id = Guid.NewGuid();
        }
        public CloneSalesPlanPeriodVO(Guid pId)
        {
            Id = pId;
        }
        public override AtVO Clone(bool pCloneId)
        {
            return Clone(pCloneId, SourceUserId, TargetUserId);
        }
        public CloneSalesPlanPeriodVO Clone(bool pCloneId, Guid pSourceUserId, Guid pTargetUserId)
        {
            CloneSalesPlanPeriodVO loClone = new CloneSalesPlanPeriodVO();
            // When pCloneId is false, the copy keeps the fresh Guid from its parameterless
            // constructor. Validity dates are not copied in either case.
            if (pCloneId)
            {
                loClone.Id = Id;
            }
            loClone.SourceUserId = pSourceUserId;
            loClone.TargetUserId = pTargetUserId;
            loClone.PeriodId = PeriodId;
            loClone.DeleteFromSource = DeleteFromSource;
            return loClone;
        }
    }
}
