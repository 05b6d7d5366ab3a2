/*
 * Assigns a user to a target group for an optional editable date range. The two-argument Clone
 * lets a caller copy the assignment under another group. The IHaveClone override reuses it with
 * the current group.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.Periods
{
    [Serializable]
    [SynchronizationId("Id")]
	public class TargetGroupUserAssignmentVO : BEVO
	{
        public TargetGroupUserAssignmentVO()
		{
			Id = Guid.NewGuid();
		}

        public TargetGroupUserAssignmentVO(Guid pId)
        {
			Id = pId;
		}

        #region ToDTO mapping

        [SynchronizationAttribute]
        public Guid UserId { get; set; }

        [SynchronizationAttribute]
        public Guid TargetGroupId { get; set; }

        [SynchronizationAttribute]
        public DateTime? EditableFrom { get; set; }

        [SynchronizationAttribute]
        public DateTime? EditableTo { get; set; }

        /// <summary>
        /// pTargetGroupId replaces the source's group, so TargetGroupVO.Clone can attach the copy
        /// to the new group. For example, cloning an assignment of group A with pTargetGroupId B
        /// keeps UserId and the dates but sets TargetGroupId to B.
        /// </summary>
        public TargetGroupUserAssignmentVO Clone(bool pCloneId, Guid pTargetGroupId)
        {
            var tar = new TargetGroupUserAssignmentVO();
            if (pCloneId)
            {
                tar.Id = Id;
            }

            tar.UserId = UserId;
            tar.TargetGroupId = pTargetGroupId;
            tar.EditableFrom = EditableFrom;
            tar.EditableTo = EditableTo;

            return tar;
        }
        #endregion
        #region IHaveClone implementation

        public override AtVO Clone(bool pCloneId)
        {
            return Clone(pCloneId, TargetGroupId);
        }
        #endregion
    }
}
