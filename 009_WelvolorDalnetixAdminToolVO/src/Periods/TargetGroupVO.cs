/*
 * Extends DFItemVO into a target group that owns two child lists: group assignments and user
 * assignments. Both lists are created on first read, so they never return null. Clone copies the
 * inherited fields it names and rebuilds each list with children bound to the copy's Id.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.VO.ProfilesEditor;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.Periods
{
    [Serializable]
    [SynchronizationId("Id")]
    [RequestNameProperty("Name")]
    [EntityLocalizableKey("Target Group")]
    public class TargetGroupVO : DFItemVO
    {
        List<TargetGroupAssignmentVO> assignments;
        [ChildSynchronization]
        public List<TargetGroupAssignmentVO> Assignments
        {
            get
            {
                if (assignments == null)
                {
                    assignments = new List<TargetGroupAssignmentVO>();
                }
                return assignments;
            }
            set { assignments = value; }
        }

        List<TargetGroupUserAssignmentVO> usersAssignments;
        [ChildSynchronization]
        public List<TargetGroupUserAssignmentVO> UserAssignments
        {
            get
            {
                if (usersAssignments == null)
                {
                    usersAssignments = new List<TargetGroupUserAssignmentVO>();
                }
                return usersAssignments;
            }
            set { usersAssignments = value; }
        }

        #region IHaveClone implementation
        /// <summary>
        /// Children are copied after clone.Id is settled, so they point at the copy: the source id
        /// when pCloneId is true, the copy's new id otherwise. Moving the id copy below the loops
        /// would tie children to the wrong group.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            TargetGroupVO clone = new TargetGroupVO();
            if (pCloneId)
            {
                clone.Id = Id;
            }
            // Name, PeriodId and the validity dates are inherited members, copied by value
            // whatever pCloneId is.
            clone.Name = Name;
            clone.PeriodId = PeriodId;
            clone.DateValidTo = DateValidTo;
            clone.DateValidFrom = DateValidFrom;
            foreach (var item in Assignments)
            {
                // Reading the lists here allocates empty ones on the source if they were null, so
                // a group with no children clones to empty lists.
                clone.Assignments.Add(item.Clone(pCloneId, clone.Id));
            }
            foreach (var item in UserAssignments)
            {
                // With pCloneId false, each user assignment also gets a new Id from its
                // constructor, while UserId and the editable dates carry over.
                clone.UserAssignments.Add(item.Clone(pCloneId, clone.Id));
            }

            return clone;
        }
        #endregion
    }
}
