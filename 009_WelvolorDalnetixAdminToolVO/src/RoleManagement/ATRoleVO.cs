/*
 * Defines an admin tool role and the definition it refers to. ATRoleDefinitionVO carries a
 * definition's name, description, application, section and action text. ATRoleVO points at one
 * definition, keeps its group assignments in a list created on first read, and exposes the
 * definition's text through getters that fall back to an empty string. Clone(bool) builds a new
 * role and clones each group assignment with the new role's Id, so the copies point at the copy.
 * The ICloneable Clone keeps every Id and copies the definition, the assignments and the report
 * list privileges.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.ReportManagement;

namespace Welvolor.Dalnetix.AdminTool.VO.RoleManagement
{
    public class ATRoleDefinitionVO : BEVO, ICloneable
    {
        /// <summary>
        /// Contructor
        /// </summary>
        public ATRoleDefinitionVO()
        {
        }

        /// <summary>
        /// Contructor
        /// </summary>
        public ATRoleDefinitionVO(Guid pID)
        {
            Id = pID;
        }

        public string Name { get; set; }

        public string Description { get; set; }

        public string Application { get; set; }

        public string Section { get; set; }

        public string Action { get; set; }

        /// <summary>
        /// A field-by-field copy is enough because the properties declared here are all strings.
        /// ATRoleVO uses it to give each role copy its own definition object.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    [Serializable]
    [SynchronizationId("Id")]
    [RequestNameProperty("Name")]
    [EntityLocalizableKey("Role")]
    public class ATRoleVO : BEVO, IVO, ICloneable
    {
        private List<GroupAssignmentVO> assignedGroups;

        /// <summary>
        /// Contructor
        /// </summary>
        public ATRoleVO()
        {
            Id = Guid.NewGuid();
        }

        /// <summary>
        /// Contructor
        /// </summary>
        public ATRoleVO(Guid pID)
        {
            Id = pID;
        }

        [Synchronization]
        public string Name { get; set; }

        [Synchronization]
        public string Description { get; set; }

        [Synchronization(CompareByProperty = true, ComparableProperty = "Id")]
        public ATRoleDefinitionVO Definition { get; set; }

        [ChildSynchronization]
        public List<GroupAssignmentVO> AssignedGroups
        {
            get
            {
                // A null list set through the setter reads back as a new empty list.
                if (assignedGroups == null)
                    assignedGroups = new List<GroupAssignmentVO>();
                return assignedGroups;
            }
            set { assignedGroups = value; }
        }

        public Guid GroupId { get; set; }

        public int AssignedGroupsCount
        {
            get { return AssignedGroups.Count; }
        }

        /// <summary>
        /// Each Definition getter returns String.Empty when no definition is set; the definition's
        /// own values may still be null.
        /// </summary>
        public string DefinitionName
        {
            get
            {
                if (Definition != null)
                    return Definition.Name;
                return String.Empty;
            }
        }

        public string DefinitionApplication
        {
            get
            {
                if (Definition != null)
                    return Definition.Application;
                return String.Empty;
            }
        }

        public string DefinitionSection
        {
            get
            {
                if (Definition != null)
                    return Definition.Section;
                return String.Empty;
            }
        }

        public string DefinitionAction
        {
            get
            {
                if (Definition == null)
                    return String.Empty;
                return Definition.Action;
            }
        }

        public override AtVO Clone(bool pCloneId)
        {
            ATRoleVO role = new ATRoleVO();

            // Without pCloneId the new role keeps the fresh Id from its constructor. The Id is
            // fixed before the loop because each assignment copy takes role.Id as its role's Id.
            if (pCloneId)
                role.Id = Id;
            role.Name = Name;
            role.Description = Description;

            if (Definition != null)
                role.Definition = (ATRoleDefinitionVO)Definition.Clone();

            foreach (GroupAssignmentVO group in AssignedGroups)
                role.AssignedGroups.Add(group.Clone(pCloneId, role.Id));

            return role;
        }

        /// <summary>
        /// List of report list privileges
        /// </summary>
        public Collection<ReportListPrivilegeVO> ReportListPrivileges { get; set; }

        #region IVO Members

        /// <summary>
        /// Equality is by Id alone: two roles with the same Id but different names are equal, and
        /// null is never equal.
        /// </summary>
        public bool Equals(ATRoleVO other)
        {
            if (other == null)
                return false;
            return Id == other.Id;
        }

        #endregion

        #region ICloneable Members
        /// <summary>
        /// Clone Object
        /// </summary>
        public object Clone()
        {
            ATRoleVO role = (ATRoleVO)MemberwiseClone();
            if (Definition != null)
                role.Definition = (ATRoleDefinitionVO)Definition.Clone();
            // Inside the lambda, Clone() is the assignment's ICloneable copy, which keeps each
            // assignment's Id.
            role.AssignedGroups = new(AssignedGroups.Select(role => (GroupAssignmentVO)role.Clone()));
            // A null privilege collection becomes an empty one in the copy, so the copy's
            // ReportListPrivileges is never null. Otherwise each privilege is cloned into a new
            // list.
            role.ReportListPrivileges = ReportListPrivileges == null ?
                new Collection<ReportListPrivilegeVO>() :
                new Collection<ReportListPrivilegeVO>(ReportListPrivileges.Select(reportPrivilege => (ReportListPrivilegeVO)reportPrivilege.Clone()).ToList());

            return role;
        }
        #endregion
    }
}
