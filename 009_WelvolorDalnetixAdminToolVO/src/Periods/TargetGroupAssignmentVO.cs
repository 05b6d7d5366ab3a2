/*
 * Links an org unit to a target group with an editable window from EditableFrom to EditableTo, and
 * either end may be null. Its two-argument Clone replaces TargetGroupId with the caller's value
 * and keeps OrgUnitId, the reverse of the period assignment copy. The one-argument override passes
 * the current TargetGroupId, so it yields a plain copy.
 */
using System;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.CoreData;

namespace Welvolor.Dalnetix.AdminTool.VO.Periods
{
    /// <summary>
    /// Relationsship of OrgUnit and target groups.
    /// </summary>
    [SynchronizationId("Id")]
    [Serializable]
    public class TargetGroupAssignmentVO : BEVO
    {
        #region Properties
        [Synchronization()]
        public DateTime? EditableFrom { get; set; }
        [Synchronization()]
        public DateTime? EditableTo { get; set; }
        [Synchronization()]
        public Guid OrgUnitId { get; set; }
        [Synchronization()]
        public Guid TargetGroupId { get; set; }

        #endregion

        #region Constructors
        public TargetGroupAssignmentVO()
        {
            Id = Guid.NewGuid();
        }
        public TargetGroupAssignmentVO(Guid pId)
        {
            Id = pId;
        }

        #endregion

        #region Methods
        public TargetGroupAssignmentVO Clone(bool pCloneId, Guid pTGID)
        {
            TargetGroupAssignmentVO retVal = new TargetGroupAssignmentVO();
            // Id is copied only on request; otherwise the copy keeps the new Guid its constructor
            // made.
            if (pCloneId)
            {
                retVal.Id = this.Id;
            }
            retVal.OrgUnitId = OrgUnitId;
            retVal.EditableFrom = EditableFrom;
            retVal.EditableTo = EditableTo;
            retVal.TargetGroupId = pTGID;
            return retVal;
        }
        public override AtVO Clone(bool pCloneId)
        {
            return Clone(pCloneId, TargetGroupId);
        }

        #endregion
    }
}
