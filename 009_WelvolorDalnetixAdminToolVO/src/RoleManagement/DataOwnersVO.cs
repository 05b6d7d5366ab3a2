/*
 * Stores the data owner settings of a role or user group as a set of boolean access flags, each
 * marked for synchronization. Clone(bool) copies the role id, the group id and the flags into a
 * new object and keeps the Id only on request. ValuesEqual compares two settings on a subset of
 * these fields and can include or skip the Id.
 */
using System;
using System.Linq;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.RoleManagement
{
    /// <summary>
    /// DataOwnersVO
    /// </summary>
    [Serializable]
    [SynchronizationId("Id")]
    [RequestNameProperty("Name")]
    [EntityLocalizableKey("Data Owners")]
    public class DataOwnersVO : BEVO
    {
        /// <summary>
        /// Construktor
        /// </summary>
        public DataOwnersVO()
        {
            Id = Guid.NewGuid();
        }

        /// <summary>
        /// Construktor
        /// </summary>
        public DataOwnersVO(Guid pId)
        {
            Id = pId;
        }

        /// <summary>
        /// Both links are nullable. ValuesEqual treats two nulls as equal and a null against a
        /// value as different.
        /// </summary>
        [Synchronization]
        public Guid? RoleId { get; set; }

        [Synchronization]
        public Guid? UserGroupId { get; set; }

        [Synchronization]
        public bool My { get; set; }

        [Synchronization]
        public bool MyRegionAndType { get; set; }

        [Synchronization]
        public bool AccessDeactivated { get; set; }

        /// <summary>
        /// Access within same geo units
        /// </summary>
        [Synchronization]
        public bool Access_samegeounits { get; set; }

        [Synchronization]
        public bool Subord { get; set; }

        /// <summary>
        /// Boss
        /// </summary>
        [Synchronization]
        public bool Supervisor { get; set; }

        [Synchronization]
        public bool All { get; set; }
        
        /// <summary>
        /// Manager Line 1.
        /// </summary>
        [Synchronization]
        public bool ManagerLine1 { get; set; }

        public string Name { get; set; }

        [Synchronization]
        public bool IAmReferenced { get; set; }

        /// <summary>
        /// Clone
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            // The constructor gives the copy a new Id, which is replaced only when pCloneId is
            // true.
            DataOwnersVO retVal = new DataOwnersVO();
            if (pCloneId)
                retVal.Id = Id;
            retVal.RoleId = RoleId;
            retVal.UserGroupId = UserGroupId;
            retVal.My = My;
            retVal.MyRegionAndType = MyRegionAndType;
            retVal.Subord = Subord;
            retVal.ManagerLine1 = ManagerLine1;
            retVal.Supervisor = Supervisor;
            retVal.All = All;
            retVal.IAmReferenced = IAmReferenced;
            
            retVal.Access_samegeounits = Access_samegeounits;
            retVal.AccessDeactivated = AccessDeactivated;
            return retVal;
        }

        /// <summary>
        /// Anpassung für IntercertComperation Deprecated
        /// </summary>
        public bool ValuesEqual(DataOwnersVO pOwners, bool pIncludeId)
        {
            // With pIncludeId false, two settings with different Ids can still be equal, for
            // example an object and its copy from Clone(false).
            if (pIncludeId)
                if (this.Id != pOwners.Id)
                    return false;

            // Only RoleId, UserGroupId, All, My, Subord and ManagerLine1 are compared. A
            // difference in MyRegionAndType, Supervisor, AccessDeactivated, Access_samegeounits or
            // IAmReferenced still returns true. pOwners must not be null, since its members are
            // read directly.
            if (this.RoleId != pOwners.RoleId)
                return false;

            if (this.UserGroupId != pOwners.UserGroupId)
                return false;

            if (this.All != pOwners.All)
                return false;

            if (this.My != pOwners.My)
                return false;

            if (this.Subord != pOwners.Subord)
                return false;

            if (this.ManagerLine1 != pOwners.ManagerLine1)
                return false;

            return true;
        }
    }
}
