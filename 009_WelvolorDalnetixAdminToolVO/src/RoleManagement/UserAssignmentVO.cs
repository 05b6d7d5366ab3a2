/*
 * Links a user to an admin tool group, shows the user as name with the login in parentheses, and
 * copies itself with the same Id, a name-only group stub and the user's own Clone.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.RoleManagement
{
    /// <summary>
    /// Assignment between user and admin tool group
    /// </summary>
    [Serializable]
    [SynchronizationId("Id")]
    public class UserAssignmentVO : BEVO
    {
        /// <summary>
        /// Contructor
        /// </summary>
        public UserAssignmentVO()
        {
            Id = Guid.NewGuid();
        }


        /// <summary>
        /// Contructor
        /// </summary>
        public UserAssignmentVO(Guid pID)
        {
            Id = pID;
        }

        /// <summary>
        /// Ref. to user
        /// </summary>
        [Synchronization(CompareByProperty = true, ComparableProperty = "Id")]
        public ATUserVO User { get; set; }

        /// <summary>
        /// Ref. to admin tool group
        /// </summary>
        [Synchronization(CompareByProperty = true, ComparableProperty = "Id")]
        public ATGroupVO Group { get; set; }

        /// <summary>
        /// For a user with Name "Admin" and LoginName "admin1" this returns "Admin (admin1)";
        /// without a user it returns an empty string.
        /// </summary>
        public string UserName
        {
            get
            {
                if (User != null)
                    return User.Name + " (" + User.LoginName + ")";
                return String.Empty;
            }
        }

        /// <summary>
        /// The Id is always kept. As in OUTypeAssignmentVO, the group copy carries only Id and
        /// Name, so the group's lists are not copied.
        /// </summary>
        public UserAssignmentVO Clone()
        {
            UserAssignmentVO retVal = new UserAssignmentVO(Id);
            if (Group != null)
            {
                retVal.Group = new ATGroupVO(Group.Id);
                retVal.Group.Name = Group.Name;
            }
            if (User != null)
                retVal.User = User.Clone();
            
            return retVal;
        }

        /// <summary>
        /// pCloneId is ignored. Callers that need a new Id, such as ATGroupVO.Clone(bool), set it
        /// on the result.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            return Clone();
        }
    }
}
