/*
 * Links an admin tool group to an admin tool role for a validity range, and DateValidTo starts at
 * DateTime.MaxValue. Both references are copied through their own ICloneable Clone. The role copy
 * takes the Id the caller passes, which lets ATRoleVO.Clone point copied assignments at the new
 * role.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.RoleManagement
{
    /// <summary>
    /// Group assignemt between admin tool role and group
    /// </summary>
    [Serializable]
    [SynchronizationId("Id")]
    public class GroupAssignmentVO : BEVO, ICloneable
    {
        /// <summary>
        /// Contructor
        /// </summary>
        public GroupAssignmentVO()
        {
            Id = Guid.NewGuid();
            // DateTime.MaxValue marks an open end. DateValidFrom stays at default(DateTime), the
            // minimum value, unless it is set.
            DateValidTo = DateTime.MaxValue;
        }


        /// <summary>
        /// Contructor
        /// </summary>
        public GroupAssignmentVO(Guid pId)
        {
            Id = pId;
            DateValidTo = DateTime.MaxValue;
        }

        /// <summary>
        /// Ref. to admin tool group 
        /// </summary>
        [Synchronization(CompareByProperty = true, ComparableProperty = "Id")]
        public ATGroupVO Group { get; set; }

        /// <summary>
        /// Ref. to admin tool role 
        /// </summary>
        [Synchronization(CompareByProperty = true, ComparableProperty = "Id")]
        public ATRoleVO Role { get; set; }

        public string GroupName
        {
            get
            {
                if (Group != null)
                    return Group.Name;
                return String.Empty;
            }
        }

        [Synchronization]
        public DateTime DateValidFrom { get; set; }

        [Synchronization]
        public DateTime DateValidTo { get; set; }

        public GroupAssignmentVO Clone(bool pCloneId, Guid pRoleId)
        {
            GroupAssignmentVO retVal = new GroupAssignmentVO();

            // Without pCloneId the assignment keeps the fresh Id from its constructor.
            if (pCloneId)
                retVal.Id = Id;
            retVal.DateValidFrom = DateValidFrom;
            retVal.DateValidTo = DateValidTo;

            if (Group != null)
                retVal.Group = (ATGroupVO)Group.Clone();
            if (Role != null)
            {
                // The role copy keeps the source role's other values but takes pRoleId as its Id.
                // The source role's Id does not change.
                retVal.Role = (ATRoleVO)Role.Clone();
                retVal.Role.Id = pRoleId;
            }
            return retVal;
        }


        public override AtVO Clone(bool pCloneId)
        {
            // Role may be null here; the overload then leaves the copy's Role unset.
            return Clone(pCloneId, Role != null ? Role.Id : Guid.Empty);
        }

        #region ICloneable Members
        public object Clone()
        {
            // Clone(true) keeps this assignment's Id and its role's Id. The copy is then passed to
            // CloneBase from the base class.
            GroupAssignmentVO cloned = Clone(true) as GroupAssignmentVO;
            CloneBase(cloned);
            return cloned;
        }
        #endregion
    }
}
