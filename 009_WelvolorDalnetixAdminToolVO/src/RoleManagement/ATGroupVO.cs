/*
 * Holds an admin tool group with its name, a visibility flag and two child lists that link users
 * and OU types to it. Both lists are created on first read, so callers and the count properties
 * never see null. There are three copy paths. The static Clone copies the name and the assignments
 * into a group with a fresh Id. Clone(bool) can keep the Id; when it does not, it gives each
 * assignment a new Id that points at the new group. The ICloneable Clone keeps every Id and gives
 * the copy its own lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.RoleManagement
{
    /// <summary>
    /// Admin tool group
    /// </summary>
    [Serializable]
    [SynchronizationId("Id")]
    [RequestNameProperty("Name")]
    [EntityLocalizableKey("Group")]
    public class ATGroupVO : BEVO, ICloneable
    {
        /// <summary>
        /// Backing fields for the lists; each stays null until its property is first read or
        /// assigned.
        /// </summary>
        private List<UserAssignmentVO> assignedUsers;
        private List<OUTypeAssignmentVO> assignedOUTypes;

        /// <summary>
        /// Contructor
        /// </summary>
        public ATGroupVO()
        {
            Id = Guid.NewGuid();
        }


        /// <summary>
        /// Contructor
        /// </summary>
        public ATGroupVO(Guid pID)
        {
            Id = pID;
        }

        /// <summary>
        /// Assigned Users
        /// </summary>
        [ChildSynchronization]
        public List<UserAssignmentVO> AssignedUsers
        {
            get
            {
                // The setter accepts null. The next read then replaces it with an empty list, so
                // AssignedUsersCount reads 0 instead of throwing.
                if (assignedUsers == null)
                    assignedUsers = new List<UserAssignmentVO>();
                return assignedUsers;
            }
            set { assignedUsers = value; }
        }

        /// <summary>
        /// Assigned OU Types
        /// </summary>
        [ChildSynchronization]
        public List<OUTypeAssignmentVO> AssignedOUTypes
        {
            get
            {
                if (assignedOUTypes == null)
                    assignedOUTypes = new List<OUTypeAssignmentVO>();
                return assignedOUTypes;
            }
            set { assignedOUTypes = value; }
        }

        [Synchronization]
        public string Name { get; set; }

        [Synchronization]
        public bool ClientCanSee { get; set; }

        /// <summary>
        /// Assigned Users Count
        /// </summary>
        public int AssignedUsersCount
        {
            get { return AssignedUsers.Count; }
        }

        /// <summary>
        /// Assigned OU Types Count
        /// </summary>
        public int AssignedOUTypesCount
        {
            get { return AssignedOUTypes.Count; }
        }

        public static ATGroupVO Clone(ATGroupVO pGroup)
        {
            // The new group gets a fresh Id from the constructor. The copied assignments keep
            // their own Ids, and their Group stubs still carry pGroup's Id.
            ATGroupVO retVal = new ATGroupVO();
            retVal.Name = pGroup.Name;

            foreach (UserAssignmentVO user in pGroup.AssignedUsers)
                retVal.AssignedUsers.Add(user.Clone());

            foreach (OUTypeAssignmentVO assign in pGroup.AssignedOUTypes)
                retVal.AssignedOUTypes.Add(assign.Clone());

            return retVal;
        }

        public override AtVO Clone(bool pCloneId) 
        {
            ATGroupVO retVal = new ATGroupVO();
            if (pCloneId)
                retVal.Id = Id;
            retVal.Name = Name;
            retVal.ClientCanSee = ClientCanSee;
            
            foreach (UserAssignmentVO user in AssignedUsers)
            {
                UserAssignmentVO newUser = user.Clone();
            
                // When the Id is not kept, each copied assignment gets its own Id, and its Group
                // stub is pointed at the new group. user.Clone() builds a new Group object, so
                // this does not touch the source assignment. This step expects every assignment to
                // carry a Group.
                if (!pCloneId)
                {
                    newUser.Id = Guid.NewGuid();
                    newUser.Group.Id = retVal.Id;
                }

                retVal.AssignedUsers.Add(newUser);
            }

            foreach (OUTypeAssignmentVO assign in AssignedOUTypes)
            {
                OUTypeAssignmentVO newAssign = assign.Clone();
                
                if (!pCloneId)
                {
                    newAssign.Id = Guid.NewGuid();
                    newAssign.Group.Id = retVal.Id;
                }

                retVal.AssignedOUTypes.Add(newAssign);
            }
            
            return retVal;
        }

        #region ICloneable Members
        public object Clone()
        {
            ATGroupVO group = (ATGroupVO)MemberwiseClone();
            // Target-typed new builds new lists from the cloned items, so adding to or removing
            // from the copy's lists leaves this group's lists unchanged. Id and the other values
            // come from MemberwiseClone.
            group.AssignedUsers = new(AssignedUsers.Select(item => item.Clone()));
            group.AssignedOUTypes = new(AssignedOUTypes.Select(item => item.Clone()));
            return group;
        }
        #endregion
    }
}
